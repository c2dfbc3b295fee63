/*
 * Shows a scrollable leaderboard panel with a global tab and a Facebook-friends tab. Show must run
 * first: it subscribes the static handlers to the manager events and caches the tab button and
 * MyScore positions that Update and SwitchTab read. OnEnable selects the global table, requests it
 * and builds the rows. OnLeaderBoardLoaded rebuilds the rows from CurrentLeaderBoard, reusing the
 * pooled row objects in Countries. Update drives drag and inertial scrolling, keeps the player's
 * own row placed, and eases the tab buttons toward their targets. Nearly all state is static and
 * shared by these handlers.
 */
using UnityEngine;
using System.Collections.Generic;
using RalroRo.Extensions;

public class LeaderBoardMenu : RalroRoSingleton<LeaderBoardMenu>
{
    public CyriTiaGUIPanel ScoresPanel;
    /// <summary>
    /// Pool of row objects, created on demand and reused on every rebuild; rows past the current
    /// table are hidden, never destroyed.
    /// </summary>
    static List<CyriTiaGUIBase> Countries = new List<CyriTiaGUIBase>();
    /// <summary>
    /// One more than the number of rows filled in the last build (starts at 1 and rises per row),
    /// so ElemCount - 2 indexes the last filled row in the scroll clamps.
    /// </summary>
    static int ElemCount = 0;
    /// <summary>
    /// Normalized position (fraction of panel Columns/Rows) for the next new row; each build resets
    /// y to 0.745 and lowers it by Step per row.
    /// </summary>
    static Vector3 StartPosition = new Vector3(0.5f, 0.5f, 1.0f);
    /// <summary>
    /// Row spacing in normalized units: 25 rows at 0.055 span 1.375 panel heights, hence scrolling.
    /// </summary>
    static Vector3 Step = new Vector3(0, 0.055f, 0);
    static LeaderBoard GlobalLeaderBoard = new LeaderBoard();
    static LeaderBoard FriendsLeaderBoard = new LeaderBoard();
    /// <summary>
    /// Points at GlobalLeaderBoard or FriendsLeaderBoard once OnEnable or SwitchTab has chosen one.
    /// </summary>
    static LeaderBoard CurrentLeaderBoard = new LeaderBoard();
    /// <summary>
    /// deltaY is the per-frame scroll velocity in screen units, lastPosY the previous pointer y,
    /// startPosY the list-minus-pointer offset taken at press.
    /// </summary>
    static float deltaY = 0.0f, lastPosY = 0.0f, startPosY = 0.0f;

    public enum Tabs { Total, Friends }
    static Tabs CurrentTab = Tabs.Total;
    public Color Orange, Blue;
    static Vector3 MyScoreStartPos;
    /// <summary>
    /// Offset from the Scores container to the MyScore row at build time, used so MyScore can ride
    /// along with the list.
    /// </summary>
    static Vector3 MyScoreDiff;
    /// <summary>
    /// The two spots are taken from the Globe and Friends buttons in Show; switching tabs swaps
    /// which button targets which spot.
    /// </summary>
    static Vector3 ActiveSettingPos, InActiveSettingPos, CurrentGlobalTargetPos, CurrentFriendsTargetPos;
    static Transform GlobeTransform, FriendsTransform;
    /// <summary>
    /// Loading popup kept so OnFriendsReceived can hide it.
    /// </summary>
    static PopUpWindow.Window FriendsLoadingWindow;
    static System.Action BackToMenuAction;

    public static void Show(System.Action backAction)
    {
        // Handlers are removed before they are added, so calling Show twice subscribes once.
        LeaderBoardManager.OnLeaderBoardLoaded -= OnLeaderBoardLoaded;
        LeaderBoardManager.OnLeaderBoardLoadCancelled -= OnLeaderBoardCancelled;
        LeaderBoardManager.OnScoreUpdated -= OnScoreUpdated;
        LeaderBoardManager.OnTableChanged -= OnTableChanged;
        FacebookManager.OnFacebookLogin -= OnFacebookLogin;
        LeaderBoardManager.OnLeaderBoardLoaded += OnLeaderBoardLoaded;
        LeaderBoardManager.OnLeaderBoardLoadCancelled += OnLeaderBoardCancelled;
        LeaderBoardManager.OnScoreUpdated += OnScoreUpdated;
        LeaderBoardManager.OnTableChanged += OnTableChanged;
        FacebookManager.OnFacebookLogin += OnFacebookLogin;
        // MyScoreStartPos is the resting place the MyScore row is pinned to while the list sits
        // low.
        MyScoreStartPos = RalroRoSingleton<LeaderBoardMenu>.Instance.ScoresPanel["Background"]["MyScore"].transform.position;
        GlobeTransform = RalroRoSingleton<LeaderBoardMenu>.Instance.ScoresPanel["Background"]["FrontLayer"]["BottomTop"]["Globe"].transform;
        FriendsTransform = RalroRoSingleton<LeaderBoardMenu>.Instance.ScoresPanel["Background"]["FrontLayer"]["BottomTop"]["Friends"].transform;
        // Globe starts in the active spot and Friends in the inactive one, matching the Total tab
        // default.
        ActiveSettingPos = GlobeTransform.position;
        InActiveSettingPos = FriendsTransform.position;
        CurrentGlobalTargetPos = ActiveSettingPos;
        CurrentFriendsTargetPos = InActiveSettingPos;
        BackToMenuAction = backAction;
    }

    static void OnLeaderBoardLoaded()
    {
        deltaY = 0.0f;
        lastPosY = 0.0f;
        StartPosition = new Vector3(0.5f, 0.745f, 1.0f);
        // Normalized StartPosition is scaled componentwise by (Columns, Rows, 1); with 800 rows
        // the list top lands at y 596.
        RalroRoSingleton<LeaderBoardMenu>.Instance.ScoresPanel["Background"]["Scores"].transform.position = StartPosition.Mul(new Vector3(RalroRoSingleton<LeaderBoardMenu>.Instance.ScoresPanel.Columns, RalroRoSingleton<LeaderBoardMenu>.Instance.ScoresPanel.Rows, 1.0f));

        int Index = 0;
        if (CurrentLeaderBoard.IsLoaded == true)
        {
            // Starts at 1 because it also serves as the displayed rank.
            ElemCount = 1;
            GameObject LeaderBoardElement = (GameObject)Resources.Load("Leaderboard/LeaderBoardElement");
            foreach (LeaderBoardEntry Entry in CurrentLeaderBoard.Table)
            {
                // Caps the list at 25 rows: when ElemCount reaches 26 the loop stops.
                if (ElemCount > 25) break;
                CyriTiaGUIBase CountryButton;
                // Reuse the pooled row at this index; otherwise instantiate the prefab and add it
                // to the pool.
                if (Countries.Count > Index)
                {
                    CountryButton = Countries[Index];
                }
                else
                {
                    // Only new rows take StartPosition; reused rows keep where they were created,
                    // which matches because StartPosition restarts from the same value each build.
                    CountryButton = RalroRoSingleton<LeaderBoardMenu>.Instance.ScoresPanel["Background"]["Scores"].AddChild(LeaderBoardElement, StartPosition, Entry.Name);
                    Countries.Add(CountryButton);
                }
                CountryButton["Name"].SetText(Entry.Name);
                CountryButton["Number"].SetText(ElemCount.ToString());
                CountryButton["Score"].SetText(Entry.Score.ToString());
                // Odd ranks (1, 3, 5…) get a tint with alpha 0.1 to stripe the list.
                if (ElemCount % 2 == 1) CountryButton.SetColor(CountryButton.ColorTint.SetAlpha(0.1f));
                CountryButton.SetVisible(true, true);
                StartPosition -= Step;
                ElemCount++;
                Index++;
            }

            // Hide pooled rows beyond the table length left over from a longer earlier table.
            for (int i = CurrentLeaderBoard.Table.Count; i < Countries.Count; i++)
            {
                Countries[i].SetVisible(false, true);
            }
        }
        // New children were added above, so the draw order is rebuilt.
        RalroRoSingleton<LeaderBoardMenu>.Instance.ScoresPanel["Background"]["Scores"].SortDrawingOrder();

        deltaY = 0.0f;
        // Resets the drag baseline and the list-to-finger gap so leftover momentum or an old drag
        // offset does not jump the freshly loaded list.
        lastPosY = Input.mousePosition.y;
        startPosY = RalroRoSingleton<LeaderBoardMenu>.Instance.ScoresPanel["Background"]["Scores"].transform.position.y - Input.mousePosition.y;
        // For the friends board, MyName and MyRank are filled in OnFriendsReceived when the
        // player's id appears in the reply.
        RalroRoSingleton<LeaderBoardMenu>.Instance.ScoresPanel["Background"]["MyScore"]["Name"].SetText(CurrentLeaderBoard.MyName);
        RalroRoSingleton<LeaderBoardMenu>.Instance.ScoresPanel["Background"]["MyScore"]["Rank"].SetText(CurrentLeaderBoard.MyRank);
        RalroRoSingleton<LeaderBoardMenu>.Instance.ScoresPanel["Background"]["FrontLayer"]["BottomBottom"]["TotalUsers"].SetText("Total Users: " + CurrentLeaderBoard.TotalCount.ToString());

        // Records the MyScore offset against the freshly reset list position, which Update uses as
        // its pin threshold.
        MyScoreDiff = MyScoreStartPos - RalroRoSingleton<LeaderBoardMenu>.Instance.ScoresPanel["Background"]["Scores"].transform.position;
    }

    static void OnLeaderBoardCancelled()
    {
        // A cancelled load only logs; the displayed rows stay as they are.
        Debug.Log("cancelled");
    }
    static void OnScoreUpdated()
    {
        UserData ud = UserData.Instance;
        RalroRoSingleton<LeaderBoardMenu>.Instance.ScoresPanel["Background"]["FrontLayer"]["TitleBottom"]["BestScore_Label"].SetText("Your Best Score: " + ud.BestScore.ToString());
    }

    void OnEnable()
    {
        // Puts the panel's touch handler on top of the input stack; BackToMainMenu removes it.
        InputManager.AddToTop(RalroRoSingleton<LeaderBoardMenu>.Instance.ScoresPanel, OnPanelTouch);

        // SwitchTab returns early when the tab is already Total, so the next line sets the board
        // explicitly.
        SwitchTab(Tabs.Total);
        if (CurrentTab == Tabs.Total) CurrentLeaderBoard = GlobalLeaderBoard; else CurrentLeaderBoard = FriendsLeaderBoard;
        // The request result arrives through OnLeaderBoardLoaded; the direct call below builds at
        // once from whatever is already loaded and resets the list and labels.
        LeaderBoardManager.GetLeaderBoard(CurrentLeaderBoard);
        OnLeaderBoardLoaded();
        OnScoreUpdated();
    }

    void OnFriendButton(string name)
    {
        // Not logged in starts a login instead; OnFacebookLogin then switches to the Friends tab.
        if (!FB.IsLoggedIn)
        {
            FacebookManager.Login();
        }
        else
        {
            SwitchTab(Tabs.Friends);
        }
    }

    void OnGlobalButton(string name)
    {

        SwitchTab(Tabs.Total);
    }

    static void OnInviteButton(string name)
    {
        // Sends a Facebook app request carrying this invite message.
        FB.AppRequest("Try to shave more sheep than I!", null, string.Empty, null, null, string.Empty, string.Empty, null);
    }

    void OnPanelTouch(CyriTiaGUIPanel panel, Vector2 mousePosition, EventType mouseEvent)
    {
        // Buttons are tested in order and the first hit stops the chain; the callbacks go to
        // HitTest, so the branches need no body.
        if (RalroRoSingleton<LeaderBoardMenu>.Instance.ScoresPanel["Background"]["FrontLayer"]["BottomTop"]["Friends"].HitTest(mousePosition, OnFriendButton) == true) { }
        else if (RalroRoSingleton<LeaderBoardMenu>.Instance.ScoresPanel["Background"]["FrontLayer"]["BottomTop"]["Globe"].HitTest(mousePosition, OnGlobalButton) == true) { }
        else if (RalroRoSingleton<LeaderBoardMenu>.Instance.ScoresPanel["Background"]["FrontLayer"]["BottomTop"]["Invite"].HitTest(mousePosition, OnInviteButton) == true) { }
        else if (RalroRoSingleton<LeaderBoardMenu>.Instance.ScoresPanel["Background"]["FrontLayer"]["TitleTop"]["BackButton"].HitTest(mousePosition, BackToMainMenu) == true) { }
    }

    static void SwitchTab(Tabs tab)
    {
        // Selecting the current tab does nothing: no reload, no button move.
        if (CurrentTab == tab) return;

        CurrentTab = tab;
        if (CurrentTab == Tabs.Total)
        {
            CurrentLeaderBoard = GlobalLeaderBoard;
            CurrentGlobalTargetPos = ActiveSettingPos;
            CurrentFriendsTargetPos = InActiveSettingPos;
            // The global table is fetched again only after OnTableChanged has marked it stale.
            if (GlobalLeaderBoard.IsLoaded == false) LeaderBoardManager.GetLeaderBoard(GlobalLeaderBoard);
        }
        else
        {
            CurrentLeaderBoard = FriendsLeaderBoard;
            CurrentGlobalTargetPos = InActiveSettingPos;
            CurrentFriendsTargetPos = ActiveSettingPos;
            // Friends scores are requested on every switch to this tab; while logged out nothing
            // is requested and the friends board keeps its earlier contents.
            OnFacebookLoaded();
        }
        // Rebuilds right away from the data currently held by the chosen board.
        OnLeaderBoardLoaded();
    }

    static void OnTableChanged()
    {
        // Marks the global table stale so the next switch to Total refetches it.
        GlobalLeaderBoard.IsLoaded = false;
    }

    void Update()
    {
        // Scrolling and MyScore placement run only while a non-empty table is loaded.
        if (CurrentLeaderBoard.IsLoaded == true && CurrentLeaderBoard.Table.Count > 0)
        {
            // On press, startPosY = list y − pointer y, so while dragging the list follows pointer
            // y + startPosY and keeps the same point under the finger.
            if (Input.GetMouseButtonDown(0))
            {
                lastPosY = Input.mousePosition.y;
                startPosY = RalroRoSingleton<LeaderBoardMenu>.Instance.ScoresPanel["Background"]["Scores"].transform.position.y - Input.mousePosition.y;
            }
            else
        if (Input.GetMouseButton(0))
        {
            // The last frame's drag distance is kept as the velocity carried after release.
            deltaY = Input.mousePosition.y - lastPosY;
            lastPosY = Input.mousePosition.y;
            ForceScrollPanel(Input.mousePosition.y + startPosY);
        }
        else
            {
                // After release the velocity decays 5% per frame: 10 → 9.5 → 9.025 …
                deltaY *= 0.95f;
                ScrollPanel();
            }

            // MyScoreStartPos.y − MyScoreDiff.y is the list's y at build time; below it MyScore
            // stays pinned, above it MyScore moves with the list.
            if(RalroRoSingleton<LeaderBoardMenu>.Instance.ScoresPanel["Background"]["Scores"].transform.position.y < MyScoreStartPos.y - MyScoreDiff.y)
            {
                RalroRoSingleton<LeaderBoardMenu>.Instance.ScoresPanel["Background"]["MyScore"].transform.position = MyScoreStartPos;
            }
            else
            {
                RalroRoSingleton<LeaderBoardMenu>.Instance.ScoresPanel["Background"]["MyScore"].transform.position = RalroRoSingleton<LeaderBoardMenu>.Instance.ScoresPanel["Background"]["Scores"].transform.position + MyScoreDiff;
            }
        }

        // Each tab button moves 5·deltaTime of the remaining distance per frame, about 8% at 60
        // fps.
        GlobeTransform.position = Vector3.Lerp(GlobeTransform.position, CurrentGlobalTargetPos, Time.deltaTime * 5.0f);
        FriendsTransform.position = Vector3.Lerp(FriendsTransform.position, CurrentFriendsTargetPos, Time.deltaTime * 5.0f);
        // Label text and Invite visibility follow the login state on every frame.
        if (FB.IsLoggedIn)
        {
            RalroRoSingleton<LeaderBoardMenu>.Instance.ScoresPanel["Background"]["FrontLayer"]["BottomTop"]["Friends"]["Friends_Label"].SetText("Friends");
            RalroRoSingleton<LeaderBoardMenu>.Instance.ScoresPanel["Background"]["FrontLayer"]["BottomTop"]["Invite"].SetVisible(true);
            RalroRoSingleton<LeaderBoardMenu>.Instance.ScoresPanel["Background"]["FrontLayer"]["BottomTop"]["Invite"]["Invite_Label"].SetVisible(true);
        }
        else
        {
            RalroRoSingleton<LeaderBoardMenu>.Instance.ScoresPanel["Background"]["FrontLayer"]["BottomTop"]["Friends"]["Friends_Label"].SetText("Connect");
            RalroRoSingleton<LeaderBoardMenu>.Instance.ScoresPanel["Background"]["FrontLayer"]["BottomTop"]["Invite"].SetVisible(false);
            RalroRoSingleton<LeaderBoardMenu>.Instance.ScoresPanel["Background"]["FrontLayer"]["BottomTop"]["Invite"]["Invite_Label"].SetVisible(false);
        }
    }

    static void OnFacebookLoaded()
    {
        if (FB.IsLoggedIn)
        {
            // Asks for this app's scores; the reply is handled in OnFriendsReceived.
            FB.API(FB.AppId + "/scores", Facebook.HttpMethod.GET, OnFriendsReceived);
            // Cancelling this popup calls OnFriendsCancelled, which returns to the Total tab on a
            // false result.
            FriendsLoadingWindow = PopUpWindow.Show(new PopUpWindow.Window(string.Empty, "Loading...", false, true, OnFriendsCancelled));
        }
    }

    static void OnFriendsCancelled(bool ok)
    {
        // Only a false result switches back to the global tab.
        if (!ok) SwitchTab(Tabs.Total);
    }

    static void OnFacebookLogin()
    {
        SwitchTab(Tabs.Friends);
    }

    static void OnFriendsReceived(FBResult result)
    {
        // The popup is hidden first, on success and failure alike.
        PopUpWindow.Hide(FriendsLoadingWindow);
        // A failed request or a reply without data falls back to the global tab, as a cancel does.
        var dict = Facebook.MiniJSON.Json.Deserialize(result.Text) as Dictionary<string, object>;
        Debug.Log("Users received:\n" + result.Text);
        if (dict == null || !dict.ContainsKey("data"))
        {
            OnFriendsCancelled(false);
            return;
        }

        var scores = (List<object>)dict["data"];
        // The old table is cleared before parsing; Rank is each entry's 1-based position in the
        // reply.
        FriendsLeaderBoard.Table.Clear();
        FriendsLeaderBoard.IsLoaded = true;

        int Rank = 0;
        foreach (var s in scores)
        {
            Rank++;
            var Score = (Dictionary<string, object>)s;
            var user = (Dictionary<string, object>)Score["user"];
            LeaderBoardEntry Entry = new LeaderBoardEntry();
            Entry.Name = (string)user["name"];
            // The score goes through ToString so any numeric type the JSON parser returns can be
            // parsed.
            Entry.Score = int.Parse(Score["score"].ToString());
            FriendsLeaderBoard.Table.Add(Entry);

            // MyName and MyRank change only when an entry's user id matches the logged-in user;
            // otherwise earlier values remain.
            if ((string)user["id"] == FB.UserId)
            {
                FriendsLeaderBoard.MyName = Entry.Name;
                FriendsLeaderBoard.MyRank = Rank.ToString();
            }
        }

        // Rebuild only if the player is still on the Friends tab when the reply arrives.
        if(CurrentTab == Tabs.Friends)
        {
            CurrentLeaderBoard = FriendsLeaderBoard;
            OnLeaderBoardLoaded();
        }
    }

    static void BackToMainMenu(string name)
    {
        BackToMenuAction.Invoke();
        InputManager.Remove(RalroRoSingleton<LeaderBoardMenu>.Instance.ScoresPanel);
    }
        
    /// <summary>
    /// Places the list at the dragged y, then pulls it halfway back toward a limit: the top at
    /// Rows·0.745, or the last row at Rows·0.2 from the bottom.
    /// </summary>
    static void ForceScrollPanel(float pos)
    {
        Transform ScrollTransform = RalroRoSingleton<LeaderBoardMenu>.Instance.ScoresPanel["Background"]["Scores"].transform;
        // Requires a non-empty pool that contains index ElemCount − 2, the last filled row.
        if (Countries.Count > 0 && Countries.Count > ElemCount - 2)
        {
            ScrollTransform.position = ScrollTransform.position.SetY(pos);
            // 0.645 / 0.055 ≈ 11.7, so with ElemCount ≤ 11 (10 rows or fewer) the list is always
            // held at the top.
            if (ScrollTransform.position.y < RalroRoSingleton<LeaderBoardMenu>.Instance.ScoresPanel.Panel.Rows * 0.745f || ElemCount < 0.645f / Step.y)
            {
                ScrollTransform.position = ScrollTransform.position.SetY(Mathf.Lerp(ScrollTransform.position.y, RalroRoSingleton<LeaderBoardMenu>.Instance.ScoresPanel.Panel.Rows * 0.745f, 0.5f));
            }
            else if (Countries[ElemCount - 2].transform.position.y > RalroRoSingleton<LeaderBoardMenu>.Instance.ScoresPanel.Panel.Rows * 0.2f)
            {
                ScrollTransform.position = ScrollTransform.position.SetY(Mathf.Lerp(ScrollTransform.position.y, (ScrollTransform.position.y - Countries[ElemCount - 2].transform.position.y + (RalroRoSingleton<LeaderBoardMenu>.Instance.ScoresPanel.Panel.Rows * 0.2f)), 0.5f));
            }
        }
    }

    /// <summary>
    /// Inertial counterpart of ForceScrollPanel: moves by deltaY, then applies the same two limits.
    /// </summary>
    static void ScrollPanel()
    {
        Transform ScrollTransform = RalroRoSingleton<LeaderBoardMenu>.Instance.ScoresPanel["Background"]["Scores"].transform;
        if (Countries.Count > 0 && Countries.Count > ElemCount - 2)
        {
            ScrollTransform.position += new Vector3(0, deltaY, 0);
            if (ScrollTransform.position.y < RalroRoSingleton<LeaderBoardMenu>.Instance.ScoresPanel.Panel.Rows * 0.745f || ElemCount < 0.645f / Step.y)
            {
                // At the top limit the downward speed is capped at Rows/4, e.g. −200 for 800 rows.
                deltaY = Mathf.Max(deltaY, -RalroRoSingleton<LeaderBoardMenu>.Instance.ScoresPanel.Panel.Rows / 4.0f);
                ScrollTransform.position = ScrollTransform.position.SetY(Mathf.Lerp(ScrollTransform.position.y, RalroRoSingleton<LeaderBoardMenu>.Instance.ScoresPanel.Panel.Rows * 0.745f, 0.5f));
            }
            else if (Countries[ElemCount - 2].transform.position.y > RalroRoSingleton<LeaderBoardMenu>.Instance.ScoresPanel.Panel.Rows * 0.2f)
            {
                ScrollTransform.position = ScrollTransform.position.SetY(Mathf.Lerp(ScrollTransform.position.y, (ScrollTransform.position.y - Countries[ElemCount - 2].transform.position.y + (RalroRoSingleton<LeaderBoardMenu>.Instance.ScoresPanel.Panel.Rows * 0.2f)), 0.5f));
                // At the bottom limit the upward speed gets the same Rows/4 cap.
                deltaY = Mathf.Min(deltaY, RalroRoSingleton<LeaderBoardMenu>.Instance.ScoresPanel.Panel.Rows / 4.0f);
            }
        }
    }

    public void Show()
    {
        // Activating the object makes Unity call OnEnable, which loads and builds the board.
        cachedGameObject.SetActive(true);
    }
}
