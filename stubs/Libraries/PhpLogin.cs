// Stand-in for the game's sign-in service client (phpLogin). No sign-in server is contacted: nobody is an admin.
// Only the tests' own calls can set isAdmin (internal setter, visible to the tests assembly alone).
public static class phpLogin {
    public static bool isAdmin { get; internal set; }
}
