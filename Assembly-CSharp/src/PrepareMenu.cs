/*
 * Runs a pre-match selection screen with two five-flag carousels, one for the player's team and
 * one for the opposing team, and an eight-slot row for the ball. Start reads the saved choices
 * from UserData and the purchase count, then places every item. Each frame, Update turns taps and
 * horizontal swipes into Rotate* calls, eases every flag and ball toward its target x, rescales
 * each by its distance from x = 0, and refreshes the labels. The Rotate* methods only change
 * target x values and the current key, and team choices are written to UserData at once. The ball
 * choice is written only when Start_btn is pressed, just before the "main" scene loads.
 */
using UnityEngine;
using RalroRo.Extensions;

public class PrepareMenu : MonoBehaviour {
	private GameObject Menu_scene;
	public GameObject Loadlevel;
	private GameObject Music;
	public GUITexture MYSwipe;
	public GUITexture ENEMYSwipe;
	public GUITexture MYRotateRight;
	public GUITexture MYRotateLeft;
	public GUITexture ENEMYRotateRight;
	public GUITexture ENEMYRotateLeft;
	public GUIText MyTeam;
	public GUIText EnemyTeam;

	public GUIText next_myteam;
	public GUIText prev_myteam;
	public GUIText prev_enemyteam;
	public GUIText next_enemyteam;
	public GUITexture Back;
	public GUITexture Start_btn;
	public GUITexture BALLSwipe;
	public GUIText Ballname;
	public GUIText balldescription;
	public GUITexture BALLRotateRight;
	public GUITexture BALLRotateLeft;

	public AudioClip button_snd;
	public AudioClip snd_ball;
	public AudioClip swipe_left_snd;
	public AudioClip swipe_right_snd;
	public GUITexture ball1, ball2, ball3, ball4, ball5, ball6, ball7, ball8;

	/// <summary>
	/// Target x for each ball, which Update lerps the GUITexture toward; Start replaces these
	/// initial values.
	/// </summary>
	private float ball1_current = -0.7f;
	private float ball2_current = -0.1f;
	private float ball3_current = 0.2f;
	private float ball4_current = 0.5f;
	private float ball5_current = 0.8f;
	private float ball6_current = 1.1f;
	private float ball7_current = 1.4f;
	private float ball8_current = -0.4f;

	/// <summary>
	/// Base height term for balls: BallSizeChanger adds scaley - 0.1 to the height, which is zero
	/// while Start sets it to 0.1.
	/// </summary>
	private float scaley;
	/// <summary>
	/// Thresholds in screen pixels and seconds. Vertical drift beyond comfortZone cancels a swipe.
	/// A swipe must travel more than minSwipeDist horizontally within maxSwipeTime, and a release
	/// under minSwipeDist counts as a tap on a rotate button. speed scales the per-frame lerp
	/// factor.
	/// </summary>
	private float comfortZone = 70;
	private float maxSwipeTime = 1;
	private float minSwipeDist = 50;
	private float speed = 10;
	public GUITexture flag1, flag2, flag3, flag4, flag5, flag6, flag7, flag8, flag9, flag10;

	/// <summary>
	/// 1-based slot of the selected ball along the row (1 to 8); the ball data key is
	/// Balls.GetKey(currentBall - 1).
	/// </summary>
	public int currentBall = 0;

	/// <summary>
	/// Target x for each flag: flags 1-5 form the player's carousel and 6-10 the enemy's, and each
	/// group always holds the five slots -0.1, 0.2, 0.5, 0.8 and 1.1 in some rotation.
	/// </summary>
	private float flag1_current;
	private float flag2_current;
	private float flag3_current;
	private float flag4_current;
	private float flag5_current;

	private float flag6_current;
	private float flag7_current;
	private float flag8_current;
	private float flag9_current;
	private float flag10_current;

	private float lastSwipeTime;
	/// <summary>
	/// Press position in pixels; swipe areas are hit-tested with it, while rotate buttons are
	/// hit-tested at the release position.
	/// </summary>
	private Vector2 startPos;
	private float startTime;
	private float swipeStartTime;
	/// <summary>
	/// Cleared when the held pointer drifts vertically past comfortZone; a release with it cleared
	/// triggers nothing, not even a button tap.
	/// </summary>
	private bool couldBeSwipe;
	public string currentMyTeam;
	public string currentEnemyTeam;
    
	void Start () {
		scaley = 0.1f;
		Music = GameObject.FindGameObjectWithTag ("Music");
		currentMyTeam = UserData.Instance.MyTeam;
		currentEnemyTeam = UserData.Instance.EnemyTeam;
		// ActiveBall is a key into Balls.balls, and its id plus one gives the 1-based slot.
		currentBall = Balls.balls[UserData.Instance.ActiveBall].id + 1;

		// Slot order along the row is ball1, ball8, ball2 … ball7, spaced 0.3 apart, and the
		// offset places slot currentBall at x = 0.5. E.g. currentBall 3 (ball2) gives an offset of
		// (8 - 3) * 0.3 = 1.5, so ball2 targets -1.0 + 1.5 = 0.5 and ball1 targets -0.1.
		ball1_current = -1.6f + (8 - currentBall) * 0.3f;
		ball2_current = -1.0f + (8 - currentBall) * 0.3f;
		ball3_current = -0.7f +  (8 - currentBall) * 0.3f;
		ball4_current = -0.4f +  (8 - currentBall) * 0.3f;
		ball5_current = -0.1f +  (8 - currentBall) * 0.3f;
		ball6_current = 0.2f +  (8 - currentBall) * 0.3f;
		ball7_current = 0.5f +  (8 - currentBall) * 0.3f;
		ball8_current = -1.3f +  (8 - currentBall) * 0.3f;

		// Balls start at fixed x in the same slot order and then slide to their targets through
		// Update's lerp, so the row scrolls to the saved ball on open.
		ball1.transform.position = new Vector3(-0.7f, 0.28f, 1f);
		ball2.transform.position = new Vector3(-0.1f, 0.28f, 1f);
		ball3.transform.position = new Vector3(0.2f, 0.28f, 1f);
		ball4.transform.position = new Vector3(0.5f, 0.28f, 1f);
		ball5.transform.position = new Vector3(0.8f, 0.28f, 1f);
		ball6.transform.position = new Vector3(1.1f, 0.28f, 1f);
		ball7.transform.position = new Vector3(1.4f, 0.28f, 1f);
		ball8.transform.position = new Vector3(-0.4f, 0.28f, 1f);

		ball1.transform.localScale = ball1.transform.localScale.SetY(scaley);
		ball2.transform.localScale = ball2.transform.localScale.SetY(scaley);
		ball3.transform.localScale = ball3.transform.localScale.SetY(scaley);
		ball4.transform.localScale = ball4.transform.localScale.SetY(scaley);
		ball5.transform.localScale = ball5.transform.localScale.SetY(scaley);
		ball6.transform.localScale = ball6.transform.localScale.SetY(scaley);
		ball7.transform.localScale = ball7.transform.localScale.SetY(scaley);
		ball8.transform.localScale = ball8.transform.localScale.SetY(scaley);

		// Both carousels start in identity order, with flag1/flag6 at the left slot -0.1 and
		// flag5/flag10 at 1.1; the player row is at y 0.67 and the enemy row at y 0.5.
		flag1.transform.position = new Vector3(-0.1f, 0.67f, 1f);
		flag2.transform.position = new Vector3(0.2f, 0.67f, 1f);
		flag3.transform.position = new Vector3(0.5f, 0.67f, 1f);
		flag4.transform.position = new Vector3(0.8f, 0.67f, 1f);
		flag5.transform.position = new Vector3(1.1f, 0.67f, 1f);
		flag6.transform.position = new Vector3(-0.1f, 0.5f, 1f);
		flag7.transform.position = new Vector3(0.2f, 0.5f, 1f);
		flag8.transform.position = new Vector3(0.5f, 0.5f, 1f);
		flag9.transform.position = new Vector3(0.8f, 0.5f, 1f);
		flag10.transform.position = new Vector3(1.1f, 0.5f, 1f);

		// Targets equal the positions just set, so the flags start at rest.
		flag1_current = -0.1f;
		flag2_current = 0.2f;
		flag3_current = 0.5f;
		flag4_current = 0.8f;
		flag5_current = 1.1f; 
		flag6_current = -0.1f;
		flag7_current = 0.2f;
		flag8_current = 0.5f;
		flag9_current = 0.8f;
		flag10_current = 1.1f; 

		// Hides the first child of the ball in slot k when Balls >= k - 1, the same rule Update
		// uses to show Start_btn. ball8 is slot 2, so it needs 1, while ball1 needs 0.
		if (StorageManager.Data<Purchases>().Balls >= 0) {
			ball1.transform.GetChild(0).gameObject.SetActive(false);
		}
		if (StorageManager.Data<Purchases>().Balls >= 2) {
			ball2.transform.GetChild(0).gameObject.SetActive(false);
		}
		if (StorageManager.Data<Purchases>().Balls >= 3) {
			ball3.transform.GetChild(0).gameObject.SetActive(false);
		}
		if (StorageManager.Data<Purchases>().Balls >= 4) {
			ball4.transform.GetChild(0).gameObject.SetActive(false);
		}
		if (StorageManager.Data<Purchases>().Balls >= 5) {
			ball5.transform.GetChild(0).gameObject.SetActive(false);
		}
		if (StorageManager.Data<Purchases>().Balls >= 6) {
			ball6.transform.GetChild(0).gameObject.SetActive(false);
		}
		if (StorageManager.Data<Purchases>().Balls >= 7) {
			ball7.transform.GetChild(0).gameObject.SetActive(false);
		}
		if (StorageManager.Data<Purchases>().Balls >= 1) {
			ball8.transform.GetChild(0).gameObject.SetActive(false);
		}
	}
	
	void Update () {

		if (Input.GetMouseButtonDown (0) || Input.GetMouseButton (0) || Input.GetMouseButtonUp (0)) {
			// Start reacts only on the press frame and while visible; the match plays the ball with
			// id currentBall - 1.
			if (Start_btn.HitTest (Input.mousePosition) && Input.GetMouseButtonDown (0) && Start_btn.gameObject.activeSelf) {
				UserData.Instance.ActiveBall = Balls.GetKey(currentBall - 1);
				Instantiate (Loadlevel);
				Application.LoadLevel ("main");
			}
			if (Back.HitTest (Input.mousePosition) && Input.GetMouseButtonDown (0)) {
			}
			// Press, hold and release are exclusive branches; if press and release land in the
			// same frame, only the press branch runs and that tap is not evaluated.
			if (Input.GetMouseButtonDown (0)) {
                lastSwipeTime = 0;
                //are we at a valid starting point for a swipe?
                couldBeSwipe = true;
                
                startPos = Input.mousePosition;
                swipeStartTime = Time.time;
                
            } else if (!Input.GetMouseButtonDown (0) && !Input.GetMouseButtonUp (0) && Input.GetMouseButton (0)) {
                //moving but check if it's moving too much
                if (Mathf.Abs (Input.mousePosition.y - startPos.y) > comfortZone) {
                    couldBeSwipe = false;
                }
                
            } else if (Input.GetMouseButtonUp (0) && couldBeSwipe) {
                // Measures only horizontal travel: x is placed in the y component of both vectors,
                // so the magnitude is |dx|. E.g. start x 100 and release x 180 give 80.
                float swipeTime = Time.time - swipeStartTime;
                float swipeDist =
                        (new Vector3 (0, Input.mousePosition.x, 0) - new Vector3 (0, startPos.x, 0)).magnitude;
                float swipeDirection = 0;


			//do swiping for button's
				if(MYRotateLeft.HitTest(Input.mousePosition) && swipeDist < minSwipeDist){
					audio.PlayOneShot (swipe_right_snd, AudioListener.volume);
					RotateMyTeamRight();
		
				}	
				if(MYRotateRight.HitTest(Input.mousePosition) && swipeDist < minSwipeDist){
					audio.PlayOneShot (swipe_left_snd, AudioListener.volume);
					RotateMyTeamLeft();
				}	
				if(ENEMYRotateLeft.HitTest(Input.mousePosition) && swipeDist < minSwipeDist){
					audio.PlayOneShot (swipe_right_snd, AudioListener.volume);
					RotateEnemyTeamRight();
				}	
				if(ENEMYRotateRight.HitTest(Input.mousePosition) && swipeDist < minSwipeDist){
					audio.PlayOneShot (swipe_left_snd, AudioListener.volume);
					RotateEnemyTeamLeft();
				}	

				if(BALLRotateLeft.HitTest(Input.mousePosition) && swipeDist < minSwipeDist){
					audio.PlayOneShot (snd_ball, AudioListener.volume);
					RotateBallLeft();
				}	
				if(BALLRotateRight.HitTest(Input.mousePosition) && swipeDist < minSwipeDist){
					audio.PlayOneShot (snd_ball, AudioListener.volume);
					RotateBallRight();
				}	

			//conditioning for swipe
                if (swipeTime < maxSwipeTime && swipeDist > minSwipeDist) {
                    swipeDirection = Mathf.Sign (Input.mousePosition.x - startPos.x);
                }

				// Swipe areas are tested at startPos, so a swipe may end anywhere. A rightward
				// swipe (+1) calls the Right rotation for teams but RotateBallLeft for balls; both
				// move the items in the finger's direction.
				if(swipeDirection > 0 && ENEMYSwipe.HitTest(startPos)){
					audio.PlayOneShot (swipe_right_snd, AudioListener.volume);
					RotateEnemyTeamRight();
					lastSwipeTime = Time.time;
				}

				if(swipeDirection < 0 && ENEMYSwipe.HitTest(startPos)){
					audio.PlayOneShot (swipe_left_snd, AudioListener.volume);
					RotateEnemyTeamLeft();
					lastSwipeTime = Time.time;
				}

				if(swipeDirection > 0 && MYSwipe.HitTest(startPos)){	
					audio.PlayOneShot (swipe_right_snd, AudioListener.volume);
					RotateMyTeamRight();
                    lastSwipeTime = Time.time;
				}
					
				if(swipeDirection < 0 && MYSwipe.HitTest(startPos)){
					audio.PlayOneShot (swipe_left_snd, AudioListener.volume);
					RotateMyTeamLeft();
					lastSwipeTime = Time.time;
				}

				if(swipeDirection > 0 && BALLSwipe.HitTest(startPos)){
					audio.PlayOneShot (snd_ball, AudioListener.volume);
					RotateBallLeft();
					lastSwipeTime = Time.time;
				}
				if(swipeDirection < 0 && BALLSwipe.HitTest(startPos)){
					audio.PlayOneShot (snd_ball, AudioListener.volume);
					RotateBallRight();
					lastSwipeTime = Time.time;
				}
            }
		}
	


		// Lerp factor for this frame: at 60 fps it is 10 * 0.0167 ≈ 0.17, so each item closes
		// about a sixth of its remaining gap. Mathf.Lerp clamps t at 1, so at 10 fps or slower
		// items jump straight to their targets.
		spd = speed * Time.deltaTime;
		

		
		flag1.transform.position = flag1.transform.position.SetX(Mathf.Lerp(flag1.transform.position.x, flag1_current, spd));
		flag2.transform.position = flag2.transform.position.SetX(Mathf.Lerp(flag2.transform.position.x, flag2_current, spd));
		flag3.transform.position = flag3.transform.position.SetX(Mathf.Lerp(flag3.transform.position.x, flag3_current, spd));
		flag4.transform.position = flag4.transform.position.SetX(Mathf.Lerp(flag4.transform.position.x, flag4_current, spd));
		flag5.transform.position = flag5.transform.position.SetX(Mathf.Lerp(flag5.transform.position.x, flag5_current, spd));

		flag6.transform.position = flag6.transform.position.SetX(Mathf.Lerp(flag6.transform.position.x, flag6_current, spd));
		flag7.transform.position = flag7.transform.position.SetX(Mathf.Lerp(flag7.transform.position.x, flag7_current, spd));
		flag8.transform.position = flag8.transform.position.SetX(Mathf.Lerp(flag8.transform.position.x, flag8_current, spd));
		flag9.transform.position = flag9.transform.position.SetX(Mathf.Lerp(flag9.transform.position.x, flag9_current, spd));
		flag10.transform.position = flag10.transform.position.SetX(Mathf.Lerp(flag10.transform.position.x, flag10_current, spd));

		//ball movement
		ball1.transform.position = ball1.transform.position.SetX(Mathf.Lerp(ball1.transform.position.x, ball1_current, spd));
		ball2.transform.position = ball2.transform.position.SetX(Mathf.Lerp(ball2.transform.position.x, ball2_current, spd));
		ball3.transform.position = ball3.transform.position.SetX(Mathf.Lerp(ball3.transform.position.x, ball3_current, spd));
		ball4.transform.position = ball4.transform.position.SetX(Mathf.Lerp(ball4.transform.position.x, ball4_current, spd));
		ball5.transform.position = ball5.transform.position.SetX(Mathf.Lerp(ball5.transform.position.x, ball5_current, spd));
		ball6.transform.position = ball6.transform.position.SetX(Mathf.Lerp(ball6.transform.position.x, ball6_current, spd));
		ball7.transform.position = ball7.transform.position.SetX(Mathf.Lerp(ball7.transform.position.x, ball7_current, spd));
		ball8.transform.position = ball8.transform.position.SetX(Mathf.Lerp(ball8.transform.position.x, ball8_current, spd));

		// Scales are recomputed after the positions, so size follows this frame's x.
		SizeChanger (flag1);
		SizeChanger (flag2);
		SizeChanger (flag3);
		SizeChanger (flag4);
		SizeChanger (flag5);

		SizeChanger (flag6);
		SizeChanger (flag7);
		SizeChanger (flag8);
		SizeChanger (flag9);
		SizeChanger (flag10);

		BallSizeChanger (ball1);
		BallSizeChanger (ball2);
		BallSizeChanger (ball3);
		BallSizeChanger (ball4);
		BallSizeChanger (ball5);
		BallSizeChanger (ball6);
		BallSizeChanger (ball7);
		BallSizeChanger (ball8);

		// Labels are rebuilt every frame from the current keys, so the Rotate* methods only need
		// to change the keys.
		MyTeam.text = Teams.Get (currentMyTeam).Name;
		EnemyTeam.text = Teams.Get (currentEnemyTeam).Name;

		Ballname.text = Balls.balls [Balls.GetKey(currentBall-1)].Title;
		balldescription.text = Balls.balls [Balls.GetKey(currentBall-1)].select;

		// The neighbour labels show the teams one step back and one step forward, through PrevKey
		// and NextKey.
		prev_myteam.text = Teams.Get (Teams.PrevKey(currentMyTeam)).Name;
		next_myteam.text = Teams.Get (Teams.NextKey(currentMyTeam)).Name;
		prev_enemyteam.text = Teams.Get (Teams.PrevKey(currentEnemyTeam)).Name;
		next_enemyteam.text = Teams.Get (Teams.NextKey(currentEnemyTeam)).Name;

		// Start_btn is visible only for unlocked slots; e.g. with Purchases.Balls = 2, slots 1 to
		// 3 show it and slot 4 hides it.
		if (currentBall - 1 > StorageManager.Data<Purchases>().Balls) {
			Start_btn.gameObject.SetActive(false);
		} else {
			Start_btn.gameObject.SetActive(true);
		}


	}

/// <summary>
/// Per-frame lerp factor, recomputed in each Update before the easing.
/// </summary>
float spd;

		

	/// <summary>
	/// Width falls linearly with the distance of localPosition.x from 0, and height is half the
	/// width; e.g. x = -0.1 gives 0.2 - 0.02 = 0.18 wide and 0.09 high.
	/// </summary>
	private void SizeChanger (GUITexture flag) 
	{	
		flag.transform.localScale = flag.transform.localScale.SetX(0.2F - Mathf.Abs (flag.transform.localPosition.x)/5);
		flag.transform.localScale = flag.transform.localScale.SetY (flag.transform.localScale.x/2);
	}

	/// <summary>
	/// Same falloff from a 0.25 base, with height = width / 1.5 plus scaley - 0.1; e.g. x 0.5 gives
	/// 0.15 wide and 0.1 high when scaley is 0.1.
	/// </summary>
	private void BallSizeChanger (GUITexture ball) 	{	
		ball.transform.localScale = ball.transform.localScale.SetX(0.25F - Mathf.Abs(ball.transform.localPosition.x)/5);
		ball.transform.localScale = ball.transform.localScale.SetY (ball.transform.localScale.x/1.5f + (scaley - .1f));
	
	}

	/// <summary>
	/// Selects the next slot by shifting every target 0.3 left, which keeps slot currentBall at x
	/// 0.5; at slot 8 it returns without changing anything.
	/// </summary>
	private  void RotateBallRight () {
		if (currentBall == 8) {
			return;
		}
		ball1_current -= 0.3f;
		ball2_current -= 0.3f;
		ball3_current -= 0.3f;
		ball4_current -= 0.3f;
		ball5_current -= 0.3f;
		ball6_current -= 0.3f;
		ball7_current -= 0.3f;
		ball8_current -= 0.3f;
		currentBall++;
		
	}

	/// <summary>
	/// Mirror of RotateBallRight: shifts every target 0.3 right and selects the previous slot,
	/// stopping at slot 1.
	/// </summary>
	private void RotateBallLeft () {
		if (currentBall == 1) {
			return;
		}
		ball1_current += 0.3f;
		ball2_current += 0.3f;
		ball3_current += 0.3f;
		ball4_current += 0.3f;
		ball5_current += 0.3f;
		ball6_current += 0.3f;
		ball7_current += 0.3f;
		ball8_current += 0.3f;
		currentBall--;
			
	}
	
	/// <summary>
	/// Each flag takes the target of the flag before it in the cycle 1→5, so every flag moves one
	/// slot left and the one at -0.1 wraps to 1.1. From the start order, flag1 gets 1.1 and flag2
	/// gets -0.1. It then selects Teams.NextKey and saves it to UserData.
	/// </summary>
	private  void RotateMyTeamLeft() {

		float temp = flag1_current;
		flag1_current = flag5_current;
		flag5_current = flag4_current;
		flag4_current = flag3_current;
		flag3_current = flag2_current;
		flag2_current = temp;

		currentMyTeam = Teams.NextKey (currentMyTeam);

		// The flag that wrapped to 1.1 is placed there at once rather than lerping across the row.
		// The exact float compare works because targets are only copied between fields, never
		// recomputed.
		if (flag1_current == 1.1f) {
			flag1.transform.position = new Vector3(1.1f, flag1.transform.position.y, 1f);	
		}
		if (flag2_current == 1.1f) {
			flag2.transform.position = new Vector3(1.1f, flag1.transform.position.y, 1f);	
		}
		if (flag3_current == 1.1f) {
			flag3.transform.position = new Vector3(1.1f, flag1.transform.position.y, 1f);	
		}
		if (flag4_current == 1.1f) {
			flag4.transform.position = new Vector3(1.1f, flag1.transform.position.y, 1f);	
		}
		if (flag5_current == 1.1f) {
			flag5.transform.position = new Vector3(1.1f, flag1.transform.position.y, 1f);	
		}
		UserData.Instance.MyTeam = currentMyTeam;
	}

	/// <summary>
	/// Reverse rotation: each flag takes the next flag's target, so all move one slot right. The
	/// flag that wraps from 1.1 to -0.1 is snapped there, and Teams.PrevKey becomes the player's
	/// team.
	/// </summary>
	private  void RotateMyTeamRight() {

		float temp = flag5_current;
		flag5_current = flag1_current;
		flag1_current = flag2_current;
		flag2_current = flag3_current;
		flag3_current = flag4_current;
		flag4_current = temp;
		currentMyTeam = Teams.PrevKey (currentMyTeam);
		Debug.Log (flag1_current);
		if (flag1_current == -0.1f) {
			flag1.transform.position = new Vector3(-0.1f, flag1.transform.position.y, 1f);	
		}
		if (flag2_current == -0.1f) {
			flag2.transform.position = new Vector3(-0.1f, flag1.transform.position.y, 1f);	
		}
		if (flag3_current == -0.1f) {
			flag3.transform.position = new Vector3(-0.1f, flag1.transform.position.y, 1f);	
		}
		if (flag4_current == -0.1f) {
			flag4.transform.position = new Vector3(-0.1f, flag1.transform.position.y, 1f);	
		}
		if (flag5_current == -0.1f) {
			flag5.transform.position = new Vector3(-0.1f, flag1.transform.position.y, 1f);	
		}
		UserData.Instance.MyTeam = currentMyTeam;
	}

	/// <summary>
	/// Same rotation as RotateMyTeamLeft over flags 6-10: the wrapped flag is snapped to (1.1, 0.5)
	/// and NextKey is saved as EnemyTeam.
	/// </summary>
	private void RotateEnemyTeamLeft() {
		
		float temp = flag6_current;
		flag6_current = flag10_current;
		flag10_current = flag9_current;
		flag9_current = flag8_current;
		flag8_current = flag7_current;
		flag7_current = temp;
		currentEnemyTeam = Teams.NextKey (currentEnemyTeam);
	
		if (flag6_current == 1.1f) {
			flag6.transform.position = new Vector3(1.1f, 0.5f, 1f);	
		}
		if (flag7_current == 1.1f) {
			flag7.transform.position = new Vector3(1.1f, 0.5f, 1f);	
		}
		if (flag8_current == 1.1f) {
			flag8.transform.position = new Vector3(1.1f, 0.5f, 1f);	
		}
		if (flag9_current == 1.1f) {
			flag9.transform.position = new Vector3(1.1f, 0.5f, 1f);	
		}
		if (flag10_current == 1.1f) {
			flag10.transform.position = new Vector3(1.1f, 0.5f, 1f);	
		}

		UserData.Instance.EnemyTeam = currentEnemyTeam;
	}

		/// <summary>
		/// Same as RotateMyTeamRight for flags 6-10: the wrapped flag is snapped to (-0.1, 0.5) and
		/// PrevKey is saved as EnemyTeam.
		/// </summary>
		private void RotateEnemyTeamRight() {
			float temp = flag10_current;
			flag10_current = flag6_current;
			flag6_current = flag7_current;
			flag7_current = flag8_current;
			flag8_current = flag9_current;
			flag9_current = temp;

		currentEnemyTeam = Teams.PrevKey (currentEnemyTeam);

		if (flag6_current == -0.1f) {
			flag6.transform.position = new Vector3(-0.1f, 0.5f, 1f);	
		}
		if (flag7_current == -0.1f) {
			flag7.transform.position = new Vector3(-0.1f, 0.5f, 1f);	
		}
		if (flag8_current == -0.1f) {
			flag8.transform.position = new Vector3(-0.1f, 0.5f, 1f);	
		}
		if (flag9_current == -0.1f) {
			flag9.transform.position = new Vector3(-0.1f, 0.5f, 1f);	
		}
		if (flag10_current == -0.1f) {
			flag10.transform.position = new Vector3(-0.1f, 0.5f, 1f);	
		}

		UserData.Instance.EnemyTeam = currentEnemyTeam;
	}
}
