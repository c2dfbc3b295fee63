// Stand-in for the Google Play Games plug-in: activating it makes it the social platform; there is
// no sign-in here, so UnityEngine.Social's local user stays signed out.
namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static void Activate()
        {
        }
    }
}
