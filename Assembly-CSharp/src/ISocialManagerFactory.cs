/// <summary>
/// A platform's sharing, which SocialManager calls.
/// </summary>
public interface ISocialManagerFactory
{
    void PostToTwitter(string postText);

    void PostToFacebook(string postText);
}
