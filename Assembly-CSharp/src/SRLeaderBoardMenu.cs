/*
 * Draws the leaderboard's country scores as rows in a scrollable panel. Show wires the manager's
 * events, and enabling the component starts a load. When a load finishes, OnLeaderBoardLoaded
 * builds or reuses up to 50 rows. Update turns mouse drags into scrolling with momentum, and the
 * scroll methods pull the list back inside its limits. A MouseUp on a row selects that country
 * unless the touch was a drag.
 */
using System;
using System.Collections.Generic;
using RalroRo.Extensions;
using RalroRo.Attributes;
using RalroRo.Helpers;
using UnityEngine;

public class SRLeaderBoardMenu : RalroRoSingleton<SRLeaderBoardMenu>
{
	public CyriTiaGUIPanel ScoresPanel;
	/// <summary>
	/// Static, so rows survive between loads and are reused by index. OnDestroy resets it so a new
	/// instance does not reuse rows from a destroyed one.
	/// </summary>
	static List <CyriTiaGUIBase> Countries = new List <CyriTiaGUIBase>();
	
	/// <summary>
	/// After a load this is one more than the number of rows placed; for example 3 rows leave it at
	/// 4, so ElemCount - 2 is the last row's index.
	/// </summary>
	static int ElemCount = 0;
	static float deltaY = 0f, lastPosY = 0f, startPosY = 0f;
	
	public Color Orange;
	public Color Blue;
	
	static Vector3 ActiveSettingPos, 
	InActiveSettingPos;
	
	static Vector3 StartPosition = new Vector3 (0.5f, 0.5f, 1f);
	/// <summary>
	/// The vertical spacing between rows, in units of the panel's height.
	/// </summary>
	static Vector3 Step = new Vector3 (0f, 0.055f, 0f);
	
	static PopUpWindow.Window FriendsLoadingWindow;
	
	static Action BackToMenuAction;
	
	/// <summary>
	/// Set when a press moves far enough to count as a drag; it keeps the release from selecting a
	/// row.
	/// </summary>
	bool scrolled = false;
	int selectedCountry = 0;
	
	public static void Show (Action backAction)
	{
		// Removed before they are added, so opening the menu again never subscribes twice.
		SRLeaderBoardManager.OnLeaderBoardLoaded -= OnLeaderBoardLoaded;
		SRLeaderBoardManager.OnLeaderBoardLoadCancelled -= OnLeaderBoardCancelled;
		SRLeaderBoardManager.OnLeaderBoardLoaded += OnLeaderBoardLoaded;
		SRLeaderBoardManager.OnLeaderBoardLoadCancelled += OnLeaderBoardCancelled;
		
		// Called by BackToMainMenu, so Show must run before the back button is used.
		BackToMenuAction = backAction;
	}
	
	public void OnDestroy ()
	{
		Countries = new List <CyriTiaGUIBase>();
	}
	
	static void OnLeaderBoardLoaded ()
	{
		deltaY = lastPosY = 0f;
		
		// Positions are fractions of the panel; for example 0.745 times Rows gives the container's
		// y, and each row is placed Step lower than the one before.
		StartPosition = new Vector3 (0.5f, 0.745f, 1f);
		Instance.ScoresPanel ["Background"]["Scores"].transform.position =
			StartPosition.Mul (new Vector3 (Instance.ScoresPanel.Columns, Instance.ScoresPanel.Rows, 1));
		
		int rowIndex = 0;
		ElemCount = 1;
		GameObject Elem = (GameObject)Resources.Load ("Leaderboard/LeaderBoardElement");
		
		foreach(SRCountryScoreReport c in SRLeaderBoardManager.Response.CountryScores)
		{
			// Rows stop after number 50; the loop continues without adding further rows.
			if(ElemCount > 50)
			{
				continue;
			}
			
			CyriTiaGUIBase row;
			if(Countries.Count > rowIndex)
			{
				row = Countries [rowIndex];
				// A reused row is renamed so that name lookups in ChangeSelection find its new
				// country.
				row.name = Teams.At (c.CountryID).Name;
			}
			else
			{
				row = Instance.ScoresPanel ["Background"]["Scores"]
					.AddChild (Elem, StartPosition, Teams.At (c.CountryID).Name);
				Countries.Add (row);
			}
			row.Transform (true);
			row["Name"]
				.SetText (LanguageManager.Get (Teams.Instance.TeamsList[c.CountryID].Name));
			row["Number"]
				.SetText (ElemCount.ToString ());
			row["Score"]
				.SetText (c.Score.ToString ());
			
			// The player's own team is selected while the rows are built, which also fills in the
			// score text.
			if(Teams.Instance.TeamsList[c.CountryID].Name == UserData.Instance.MyTeam)
			{
				Instance.OnCountryClick (UserData.Instance.MyTeam);
			}
			
			// Rows numbered 1, 3, 5 and so on get a faint grey tint, giving alternating shading.
			if(ElemCount % 2 == 1)
			{
				row.SetColor (Color.grey.SetAlpha (0.1f));
			}
			
			row.SetVisible (true, true);
			
			StartPosition -= Step;
			
			ElemCount++;
			rowIndex++;
		}
		// Rows left over from a longer earlier load are hidden rather than destroyed.
		for(int i = SRLeaderBoardManager.Response.CountryScores.Count; i < Countries.Count; i++)
		{
			Countries [i].SetVisible (false, false);
		}
		RalroRoSingleton<CyriTiaGUIManager>.Instance.SortDrawingOrder ();
		
		// Scroll state starts from the current pointer and the container's offset to it, so the
		// first drag frame does not jump.
		deltaY = 0f;
		lastPosY = Input.mousePosition.y;
		startPosY = Instance.ScoresPanel ["Background"]["Scores"].transform.position.y - Input.mousePosition.y;
	}
	
	/// <summary>
	/// Expects id to match the name of a row; the row selected before loses its red highlight, and
	/// the new one gains it.
	/// </summary>
	void ChangeSelection (string id)
	{
		var index = Countries.FindIndex (p => p.name == id);
		
		Countries [selectedCountry]["Name"].SetColor (Color.white);
		Countries [selectedCountry]["Number"].SetColor (Color.white);
		Countries [selectedCountry]["Score"].SetColor (Color.white);
		
		Countries [index]["Name"].SetColor (Color.red);
		Countries [index]["Number"].SetColor (Color.red);
		Countries [index]["Score"].SetColor (Color.red);
		
		selectedCountry = index;
	}
	
	static void OnLeaderBoardCancelled ()
	{
		Debug.Log ("cancelled");
	}
	
	void OnEnable ()
	{
		InputManager.AddToTop (ScoresPanel, OnPanelTouch);
		SRLeaderBoardManager.LoadLeaderBoard ();
	}
	
	static void OnInviteButton (string name)
	{
		FB.AppRequest ("Try to shave more sheep than I!");
	}
	
	void OnPanelTouch (CyriTiaGUIPanel panel, Vector2 mousePosition, EventType mouseEvent)
	{
		if(Instance.ScoresPanel ["Background"]["FrontLayer"]["BottomTop"]["Invite"].HitTest (mousePosition, OnInviteButton))
		{
			return;
		}
		
		if(Instance.ScoresPanel ["Background"]["FrontLayer"]["TitleTop"]["BackButton"].HitTest (mousePosition, BackToMainMenu))
		{
			return;
		}
		
		// Rows react only on release, and only when the press did not turn into a drag.
		if(!scrolled && mouseEvent == EventType.MouseUp)
		{
			for(int i = 0; i < Countries.Count; i++)
			{
				Countries [i].HitTest (mousePosition, OnCountryClick);
			}
		}
	}
	
	/// <summary>
	/// Shows the player's own score with the chosen country when UserData has one, and a no-score
	/// message otherwise.
	/// </summary>
	void OnCountryClick (string id)
	{
		if(UserData.Instance.CountryScores.ContainsKey (id))
		{
			ScoresPanel ["Background"]["FrontLayer"]["TitleBottom"]["YourScore"]
				.SetText ("Your score with " + id + ": " + UserData.Instance.CountryScores [id]);
		}
		else
		{
			ScoresPanel ["Background"]["FrontLayer"]["TitleBottom"]["YourScore"]
				.SetText ("You do not have any score with " + id);
		}
		ChangeSelection (id);
	}
	
	void Update ()
	{
		MobileInputManager.OnBackPressed (() => BackToMainMenu (null));
		RalroRoSingleton<SRLeaderBoardMenu>.Instance.ScoresPanel.Transform (true);
		
		if(SRLeaderBoardManager.Response != null)
		{
			// On a press the offset between the container and the pointer is stored, so while held
			// the container's y is the pointer's y plus that offset.
			if(Input.GetMouseButtonDown (0))
			{
				lastPosY = Input.mousePosition.y;
				startPosY = Instance.ScoresPanel ["Background"]["Scores"].transform.position.y - Input.mousePosition.y;
				scrolled = false;
			}
			else if(Input.GetMouseButton (0))
			{
				deltaY = Input.mousePosition.y - lastPosY;
				lastPosY = Input.mousePosition.y;
				ForceScrollPanel (Input.mousePosition.y + startPosY);
				
				// A drag counts as scrolling once one frame moves more than 1% of the panel
				// height.
				if(Mathf.Abs (deltaY) > (ScoresPanel.Rows * 0.01f))
				{
					scrolled = true;
				}
			}
			else
			{
				// After release the last drag speed decays by 5% a frame and keeps scrolling the
				// list, giving momentum.
				deltaY *= 0.95f;
				ScrollPanel ();
			}
			
			if(FB.IsLoggedIn)
			{
				Instance.ScoresPanel ["Background"]["FrontLayer"]["BottomTop"]["Invite"].SetVisible (true, false);
				Instance.ScoresPanel ["Background"]["FrontLayer"]["BottomTop"]["Invite"]["Invite_Label"].SetVisible (true, false);
			}
			else
			{
				Instance.ScoresPanel ["Background"]["FrontLayer"]["BottomTop"]["Invite"].SetVisible (false, false);
				Instance.ScoresPanel ["Background"]["FrontLayer"]["BottomTop"]["Invite"]["Invite_Label"].SetVisible (false, false);
			}
		}
	}
	
	static void BackToMainMenu (string name)
	{
		if(Menu.FadingInProgress)
		{
			return;
		}
		
		BackToMenuAction ();
		InputManager.Remove (Instance.ScoresPanel);
	}
	
	/// <summary>
	/// Follows the pointer directly and only acts once the last row's index exists. It pulls the
	/// list halfway back toward 0.8 of the panel height when it is dragged below that, or when
	/// there are fewer than 0.7 / 0.055 (about 12.7) rows. When the last row rises above 0.2 of the
	/// height, it pulls the list halfway so that row sits at that line.
	/// </summary>
	static void ForceScrollPanel (float pos)
	{
		Transform t = Instance.ScoresPanel ["Background"]["Scores"].transform;
		
		if(Countries.Count > 0 && Countries.Count > ElemCount - 2)
		{
			t.position = t.position.SetY (pos);
			
			if(t.position.y < RalroRoSingleton<SRLeaderBoardMenu>.Instance.ScoresPanel.Panel.Rows * 0.8f || 
				ElemCount < 0.7f / Step.y)
			{
				t.position = t.position.SetY (
					Mathf.Lerp (t.position.y, RalroRoSingleton<SRLeaderBoardMenu>.Instance.ScoresPanel.Panel.Rows * 0.8f, 0.5f));
			}
			else if(Countries [ElemCount - 2].transform.position.y > 
				RalroRoSingleton<SRLeaderBoardMenu>.Instance.ScoresPanel.Panel.Rows * 0.2f)
			{
				t.position = t.position.SetY (
					Mathf.Lerp (
						t.position.y, 
						t.position.y - Countries [ElemCount - 2].transform.position.y + 
						RalroRoSingleton<SRLeaderBoardMenu>.Instance.ScoresPanel.Panel.Rows * 0.2f, 
						0.5f));
			}
		}
	}
	
	/// <summary>
	/// Uses the same limits as ForceScrollPanel, but moves by the momentum deltaY. At each limit it
	/// caps the speed heading further out at a quarter of the panel height per frame.
	/// </summary>
	static void ScrollPanel ()
	{
		Transform t = Instance.ScoresPanel ["Background"]["Scores"].transform;
		
		if(Countries.Count > 0 && Countries.Count > ElemCount - 2)
		{
			t.position = t.position.AddY (deltaY);
			
			if(t.position.y < RalroRoSingleton<SRLeaderBoardMenu>.Instance.ScoresPanel.Panel.Rows * 0.8f || 
				ElemCount < 0.7f / Step.y)
			{
				deltaY = Mathf.Max (deltaY, -RalroRoSingleton<SRLeaderBoardMenu>.Instance.ScoresPanel.Panel.Rows / 4f);
				t.position = t.position.SetY (
					Mathf.Lerp (t.position.y, RalroRoSingleton<SRLeaderBoardMenu>.Instance.ScoresPanel.Panel.Rows * 0.8f, 0.5f));
			}
			else if(Countries [ElemCount - 2].transform.position.y > 
				RalroRoSingleton<SRLeaderBoardMenu>.Instance.ScoresPanel.Panel.Rows * 0.2f)
			{
				t.position = t.position.SetY (
					Mathf.Lerp (
						t.position.y, 
						t.position.y - Countries [ElemCount - 2].transform.position.y + 
						RalroRoSingleton<SRLeaderBoardMenu>.Instance.ScoresPanel.Panel.Rows * 0.2f, 
						0.5f));
				deltaY = Mathf.Min (deltaY, RalroRoSingleton<SRLeaderBoardMenu>.Instance.ScoresPanel.Panel.Rows / 4f);
			}
		}
	}
	
	public void Show ()
	{
		cachedGameObject.SetActive (true);
	}
}
