/*
 * Both social posts throw NotSupportedException on this platform.
 */
using UnityEngine;

public class SocialManagerWin8Client : ISocialManagerFactory
{
    public void PostToTwitter(string postText)
    {
        throw new System.NotSupportedException();
    }

    public void PostToFacebook(string postText)
    {
        throw new System.NotSupportedException();
    }
}
