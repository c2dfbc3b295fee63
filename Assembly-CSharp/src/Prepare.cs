/*
 * Runs the pre-match screen with three horizontal carousels: home flags, away flags and balls.
 * Touch events from InputManager record drag speeds, and each Update decays those speeds, moves
 * the sprites and scales each sprite by its distance from the panel centre. When a drag is slow
 * and the button is up, Update eases the nearest item to the centre. The flag carousels wrap by
 * swapping in the next or previous team at an edge, while the ball strip is bounded. The centred
 * items decide the teams and ball on Play, and a locked centred ball turns Play into Buy.
 */
using System.Collections.Generic;
using RalroRo.Extensions;
using UnityEngine;

public class Prepare : MonoBehaviour
{
    public CyriTiaGUIPanel Panel;

    public List<CyriTiaGUISprite> HomeFlags = new List<CyriTiaGUISprite>();
    public List<CyriTiaGUISprite> AwayFlags = new List<CyriTiaGUISprite>();

    public List<CyriTiaGUISprite> SelectableBalls = new List<CyriTiaGUISprite>();

    /// <summary>
    /// Edge positions in panel columns, multiplied out in Initialize; entry 0 (-0.4) and entry 6
    /// (1.4) are the wrap limits used by ScrollFlag.
    /// </summary>
    private float[] FlagPositions = { -0.4f, -0.1f, 0.2f, 0.5f, 0.8f, 1.1f, 1.4f };

    private float[] FlagWordlPositions = new float[7];

    private float homeDeltaX;
    private float awayDeltaX;
    private float ballsDeltaX;
    private float lastMousePosX;

    /// <summary>
    /// Set to 1.5 columns, five slots of 0.3, so moving a wrapped flag by it keeps the five evenly
    /// spaced.
    /// </summary>
    private float FlagDiff;
    /// <summary>
    /// True once a drag on the ball strip exceeds 1% of the panel width, which makes the following
    /// mouse-up a scroll rather than a tap.
    /// </summary>
    private bool ballsScrolled;

    private int selectedBall;

    private int currentHomeFlag;
    private int currentAwayFlag;

    private float MaxScale;
    private float CenterX;

    /// <summary>
    /// Static and rewritten every Update from whether the centred ball is owned; OnPanelTouch uses
    /// it to route the play button to buying or playing.
    /// </summary>
    public static bool currentBallLocked = false;

    public void OnEnable()
    {
        Initialize();
    }

    public void OnDestroy()
    {
        UserData.Instance.OnCoinChanged -= OnCoinChanged;
    }

    /// <summary>
    /// Ball scale read in Initialize and restored on disable, undoing the distance-based scaling
    /// done while scrolling.
    /// </summary>
    private Vector3 cachedBallScale;

    private void OnDisable()
    {
        for (int i = 0; i < SelectableBalls.Count; i++)
        {
            SelectableBalls[i].cachedTransform.localScale = cachedBallScale;
        }
    }

    public void Initialize()
    {
        for (int i = 0; i < FlagPositions.Length; i++)
        {
            // Example: with 10 columns, -0.4 becomes -4 and 1.4 becomes 14.
            FlagWordlPositions[i] = FlagPositions[i] * Panel.Columns;
        }

        FlagDiff = 1.5f * Panel.Columns;

        MaxScale = HomeFlags[0].cachedTransform.localScale.x;
        // Centre of the panel in columns; all distance, scaling and snapping math measures against
        // it.
        CenterX = Panel.Columns / 2f;

        currentHomeFlag = Teams.Get(UserData.Instance.MyTeam).id;

        // Starting two teams before the current one puts the player's team on the third of the
        // five flags.
        int tmpId = currentHomeFlag;
        tmpId = Teams.PreviousIndex(tmpId);
        tmpId = Teams.PreviousIndex(tmpId);

        for (int i = 0; i < 5; i++)
        {
            HomeFlags[i].SetTexture(Teams.At(tmpId).Flag);
            HomeFlags[i].name = Teams.KeyAt(tmpId);
            tmpId = Teams.NextIndex(tmpId);
        }

        // Random.Range with int bounds excludes the maximum, so any team index can be drawn.
        currentAwayFlag = UnityEngine.Random.Range(0, Teams.Instance.TeamsList.Count);
        tmpId = Teams.PreviousIndex(currentAwayFlag);
        tmpId = Teams.PreviousIndex(tmpId);

        for (int i = 0; i < 5; i++)
        {
            AwayFlags[i].SetTexture(Teams.At(tmpId).Flag);
            AwayFlags[i].name = Teams.KeyAt(tmpId);
            tmpId = Teams.NextIndex(tmpId);
        }

        cachedBallScale = SelectableBalls[0].transform.localScale;

        for (int i = 0; i < SelectableBalls.Count; i++)
        {
            SelectableBalls[i].SetTexture(Balls.At(i)._icon);
        }

        SetLocks();
        // Removing before adding avoids a double subscription when the screen is enabled again.
        UserData.Instance.OnCoinChanged -= OnCoinChanged;
        UserData.Instance.OnCoinChanged += OnCoinChanged;
        // Called once directly so the coin text is right before the first change event.
        OnCoinChanged();

        InputManager.AddToTop(Panel, OnPanelTouch);
    }

    private void OnCoinChanged()
    {
        Panel["Coins"]["CoinsText"].SetText(UserData.Instance.Coins.ToString());
    }

    private void SetLocks()
    {
        for (int i = 0; i < SelectableBalls.Count; i++)
        {
            // A ball shows its lock and price only when its index is missing from AvailableBalls.
            SelectableBalls[i]["Lock"].SetVisible(!UserData.Instance.AvailableBalls.Contains(i), false);
            SelectableBalls[i]["Price"].SetVisible(!UserData.Instance.AvailableBalls.Contains(i), false);
            SelectableBalls[i]["Price"].SetText(Balls.At(i).Price.ToFormattedString());
        }
    }

    private void OnPanelTouch(CyriTiaGUIPanel panel, Vector2 mousePos, EventType mouseEvent)
    {
        // Areas are tested in this order and the first hit takes the event; all three carousels
        // share lastMousePosX.
        if (panel["HomeFlags"].HitTest(mousePos))
        {
            switch (mouseEvent)
            {
                case EventType.mouseDown:
                    lastMousePosX = Input.mousePosition.x;
                    break;
                case EventType.mouseDrag:
                    // The movement per drag event becomes the scroll speed that Update applies and
                    // decays.
                    homeDeltaX = Input.mousePosition.x - lastMousePosX;
                    lastMousePosX = Input.mousePosition.x;
                    break;
            }
        }
        else if (panel["AwayFlags"].HitTest(mousePos))
        {
            switch (mouseEvent)
            {
                case EventType.mouseDown:
                    lastMousePosX = Input.mousePosition.x;
                    break;
                case EventType.mouseDrag:
                    awayDeltaX = Input.mousePosition.x - lastMousePosX;
                    lastMousePosX = Input.mousePosition.x;
                    break;
            }
        }
        else if (panel["Coins"].HitTest(mousePos, mouseEvent, OnBuyMore)) return;
        else if (panel["Balls"].HitTest(mousePos))
        {
            switch (mouseEvent)
            {
                case EventType.mouseDown:
                    lastMousePosX = Input.mousePosition.x;
                    ballsScrolled = false;
                    break;
                case EventType.mouseDrag:
                    ballsDeltaX = Input.mousePosition.x - lastMousePosX;
                    lastMousePosX = Input.mousePosition.x;
                    if (Mathf.Abs(ballsDeltaX) > Panel.Columns * 0.01f)
                    {
                        ballsScrolled = true;
                    }
                    break;
                case EventType.mouseUp:

                    // Only a tap on a locked ball starts a purchase; selectedBall remembers it for
                    // OnPurchaseCallback.
                    if (!ballsScrolled)
                    {
                        for (int i = 0; i < SelectableBalls.Count; i++)
                        {
                            if (SelectableBalls[i]["Lock"].Visible && SelectableBalls[i].HitTest(mousePos))
                            {
                                selectedBall = i;
                                PurchaseManager.Buy(Balls.At(this.selectedBall).Price, OnPurchaseCallback);
                            }
                        }
                    }

                    break;
            }
        }
        else if (currentBallLocked && panel["PlayButton"].HitTest(mousePos, mouseEvent, OnBuyButton)) return;
        else if (!currentBallLocked && panel["PlayButton"].HitTest(mousePos, mouseEvent, OnPlayButton)) return;
        else if (panel["Menu"].HitTest(mousePos, mouseEvent, OnMenuButton)) return;
    }

    /// <summary>
    /// Fades this panel out and the menu in, disables this component and drops the panel from
    /// input; OnDisable then restores the ball scales.
    /// </summary>
    private void OnMenuButton(string id)
    {
        CoroutineHandler.Instance.StartCoroutine(Menu.Instance.FadeOut(Panel, 1f));
        CoroutineHandler.Instance.StartCoroutine(Menu.Instance.FadeIn(Menu.Instance.MenuPanel, 1f));
        this.enabled = false;
        InputManager.Remove(Panel);
    }

    private void OnBuyButton(string id)
    {
        selectedBall = GetCenterFlag(SelectableBalls);

        PurchaseManager.Buy(Balls.At(selectedBall).Price, OnPurchaseCallback);
    }

    private void OnBuyMore(string id)
    {
        PurchaseManager.BuyCoin();

        AudioManager.Assets_sfx_selected_gomb_mp3.Play();
    }

    private void OnPlayButton(string id)
    {
        // Each choice is the sprite nearest the centre, read by its name, which Initialize and
        // ScrollFlag set to a team key.
        UserData.Instance.MyTeam = HomeFlags[GetCenterFlag(HomeFlags)].name;
        UserData.Instance.EnemyTeam = AwayFlags[GetCenterFlag(AwayFlags)].name;

        UserData.Instance.ActiveBall = Balls.KeyAt(GetCenterFlag(SelectableBalls));

        AudioManager.Assets_sfx_selected_gomb_mp3.Play();

        Analytics.LogButtonPressed("Prepare", "Play",null);
        Analytics.LogEvent("Team Select", "Play", UserData.Instance.MyTeam + " vs. " + UserData.Instance.EnemyTeam, null);

        GameManager.LoadLevel("main", 0, "Loading", null);
    }

    private void OnPurchaseCallback(bool l)
    {
        // Only a successful purchase adds the ball and refreshes the locks.
        if (l)
        {
            UserData.AddBall(selectedBall);

            SetLocks();
        }
    }

    public void Update()
    {
        MobileInputManager.OnBackPressed(() => OnMenuButton("menu"));

        // Decaying by 5% per frame, a speed of 10 drops to about 6 after 10 frames, so the
        // carousel coasts after release.
        homeDeltaX *= 0.95f;
        awayDeltaX *= 0.95f;
        ballsDeltaX *= 0.95f;

        ScrollHomeFlags(new Vector2(homeDeltaX, 0));
        Panel["HomeTitle"].SetText(LanguageManager.Get(HomeFlags[GetCenterFlag(HomeFlags)].name));

        ScrollAwayFlags(new Vector2(awayDeltaX, 0));
        Panel["AwayTitle"].SetText(LanguageManager.Get(AwayFlags[GetCenterFlag(AwayFlags)].name));

        Panel.Transform(true);
        ScrollBalls();

        // Ownership is checked every frame, so the button label and currentBallLocked follow
        // whichever ball is centred.
        if (UserData.Instance.AvailableBalls.Contains(GetCenterFlag(SelectableBalls)))
        {
            currentBallLocked = false;
            Panel["PlayButton"].SetText(LanguageManager.Get("play"));
        }
        else
        {
            Panel["PlayButton"].SetText(LanguageManager.Get("buy"));
            currentBallLocked = true;
        }
    }

    public void ScrollHomeFlags(Vector2 translateDirection)
    {
        // A speed above 2 or a held button moves the flags freely; otherwise the nearest flag is
        // pulled toward the centre.
        if (Mathf.Abs(translateDirection.x) > 2 || Input.GetMouseButton(0))
        {
            ScrollFlag(HomeFlags, translateDirection, ref currentHomeFlag);
        }
        else
        {
            int centerFlag = GetCenterFlag(HomeFlags);
            // Moves 5 times the gap per second: a flag 2 units left of centre at 60 fps moves
            // about 0.17 units this frame, slowing as it closes in.
            ScrollFlag(HomeFlags, new Vector2((CenterX - HomeFlags[centerFlag].cachedTransform.position.x) * Time.deltaTime * 5, 0), ref currentHomeFlag);
        }
    }

    public void ScrollAwayFlags(Vector2 translateDirection)
    {
        if (Mathf.Abs(translateDirection.x) > 2 || Input.GetMouseButton(0))
        {
            ScrollFlag(AwayFlags, translateDirection, ref currentAwayFlag);
        }
        else
        {
            int centerFlag = GetCenterFlag(AwayFlags);
            ScrollFlag(AwayFlags, new Vector2((CenterX - AwayFlags[centerFlag].cachedTransform.position.x) * Time.deltaTime * 5, 0), ref currentAwayFlag);
        }
    }

    public void ScrollBalls()
    {
        // Works like the flags, but the snap is written into ballsDeltaX, and ScrollB does the
        // move in both cases.
        if (Mathf.Abs(ballsDeltaX) > 2 || Input.GetMouseButton(0))
        {
        }
        else
        {
            int centerFlag = GetCenterFlag(SelectableBalls);
            ballsDeltaX = (CenterX - SelectableBalls[centerFlag].cachedTransform.position.x) * Time.deltaTime * 5;
        }
        ScrollB();
    }

    public void ScrollFlag(List<CyriTiaGUISprite> flags, Vector2 translateDirection, ref int current)
    {
        for (int i = 0; i < flags.Count; i++)
        {
            Transform tr = flags[i].cachedTransform;
            Vector3 pos = tr.position;
            // Crossing the left limit moves the flag to the right end and advances current;
            // crossing the right limit does the reverse, keeping five flags around the centred
            // team.
            if (pos.x < FlagWordlPositions[0])
            {
                tr.position = pos.AddX(FlagDiff);
                current = Teams.NextIndex(current);
                // The name becomes the key two steps past the new current, the far slot of the
                // five.
                flags[i].SetTexture(Teams.Next(Teams.NextIndex(current)).Flag);
                flags[i].name = Teams.KeyAt(Teams.NextIndex(Teams.NextIndex(current)));
            }
            else if (pos.x > FlagWordlPositions[6])
            {
                tr.position = pos.AddX(-FlagDiff);
                current = Teams.PreviousIndex(current);
                flags[i].SetTexture(Teams.Previous(Teams.PreviousIndex(current)).Flag);
                flags[i].name = Teams.KeyAt(Teams.PreviousIndex(Teams.PreviousIndex(current)));
            }

            tr.Translate(translateDirection);

            // Uses the position from before the Translate. Scale is 1 at the centre and falls to 0
            // a full panel width away; with 10 columns, a flag at x 8 against centre 5 gives 0.3
            // and scale 0.7.
            float tmpDiff = Mathf.Abs(CenterX - pos.x) / Panel.Columns;
            float scaleValue = Mathf.Lerp(1, 0, tmpDiff);
            flags[i].SetScale(scaleValue);
        }
    }

    public void ScrollB()
    {
        for (int i = 0; i < SelectableBalls.Count; i++)
        {
            Transform tr = SelectableBalls[i].cachedTransform;
            Vector3 pos = tr.position;

            float tmpDiff = Mathf.Abs(CenterX - pos.x) / Panel.Columns;
            float scaleValue = Mathf.Lerp(1, 0, tmpDiff);

            tr.Translate(new Vector2(ballsDeltaX, 0));
            SelectableBalls[i].SetScale(scaleValue);
        }

        // The strip doesn't wrap: if the first ball passes right of centre or the last ball passes
        // left of it, the speed is replaced by a pull toward the nearest ball.
        if (SelectableBalls[0].cachedTransform.position.x > CenterX)
        {
            int centerFlag = GetCenterFlag(SelectableBalls);
            ballsDeltaX = (CenterX - SelectableBalls[centerFlag].cachedTransform.position.x) * Time.deltaTime * 5;
        }
        else if (SelectableBalls.Last().cachedTransform.position.x < CenterX)
        {
            int centerFlag = GetCenterFlag(SelectableBalls);
            ballsDeltaX = (CenterX - SelectableBalls[centerFlag].cachedTransform.position.x) * Time.deltaTime * 5;
        }
    }

    /// <summary>
    /// Linear search for the item whose x is closest to CenterX; ties keep the lower index, and an
    /// empty list returns 0.
    /// </summary>
    private int GetCenterFlag(List<CyriTiaGUISprite> flags)
    {
        int activeIndex = 0;

        for (int i = 0; i < flags.Count; i++)
        {
            if (Mathf.Abs(flags[i].cachedTransform.position.x - CenterX) < Mathf.Abs(flags[activeIndex].cachedTransform.position.x - CenterX))
                activeIndex = i;
        }

        return activeIndex;
    }

    /// <summary>
    /// Steps through 0..4 with wraparound: 4 goes to 0.
    /// </summary>
    public static int NextIndex(int index)
    {
        if (index < 4)
            return index + 1;

        return 0;
    }

    /// <summary>
    /// Reverse of NextIndex: 0 goes to 4.
    /// </summary>
    public static int PreviousIndex(int index)
    {
        if (index > 0)
            return index - 1;

        return 4;
    }
}
