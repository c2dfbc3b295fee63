/*
 * Loads the leaderboard from the server and publishes it to listeners. LoadLeaderBoard shows a
 * cancellable loading popup and sends a GET request. The result is decrypted and parsed into
 * Response, its top players are grouped by country, and OnLeaderBoardLoaded is raised. The URL
 * builders share the base games URL, and AddScore posts a score as JSON.
 */
using UnityEngine;
using RalroRo.Extensions;
using RalroRo.Helpers;

using System;
using System.Collections.Generic;

public static class SRLeaderBoardManager
{
	/// <summary>
	/// Holds the last successful load; a failed load leaves it unchanged.
	/// </summary>
	public static SRLeaderBoardResponse Response;
	public static Dictionary <int, List <SRTopPlayerReport>> TopPlayerDictionary = new Dictionary<int, List<SRTopPlayerReport>> ();
	
	static PopUpWindow.Window LoadingWindow;
	
	/// <summary>
	/// Both events start with an empty delegate, so they can be raised without a null check.
	/// </summary>
	public static event Action OnLeaderBoardLoaded = delegate {};
	public static event Action OnLeaderBoardLoadCancelled = delegate {};
	
	/// <summary>
	/// Remembered so the popup handler can cancel the request that is still running.
	/// </summary>
	static string CurrentRequestURL;
	
	public static string GetLeaderBoardUrl ()
	{
		return string.Format ("{0}/crud.php?operation=GetSRLeaderBoard",
		                      URLHelper.BaseGamesURLWithBundle);
	}
	
	public static string GetAddScoreUrl ()
	{
		return string.Format ("{0}/crud.php?operation=SRAddScore",
		                      URLHelper.BaseGamesURLWithBundle);
	}
	
	public static string GetAddUserUrl ()
	{
		return string.Format ("{0}/crud.php?operation=SRAddUser",
		                      URLHelper.BaseGamesURLWithBundle);
	}
	
	public static void LoadLeaderBoard ()
	{
		LoadingWindow = 
			PopUpWindow.Show (
				new PopUpWindow.Window (
					string.Empty,
					"Loading...", false, true, OnPopUpClick));
		
		CurrentRequestURL = GetLeaderBoardUrl ();
		NetworkManager.GET (CurrentRequestURL, OnLeaderBoardResult);
	}
	
	/// <summary>
	/// The request is cancelled on either button, but only a negative choice raises the cancelled
	/// event.
	/// </summary>
	static void OnPopUpClick (bool ok)
	{
		if(!ok)
		{
			OnLeaderBoardLoadCancelled ();
		}
		
		NetworkManager.CANCEL (CurrentRequestURL);
	}
	
	public static void OnLeaderBoardResult (bool success, WWW result)
	{
		PopUpWindow.Hide (LoadingWindow);
		
		// On failure the loaded event is not raised, so listeners keep the previous leaderboard.
		if(!success)
		{
			PopUpWindow.Show (
				new PopUpWindow.Window (
					string.Empty,
					"Connection error.", false, true, null));
			return;
		}
		
		Response = CryptoHelper.Decrypt (result.text).FromJsonString <SRLeaderBoardResponse> ();
		// Top players are grouped by CountryID, keeping response order within each country; each
		// load replaces the previous grouping.
		TopPlayerDictionary.Clear ();
		for(int i = 0; i < Response.TopPlayers.Count; i++)
		{
			int countryID = Response.TopPlayers[i].CountryID;
			if(!TopPlayerDictionary.ContainsKey (countryID))
			{
				TopPlayerDictionary.Add (countryID, new List<SRTopPlayerReport>());
			}
			TopPlayerDictionary [countryID].Add (Response.TopPlayers [i]);
		}
		
		OnLeaderBoardLoaded ();
	}
	
	public static void AddScore (SRScore score)
	{
		// Sent without a callback, so nothing here learns whether the score was stored.
		NetworkManager.POST (GetAddScoreUrl (), score.ToJson (), false);
	}
}
