/*
 * Shows the country leaderboard as a scrollable list of rows inside a GUI panel. Enabling the
 * component registers the panel for touches, asks LeaderBoardManager to fill the shared static
 * LeaderBoard, and lays out rows at once from whatever that board already holds. Show(Action)
 * subscribes static handlers so rows are laid out again when a load completes and the score label
 * refreshes when the score changes. Row objects are pooled in the static Countries list and reused
 * across loads. Update turns mouse drags into scrolling, with inertia after release, and both
 * scroll methods pull the list back toward its top and bottom limits.
 */
using System;
using System.Collections.Generic;

using RalroRo.Extensions;
using RalroRo.Helpers;
using RalroRo.Managers;

using UnityEngine;

public class LeaderBoardCountryMenu : RalroRoSingleton<LeaderBoardCountryMenu>
{
  #region Public Variables

  public CyriTiaGUIPanel ScoresPanel;

  #endregion

  #region Private Variables

  /// <summary>
  /// Rank of the next row to fill, starting at 1, so after n rows it is n + 1 and ElemCount - 2
  /// indexes the last filled row in Countries.
  /// </summary>
  private static int ElemCount = 0;
  /// <summary>
  /// Pooled row objects indexed by table position; the pool grows on demand and surplus rows are
  /// hidden rather than removed.
  /// </summary>
  private static List<CyriTiaGUIBase> Countries = new List<CyriTiaGUIBase>();
  /// <summary>
  /// Normalized position of the next row, scaled by the panel's Columns and Rows when applied to
  /// the container; reset to the top on every layout.
  /// </summary>
  private static Vector3 StartPosition = new Vector3(0.5f, 0.5f, 1f);
  /// <summary>
  /// Downward offset per row. It also sets the short-list limit in the scroll methods: 0.7 / 0.055
  /// ≈ 12.7, so an ElemCount of 12 or less (11 rows or fewer) stays pinned to the top.
  /// </summary>
  private static Vector3 Step = new Vector3(0f, 0.055f, 0f);
  /// <summary>
  /// deltaY is the scroll velocity in screen pixels per frame, lastPosY the pointer y of the
  /// previous frame, and startPosY the gap between the container y and the pointer y at press.
  /// </summary>
  private static float deltaY = 0f, lastPosY = 0f, startPosY = 0;
  private static LeaderBoard CurrentLeaderBoard = new LeaderBoard();
  public Color Orange;
  public Color Blue;

  #endregion

  #region Private Variables

  private static Vector3 ActiveSettingPos    = Vector3.zero;
  private static Vector3 InActiveSettingPos  = Vector3.zero;

  private static PopUpWindow.Window FriendsLoadingWindow;
  /// <summary>
  /// Show(Action) must run before the back button is pressed, because BackToMainMenu invokes this
  /// directly.
  /// </summary>
  private static Action BackToMenuAction;

  #endregion

  //=================================================================================

  #region Public Methods

  public static void Show(Action backAction)
  {
    // Handlers are static, so they are removed before they are added and each call keeps one copy.
    LeaderBoardManager.OnLeaderBoardLoaded -= OnLeaderBoardLoaded;
    LeaderBoardManager.OnLeaderBoardLoadCancelled -= OnLeaderBoardCancelled;
    LeaderBoardManager.OnScoreUpdated -= OnScoreUpdated;
    LeaderBoardManager.OnLeaderBoardLoaded += OnLeaderBoardLoaded;
    LeaderBoardManager.OnLeaderBoardLoadCancelled += OnLeaderBoardCancelled;
    LeaderBoardManager.OnScoreUpdated += OnScoreUpdated;
    BackToMenuAction = backAction;
  }

  /// <summary>
  /// Lays out one row per table entry, top-down from y 0.745 in steps of 0.055, so the third row
  /// sits at 0.745 - 2 × 0.055 = 0.635.
  /// </summary>
  private static void OnLeaderBoardLoaded()
  {
    deltaY = 0f;
    lastPosY = 0f;

    StartPosition = new Vector3(0.5f, 0.745f, 1f);
    RalroRoSingleton<LeaderBoardCountryMenu>.Instance.ScoresPanel["Background"]["Scores"].transform.position = StartPosition.Mul(new Vector3(RalroRoSingleton<LeaderBoardCountryMenu>.Instance.ScoresPanel.Columns, RalroRoSingleton<LeaderBoardCountryMenu>.Instance.ScoresPanel.Rows, 1f));

    // p indexes Countries and ElemCount is the shown rank; they advance together, so ElemCount is
    // always p + 1.
    int p = 0;
    if (CurrentLeaderBoard.IsLoaded == true)
    {
      ElemCount = 1;

      GameObject prefab = Resources.Load("Leaderboard/LeaderBoardElement") as GameObject;

      foreach (var entry in CurrentLeaderBoard.Table)
      {
        // Caps the list at 25 rows; the check runs before the row is built, so the 26th entry ends
        // the loop.
        if (ElemCount > 25) break;

        CyriTiaGUIBase row;
        // Reuses the pooled row at this index if there is one; otherwise a row is created from the
        // prefab under the Scores container and added to the pool.
        if (Countries.Count > p)
        {
          row = Countries[p];
        }
        else
        {
          row = RalroRoSingleton<LeaderBoardCountryMenu>.Instance.ScoresPanel["Background"]["Scores"].AddChild
          (
            prefab,
            StartPosition,
            entry.Name
          );
          Countries.Add(row);
        }

        row["Name"].SetText(entry.Name);
        row["Number"].SetText(ElemCount.ToString());
        row["Score"].SetText(entry.Score.ToString());

        // Odd ranks (1, 3, 5, …) get a tint alpha of 0.1 to stripe the list.
        if (ElemCount % 2 == 1)
        {
          row.SetColor(row.ColorTint.SetAlpha(0.1f));
        }

        row.SetVisible(true, true);

        StartPosition -= Step;
        ElemCount++;
        p++;
      }
      // Hides pooled rows beyond the table length; with 20 pooled rows and 12 entries, rows 12 to
      // 19 are hidden.
      for (int i = CurrentLeaderBoard.Table.Count; i < Countries.Count; i++)
      {
        Countries[i].SetVisible(false, true);
      }
    }
    RalroRoSingleton<LeaderBoardCountryMenu>.Instance.ScoresPanel["Background"]["Scores"].SortDrawingOrder();

    deltaY = 0f;
    // The drag anchors are set to the current pointer and the panel's offset to it, so the next
    // Update does not read a stale position as a jump.
    lastPosY = Input.mousePosition.y;
    startPosY = RalroRoSingleton<LeaderBoardCountryMenu>.Instance.ScoresPanel["Background"]["Scores"].transform.position.y - Input.mousePosition.y;

    RalroRoSingleton<LeaderBoardCountryMenu>.Instance.ScoresPanel["Background"]["FrontLayer"]["BottomBottom"]["TotalUsers"].SetText("Total Users: " + CurrentLeaderBoard.TotalCount.ToString());
  }

  private static void OnLeaderBoardCancelled()
  {
    Debug.Log("cancelled");
  }

  private static void OnScoreUpdated()
  {
    RalroRoSingleton<LeaderBoardCountryMenu>.Instance.ScoresPanel["Background"]["FrontLayer"]["TitleBottom"]["BestScore_Label"].SetText("Your Total Goals: " + StorageManager.Data<UserData>().TotalGoals);
  }

  /// <summary>
  /// Order matters: input is registered, the request is started, and the current contents are laid
  /// out at once. If the board is not yet loaded, only the container is reset and the total label
  /// is written.
  /// </summary>
  private void OnEnable()
  {
    InputManager.AddToTop(ScoresPanel, OnPanelTouch);

    LeaderBoardManager.GetCountryLeaderBoard(CurrentLeaderBoard);

    OnLeaderBoardLoaded();
    OnScoreUpdated();
  }

  private static void OnInviteButton(string name)
  {
    // Sends a Facebook app request with a fixed message.
    FB.AppRequest("Try to shave more sheep than I!");
  }

  /// <summary>
  /// The button tests are chained so that once the invite button is hit, the back button is not
  /// tested. The empty bodies leave the work to the callback given to each HitTest.
  /// </summary>
  void OnPanelTouch(CyriTiaGUIPanel panel, Vector2 mousePosition, EventType mouseEvent)
  {
    if (RalroRoSingleton<LeaderBoardCountryMenu>.Instance.ScoresPanel["Background"]["FrontLayer"]["BottomTop"]["Invite"].HitTest(mousePosition, OnInviteButton) == true)
    {

    }
    else if (RalroRoSingleton<LeaderBoardCountryMenu>.Instance.ScoresPanel["Background"]["FrontLayer"]["TitleTop"]["BackButton"].HitTest(mousePosition, BackToMainMenu) == true)
    {

    }
  }

  /// <summary>
  /// Pressing anchors the drag, holding makes the container follow the pointer and records this
  /// frame's motion as velocity, and releasing lets the velocity decay by 5% per frame. For
  /// example, 20 px falls to about 2 px after 45 frames (0.95^45 ≈ 0.1).
  /// </summary>
  private void Update()
  {
    if (CurrentLeaderBoard.IsLoaded == true)
    {
      if
      (
        CurrentLeaderBoard.Table.Count > 0
      )
      {
        if (Input.GetMouseButtonDown(0))
        {
          lastPosY = Input.mousePosition.y;
          startPosY = RalroRoSingleton<LeaderBoardCountryMenu>.Instance.ScoresPanel["Background"]["Scores"].transform.position.y - Input.mousePosition.y;
        }
        else
        if (Input.GetMouseButton(0))
        {
          deltaY = Input.mousePosition.y - lastPosY;
          lastPosY = Input.mousePosition.y;

          ForceScrollPanel(Input.mousePosition.y + startPosY);
        }
        else
        {
          deltaY *= 0.95f;
          ScrollPanel();
        }
      }
    }

    // The invite button and its label are re-evaluated every frame, so they appear or vanish as
    // the Facebook login state changes.
    if (FB.IsLoggedIn == true)
    {
      RalroRoSingleton<LeaderBoardCountryMenu>.Instance.ScoresPanel["Background"]["FrontLayer"]["BottomTop"]["Invite"].SetVisible(true, false);
      RalroRoSingleton<LeaderBoardCountryMenu>.Instance.ScoresPanel["Background"]["FrontLayer"]["BottomTop"]["Invite"]["Invite_Label"].SetVisible(true, false);
    }
    else
    {
      RalroRoSingleton<LeaderBoardCountryMenu>.Instance.ScoresPanel["Background"]["FrontLayer"]["BottomTop"]["Invite"].SetVisible(false, false);
      RalroRoSingleton<LeaderBoardCountryMenu>.Instance.ScoresPanel["Background"]["FrontLayer"]["BottomTop"]["Invite"]["Invite_Label"].SetVisible(false, false);
    }
  }

  #endregion

  //=================================================================================

  #region Private Methods

  private static void BackToMainMenu(string name)
  {
    // Removing the panel undoes the AddToTop call made in OnEnable.
    BackToMenuAction.Invoke();
    InputManager.Remove(RalroRoSingleton<LeaderBoardCountryMenu>.Instance.ScoresPanel);
  }

  /// <summary>
  /// Sets the container y, then eases it back halfway per call. If the top is below 0.8 × Rows or
  /// the list is short, it moves toward 0.8 × Rows: with Rows 100, y 70 becomes 75. The short-list
  /// test also sends ElemCount below 2 down the first branch, so ElemCount - 2 is never negative
  /// when the last row is read.
  /// </summary>
  private static void ForceScrollPanel(float pos)
  {
    Transform panel = RalroRoSingleton<LeaderBoardCountryMenu>.Instance.ScoresPanel["Background"]["Scores"].transform;

    if (Countries.Count > 0 && Countries.Count > ElemCount - 2)
    {
      panel.position = panel.position.SetY(pos);

      if (panel.position.y < RalroRoSingleton<LeaderBoardCountryMenu>.Instance.ScoresPanel.Panel.Rows * 0.8f || ElemCount < 0.7f / Step.y)
      {
        panel.position = panel.position.SetY(Mathf.Lerp(panel.position.y, RalroRoSingleton<LeaderBoardCountryMenu>.Instance.ScoresPanel.Panel.Rows * 0.8f, 0.5f));
      }
      else if (Countries[ElemCount - 2].transform.position.y > RalroRoSingleton<LeaderBoardCountryMenu>.Instance.ScoresPanel.Panel.Rows * 0.2f)
      {
        // Shifts the container so the last row moves halfway toward 0.2 × Rows: with Rows 100,
        // container y 300 and row y 40, the target is 280 and the container lands at 290.
        panel.position = panel.position.SetY(Mathf.Lerp(panel.position.y, panel.position.y - Countries[ElemCount - 2].transform.position.y + RalroRoSingleton<LeaderBoardCountryMenu>.Instance.ScoresPanel.Panel.Rows * 0.2f, 0.5f));
      }
    }
  }

  /// <summary>
  /// Works like ForceScrollPanel but moves by the decaying velocity. At either limit, velocity
  /// heading further out is capped to a quarter of Rows, so with Rows 100 a deltaY of -40 becomes
  /// -25 at the top.
  /// </summary>
  private static void ScrollPanel()
  {
    Transform panel = RalroRoSingleton<LeaderBoardCountryMenu>.Instance.ScoresPanel["Background"]["Scores"].transform;

    if (Countries.Count > 0 && Countries.Count > ElemCount - 2)
    {
      panel.position = panel.position.AddY(deltaY);

      if (panel.position.y < RalroRoSingleton<LeaderBoardCountryMenu>.Instance.ScoresPanel.Panel.Rows * 0.8f || ElemCount < 0.7f / Step.y)
      {
        deltaY = Mathf.Max(deltaY, -RalroRoSingleton<LeaderBoardCountryMenu>.Instance.ScoresPanel.Panel.Rows / 4f);
        panel.position = panel.position.SetY(Mathf.Lerp(panel.position.y, RalroRoSingleton<LeaderBoardCountryMenu>.Instance.ScoresPanel.Panel.Rows * 0.8f, 0.5f));
      }
      else if (Countries[ElemCount - 2].transform.position.y > RalroRoSingleton<LeaderBoardCountryMenu>.Instance.ScoresPanel.Panel.Rows * 0.2f)
      {
        panel.position = panel.position.SetY(Mathf.Lerp(panel.position.y, panel.position.y - Countries[ElemCount - 2].transform.position.y + RalroRoSingleton<LeaderBoardCountryMenu>.Instance.ScoresPanel.Panel.Rows * 0.2f, 0.5f));
        deltaY = Mathf.Min(deltaY, RalroRoSingleton<LeaderBoardCountryMenu>.Instance.ScoresPanel.Panel.Rows / 4f);
      }
    }
  }

	public void Show()
	{
		// Activating the object lets Unity call OnEnable, which starts the load.
		cachedGameObject.SetActive(true);
	}

  #endregion
}
