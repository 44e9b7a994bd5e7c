namespace FENTEDOR {
    /// <summary>
    /// BlinkClick is value 0, so it is the default for unset fields.
    /// </summary>
    public enum NavType {
        BlinkClick,
        ClickAndDrag
    }
}
