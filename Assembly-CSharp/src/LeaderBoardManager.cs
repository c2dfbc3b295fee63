/*
 * Fetches and posts leaderboard data through NetworkManager against crud.php operations, and
 * reports outcomes through static events. Both fetch methods show a cancellable loading popup and
 * remember the request URL so the popup can cancel it. Their callbacks hide the popup, report
 * connection errors, and copy the reply into the caller's LeaderBoard, passed through the holder
 * argument, before raising OnLeaderBoardLoaded. Score posts are skipped when the target settings
 * turn the leaderboard off. Best-score replies reconcile the server score with the locally stored
 * best.
 */
using System;
using System.Collections.Generic;

using RalroRo.Extensions;
using RalroRo.Helpers;
using RalroRo.Settings.Component;

using UnityEngine;

public class LeaderBoardEntry
{
  public string Name;
  public int Score;
}

public static class LeaderBoardManager
{
  /// <summary>
  /// Each event starts with an empty delegate, so raising it needs no subscriber.
  /// </summary>
  public static event Action OnLeaderBoardLoaded = delegate {};
  public static event Action OnLeaderBoardLoadCancelled = delegate {};
  public static event Action OnScoreUpdated = delegate {};
  public static event Action OnTableChanged = delegate {};

  /// <summary>
  /// Only the latest request is remembered; a second fetch before the first returns replaces both
  /// this URL and LoadingWindow.
  /// </summary>
  private static string CurrentRequestURL;
  private static PopUpWindow.Window LoadingWindow;

  //=================================================================================

  public static void GetLeaderBoard(LeaderBoard leaderboard)
  {
    GetLeaderBoard(StorageManager.Data<User>().ID, leaderboard);
  }
  public static void GetLeaderBoard(int id, LeaderBoard leaderboard)
  {
    LoadingWindow = PopUpWindow.Show(new PopUpWindow.Window(string.Empty, "Loading...", false, true, OnPopUpClick));

    CurrentRequestURL = string.Format("{0}/crud.php?operation=LeaderBoard&id={1}", URLHelper.BaseGamesURLWithBundle, id);

    NetworkManager.GET(CurrentRequestURL, OnLeaderBoardResult, leaderboard);
  }

  public static void GetCountryLeaderBoard(LeaderBoard leaderboard)
  {
    LoadingWindow = PopUpWindow.Show(new PopUpWindow.Window(string.Empty, "Loading...", false, true, OnPopUpClick));

    CurrentRequestURL = string.Format("{0}/crud.php?operation=CountryLeaderBoard", URLHelper.BaseGamesURLWithBundle);
    Debug.Log(CurrentRequestURL);
    NetworkManager.GET(CurrentRequestURL, OnCountryLeaderBoardResult, leaderboard);
  }

  /// <summary>
  /// The cancel event fires only for a false answer, but the request is cancelled for either
  /// button.
  /// </summary>
  static void OnPopUpClick(bool ok)
  {
    if (ok == false)
    {
      OnLeaderBoardLoadCancelled();
    }
    NetworkManager.CANCEL(CurrentRequestURL);
  }

  public static void OnLeaderBoardResult(bool success, WWW result, params object[] holder)
  {
    PopUpWindow.Hide(LoadingWindow);

    if (success == false)
    {
      PopUpWindow.Show(new PopUpWindow.Window(string.Empty, "Connection error.", false, true, null));
      return;
    }

    // holder[0] is the LeaderBoard passed to GET; fields are copied into it rather than the object
    // being replaced, so anyone holding that object sees the new data.
    var leaderboard = (LeaderBoard)holder[0];

    if (LogManager.Enabled())
    {
      Debug.Log(result.text);
    }

    // The personal board reply is decrypted before parsing; the country reply below is parsed as
    // plain JSON.
    var data = JSONExtension.FromJsonString<LeaderBoard>(result.text.Decrypt());

    leaderboard.Table = data.Table;
    leaderboard.MyRank = data.MyRank;
    leaderboard.MyName = data.MyName;
    leaderboard.TotalCount = data.TotalCount;
    leaderboard.IsLoaded = true;

    if (OnLeaderBoardLoaded != null)
    {
      OnLeaderBoardLoaded();
    }
  }

  public static void OnCountryLeaderBoardResult(bool success, WWW result, params object[] holder)
  {
    PopUpWindow.Hide(LoadingWindow);

    if (success == false)
    {
      PopUpWindow.Show(new PopUpWindow.Window(string.Empty, "Connection error.", false, true, null));
      return;
    }

    var leaderboard = (LeaderBoard)holder[0];

    if (LogManager.Enabled())
    {
      Debug.Log(result.text);
    }

    // Only Table and IsLoaded are set here, so TotalCount keeps whatever value it had before.
    leaderboard.Table = JSONExtension.FromJsonString<List<LeaderBoardEntry>>(result.text);
    leaderboard.IsLoaded = true;
    if (OnLeaderBoardLoaded != null)
    {
      OnLeaderBoardLoaded();
    }
  }
  /// <summary>
  /// Fire-and-forget post with no reply callback; AddResult differs only in the operation name.
  /// </summary>
  public static void PostResult(int Id, int bestScore)
  {
    if (ComponentSettings.Instance.Target.LeaderBoard == false)
    {
      return;
    }

    NetworkManager.POST(string.Format("{0}/crud.php?operation=InsertLeaderBoardEntry", URLHelper.BaseGamesURLWithBundle), new LeaderBoardTableEntry
    {
      ID = Id,
      Score = bestScore
    }.ToJson());
  }

  public static void AddResult(int Id, int bestScore)
  {
    if (ComponentSettings.Instance.Target.LeaderBoard == false)
    {
      return;
    }

    NetworkManager.POST(string.Format("{0}/crud.php?operation=AddToLeaderBoardEntry", URLHelper.BaseGamesURLWithBundle), new LeaderBoardTableEntry
    {
      ID = Id,
      Score = bestScore
    }.ToJson());
  }

  public static void HandleFacebookUpdate(UpdateInfo info)
  {
    if (LogManager.Enabled())
    {
      Debug.Log("HandleFacebookUpdate: " + info.ToJson());
    }

    if (info.Code == UpdateInfo.CODE_MULTIPLE) // merging tables
    {
      // The table change is raised once the merge's reply has arrived.
      NetworkManager.POST(string.Format("{0}/crud.php?operation=MergeLeaderBoardEntries", URLHelper.BaseGamesURLWithBundle), info.ToJson(), (success, result) =>
      {
        OnBestScore(success, result);
        OnTableChanged();
      });
    }
    else if (info.Code == UpdateInfo.CODE_SUCCESS)
    {
      // On a plain success, the server's best score is fetched for the stored user and reconciled
      // in OnBestScore.
      GetBestScore(StorageManager.Data<User>());
    }
  }

  public static void GetBestScore(User user)
  {
    NetworkManager.POST(string.Format("{0}/crud.php?operation=GetBestScore", URLHelper.BaseGamesURLWithBundle), user.ToJson(), OnBestScore);
  }

  /// <summary>
  /// A failed or empty reply returns without saving or raising OnScoreUpdated. Otherwise the higher
  /// score wins: a local 50 against a server 40 posts 50, while a local 30 against 40 takes 40
  /// locally. A tie takes the server value, which is the same number.
  /// </summary>
  public static void OnBestScore(bool success, WWW result)
  {
    if (success == false)
    {
      return;
    }

    if(string.IsNullOrEmpty(result.text)) // old user
    {
      return;
    }

    var info = JSONExtension.FromJsonString<ScoreInfo>(result.text.Decrypt());
    if (LogManager.Enabled())
    {
      Debug.Log(info.ToString());
    }

    var user = UserData.Instance;
    if (user.BestScore > info.Score)
    {
      PostResult(StorageManager.Data<User>().ID, user.BestScore);
    }
    else
    {
      user.BestScore = info.Score;
    }
    StorageManager.Save(typeof(User));
    OnScoreUpdated();
  }
}
