// Stand-in for the Facebook Unity SDK 5.x static API: never signed in, unless a test's own call
// signs a user in.
public static class FB
{
    public static bool IsLoggedIn { get; private set; }

    public static string UserId { get; private set; }

    /// <summary>
    /// Test hook: a user is signed in with this id (null signs out).
    /// </summary>
    public static void TestSignIn(string userId)
    {
        IsLoggedIn = userId != null;
        UserId = userId ?? string.Empty;
    }
}
