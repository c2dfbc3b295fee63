/*
 * Forwards Twitter and Facebook posts to the Android client, the only implementation wired in
 * here.
 */
using RalroRo.Helpers;

public static class SocialManager
{
    /// <summary>
    /// Also used as the Java method name that the Android client calls.
    /// </summary>
    public const string PostToTwitterMethodName = "PostToTwitter";
    public const string PostToFacebookMethodName = "PostToFacebook";

    public static string[] Functions = new string[] {
         PostToTwitterMethodName,
         PostToFacebookMethodName
    };

    /// <summary>
    /// Created with the class, so every post goes through the Android client.
    /// </summary>
    private static readonly ISocialManagerFactory factory = new SocialManagerAndroidClient();

    public static void PostToTwitter(string postText)
    {
        factory.PostToTwitter(postText);
    }

    public static void PostToFacebook(string postText)
    {
        factory.PostToFacebook(postText);
    }
}
