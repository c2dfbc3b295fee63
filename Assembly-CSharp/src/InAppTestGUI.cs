/*
 * Draws a column of IMGUI test buttons that send calls to Android through AndroidHelper, post a
 * fixed message to Twitter, and log in or post a feed through Facebook.
 */
using RalroRo.Helpers;
using UnityEngine;

public class InAppTestGUI : MonoBehaviour {
  private string callthis = "Test1";

  private void OnGUI() {
    // OnGUI can run several times per frame, and Init is called on every one of those passes,
    // before any button is drawn.
    FacebookManager.Init();
    callthis = GUILayout.TextField(callthis);
    if (GUILayout.Button("InappTest", GUILayout.Width(200), GUILayout.Height(75))) {
      AndroidHelper.Instance.JavaCall(callthis);
    }
    if (GUILayout.Button("Twitter", GUILayout.Width(200), GUILayout.Height(75))) {
      SocialManager.PostToTwitter("Brasil #BRA 23 - 10 #CRO Croatia in #StrikerRush #WorldCup2014");
    }
    if (GUILayout.Button("Login", GUILayout.Width(200), GUILayout.Height(75))) {
      FacebookManager.Login();
    }
    if (GUILayout.Button("Feed", GUILayout.Width(200), GUILayout.Height(75))) {
      FB.Feed(string.Empty, "https://social.example/game-page", "Striker Rush Champion Edition", "USA - Brazil", "USA 15 - 1 Brazil", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, null, null);
    }
    if (GUILayout.Button("Test4", GUILayout.Width(200), GUILayout.Height(75))) {
      AndroidHelper.Instance.JavaCall("Test4");
    }
    if (GUILayout.Button("Test5", GUILayout.Width(200), GUILayout.Height(75))) {
      AndroidHelper.Instance.JavaCall("Test5");
    }
  }
}
