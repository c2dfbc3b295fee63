/*
 * Wraps Facebook login state and caches the user id read from FB.UserId.
 */
using UnityEngine;

public static class LoginManager {

	public static bool IsLoggedIn
	{
		get { return LoggedIn(); }
	}

    public static string UserId
	{
		get { return GetUserId(); }
	}

	public static string userid;

	public static bool LoggedIn()
    {
		return FB.IsLoggedIn;
    }

    public static string GetUserId()
    {
		// Once non-empty, the cached id is returned even if FB.UserId later changes.
		if (string.IsNullOrEmpty (userid))
        {
            userid = FB.UserId;
        }
		return userid;
    }
}
