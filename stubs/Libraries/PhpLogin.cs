// Stand-in for the game's sign-in service client (phpLogin). No sign-in server is contacted: nobody is an admin
// unless a test sets isAdmin itself.
public static class phpLogin {
    public static bool isAdmin;
}
