// Stand-in for the Facebook Unity SDK 5.x static API. There is no Facebook here: a login is refused
// unless a test's own call has said which user signs in, and the Graph calls the game makes are
// answered from what this run has posted.
using System.Collections.Generic;
using Facebook;
using Newtonsoft.Json;

public static class FB
{
    private static string acceptedUserId;

    /// <summary>
    /// What was posted to the wall, in order (feed messages and "me/feed" posts).
    /// </summary>
    public static readonly List<string> Posts = new List<string>();

    public static readonly List<string> AppRequests = new List<string>();

    /// <summary>
    /// The friends' scores "{AppId}/scores" answers: {score, user: {id, name}} each.
    /// </summary>
    public static readonly List<Dictionary<string, object>> Scores = new List<Dictionary<string, object>>();

    public static bool IsInitialized { get; private set; }

    public static bool IsLoggedIn { get; private set; }

    public static string UserId { get; private set; }

    public static string AppId
    {
        get { return "0"; }
    }

    public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
    {
        IsInitialized = true;

        if (onInitComplete != null)
        {
            onInitComplete();
        }
    }

    public static void Login(string scope = "", FacebookDelegate callback = null)
    {
        if (acceptedUserId != null)
        {
            IsLoggedIn = true;
            UserId = acceptedUserId;
        }

        Answer(callback, IsLoggedIn ? new { user_id = UserId } : null, "User cancelled login");
    }

    public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
    {
        object reply = null;

        if (IsLoggedIn && method == HttpMethod.POST && query == "me/feed")
        {
            Posts.Add(formData["message"]);
            reply = new { id = UserId + "_" + Posts.Count };
        }
        else if (IsLoggedIn && method == HttpMethod.GET && query == AppId + "/scores")
        {
            reply = new { data = Scores.ToArray() };
        }

        string error = IsLoggedIn ? "Unsupported request: " + query : "An active access token must be used";

        FBRequests.Later(() => Answer(callback, reply, error));
    }

    public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "", Dictionary<string, string[]> properties = null, FacebookDelegate callback = null)
    {
        if (IsLoggedIn)
        {
            Posts.Add(linkDescription);
        }

        Answer(callback, IsLoggedIn ? new { post_id = UserId + "_" + Posts.Count } : null, "An active access token must be used");
    }

    public static void AppRequest(string message, string[] to = null, string filters = "", string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
    {
        if (IsLoggedIn)
        {
            AppRequests.Add(message);
        }

        Answer(callback, IsLoggedIn ? new { request = AppRequests.Count.ToString(), to = to ?? new string[0] } : null, "An active access token must be used");
    }

    private static void Answer(FacebookDelegate callback, object reply, string error)
    {
        if (callback != null)
        {
            callback(reply != null ? new FBResult(JsonConvert.SerializeObject(reply), null) : new FBResult(string.Empty, error));
        }
    }

    /// <summary>
    /// Test hook: from now on a login signs in this user (null: logins are refused again, and the
    /// user is signed out).
    /// </summary>
    public static void TestAcceptLogin(string userId)
    {
        acceptedUserId = userId;

        if (userId == null)
        {
            IsLoggedIn = false;
            UserId = null;
            Posts.Clear();
            AppRequests.Clear();
            Scores.Clear();
        }
    }
}
