// Stand-in for the Kryz.CharacterStats library: src/ only imports the namespace.
namespace Kryz.CharacterStats {
    public static class NamespaceMarker { }
}
