/*
 * Posts to Twitter through a Java call, and to Facebook through the FB SDK, logging in first if
 * needed.
 */
using System.Collections.Generic;
using UnityEngine;
using RalroRo.Helpers;

public class SocialManagerAndroidClient : ISocialManagerFactory
{
    public void PostToTwitter(string postText)
    {
        AndroidHelper.Instance.JavaCall(SocialManager.PostToTwitterMethodName, new object[] { postText });
    }

    /// <summary>
    /// Static, so only the latest text waits for login; a second post before login ends replaces
    /// the first.
    /// </summary>
    static string currPostText;

    public void PostToFacebook(string postText)
    {
        if (!FB.IsLoggedIn)
        {
            currPostText = postText;

            // FB.Init runs first and its callback starts the login. OnFBLogin then posts the
            // stored text without looking at the login result.
            FB.Init(
                    () =>
                    {
                        FB.Login("email,publish_actions", OnFBLogin);                               
                    }
                    );
        }
        else
        {
            PostToFacebookWall(postText);
        }
    }

    void OnFBLogin(FBResult result)
    {
        PostToFacebookWall(currPostText);
    }

    private void PostToFacebookWall(string postText)
    {
            FB.API("me/feed", Facebook.HttpMethod.POST, null, new System.Collections.Generic.Dictionary<string, string>() { { "message", postText } });   
    }
}
