/*
 * Drives the player's ball across three lanes along the z axis and reacts to what it touches.
 * Awake publishes the component as `instance`. Start sets the lane positions and the active ball's
 * textures. Each Update eases the ball toward `lines[currentpos]` through MoveTheBall. Lane state
 * is static, so the static steering methods (MoveLeft, MoveRight, BounceBack, JumpTheBall,
 * ActivateKers) and the collision handlers all change the same lane. Trigger and collision
 * handlers update Level scores, points, cards and lives, and start coroutines for blinking
 * invulnerability, delayed close and double bonuses, and the nail slowdown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RalroRo.Extensions;
using UnityEngine;

public class BallMovement : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; static members that dereference it need a BallMovement to have woken first.
	/// </summary>
	public static BallMovement instance;
	public bool couldBeSwipe;
	public float ballrotation;
	public bool ballSlowed;
	public float comfortZone = 70F;
	public bool ballComingBack;
	public bool kersing;
	public float kersDuration = 1.0F;

	public GameObject Stadion_animation;
	public Transform thisObj;
	public Collider terrainCollider;

	public float currentdur, lineswitchspeed, thirdpos, secondpos, firstpos;

	public Vector3 shootPoint;
	public float shootTime;

	public float scale;

	public float maxSwipeTime = 0.5F;

	public float minSwipeDist = 14;

	public int swipeTimeThreshold = 1;

	public int swipeTreshold = 50;

	public GUIText popturorial_description, popturorial_title;

	public GameObject poptutorial;

	public Transform _shadow;

	public bool moving_left;
	public GameObject BonusScoreGUI;

	public bool jumping;
	private bool canShoot;

	public bool canCastCloseScore, canCastDoubleScore;
	public bool gestureHandled;
	public int i;
	public Vector2 startPos;

	private Vector3 buttonDownPos, buttonPos;
	private float buttonDownTime, buttonTime;

	public static float rotSpeed, rotSpeedDur;

	/// <summary>
	/// Index into `lines`; shared by every static and instance mover.
	/// </summary>
	private static int currentpos;
	/// <summary>
	/// Lane held before the most recent lane change, restored by BounceBack.
	/// </summary>
	private static int lastpos;
	private static int lastpostemp;

	public static float swipespeed;
	public static int bonusScore, doubleScore;

	/// <summary>
	/// Start replaces this with three lanes; every bounds check reads `lines.Length`, so the checks
	/// follow the current size.
	/// </summary>
	private static float[] lines = new float[9];

	/// <summary>
	/// True while BallBlinking runs; blocks penalties and bonus triggers.
	/// </summary>
	public static bool invulnerable = false;

	public GameObject naileffect;
	public static bool controlOld;
	private float prevdiffpos, prevpos;

	public static float shootForce;

	/// <summary>
	/// Counts running speeder and nail effects; both coroutines share it so a newer effect can end
	/// an older one.
	/// </summary>
	private static int effectCount;

	private bool waitforaddpoint;
	public float startTime, swipeStartTime, lastSwipeTime;

	private void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	private IEnumerator Start()
	{
		// The array is rebuilt before `currentpos = 1`, so index 1 is the middle lane at z = 0.
		lines = new float[3];
		// Diffuse and normal textures come from the Resources folder "labdak/", named by the
		// active ball's lowercased `_texture` and `_normal`.
		thisObj.transform.renderer.material.mainTexture =
			(Texture2D) Resources.Load("labdak/" + Balls.balls[UserData.Instance.ActiveBall]._texture.ToLower(),
				typeof (Texture2D));
		thisObj.transform.renderer.material.SetTexture("_BumpMap",
			(Texture) Resources.Load("labdak/" + Balls.balls[UserData.Instance.ActiveBall]._normal.ToLower()));
		currentpos = 1;
		lines[0] = -1.40F;
		lines[1] = 0F;
		lines[2] = 1.40F;
		invulnerable = false;
		switch (UnityEngine.Random.Range(0, 1))
		{
			case 0:
				break;
			case 1:
				break;
		}
		startTime = Time.time;

		controlOld = false;

		return null;
	}

	/// <summary>
	/// Meant to be called every frame while held: drains Level.Kers by 30 per second (0.5 per call
	/// at 60 fps), and only switches kersing on while more than 2 remain. DeactivateKers clears
	/// KersSpeed and the flag.
	/// </summary>
	public static void ActivateKers()
	{
		if (Level.Kers > 2)
		{
			instance.kersing = true;
			Level.KersSpeed = 1;
		}
		if (Level.Kers > 0)
		{
			Level.Kers -= Time.deltaTime*30;
		}
	}

	private void DeactivateKers()
	{
		if (kersing)
		{
			Level.KersSpeed = 0;
			kersing = false;
		}
	}

	private void Update()
	{
		MoveTheBall(lines[currentpos]);
		// lastpos changes only when the lane differs from last frame's lane. For example, moving
		// from lane 1 to 2 gives lastpos = 1 on the next Update.
		if (lastpostemp != currentpos)
		{
			lastpos = lastpostemp;
		}
		lastpostemp = currentpos;
	}

	/// <summary>
	/// Unity runs this as a coroutine, so the Goal case can wait 2 s before returning the stadium
	/// to idle.
	/// </summary>
	private IEnumerator OnTriggerEnter(Collider collision)
	{
		switch (collision.gameObject.tag)
		{
			case "RedGoal":
				if (!invulnerable)
				{
					Level.EnemyScore++;
					GUIHUD.FlyMessage("X\n" + Level.PlayerScore + ":" + Level.EnemyScore, Color.red, MessageAnimType.Pop);
					AudioManager.Assets_sfx_selected_InGame_YellowCard_mp3.Play();
					Destroy(collision.gameObject);
					// The 1.5 s blink makes the ball invulnerable, so further red goals are
					// ignored until it ends.
					StartCoroutine(BallBlinking(1.5f));
				}
				break;
			case "Goal":
				Level.PlayerScore++;
				Stadion_animation.animation["gool"].wrapMode = WrapMode.Once;
				AudioManager.Assets_sfx_selected_InGame_Goal_mp3.Play();
				GUIHUD.FlyMessage("GOAL!\n" + Level.PlayerScore + ":" + Level.EnemyScore, Color.white, MessageAnimType.Pop);
				// The goal object is destroyed only when the player's score is exactly 20;
				// otherwise it stays.
				if (Level.PlayerScore == 20)
				{
					Destroy(collision.gameObject);
				}
				Stadion_animation.animation.Play("gool");
				yield return new WaitForSeconds(2);
				Stadion_animation.animation.Play("idle");
				break;
			case "GreenCard":
				// A held yellow card is cancelled instead of awarding the 20 points.
				if (Level.YellowFlag)
				{
					Level.YellowFlag = false;
					GUIHUD.PopUpCard(CardType.Green);
				}
				else
				{
					Level.Points += 20;
					GUIHUD.FlyMessage("+20", Color.green, MessageAnimType.FlyAway);
				}
				break;
			case "Cup":
				Level.Points += 10;
				UserData.AddCoins(10);
				AudioManager.Assets_sfx_selected_Pickups_cup_mp3.Play();
				GUIHUD.FlyMessage("+10", Color.white, MessageAnimType.FlyAway);
				Destroy(collision.gameObject);
				break;
			case "Coin":
				Level.Points += 3;
				UserData.AddCoins(3);
				GUIHUD.FlyMessage("+3", Color.white, MessageAnimType.FlyAway);
				Destroy(collision.gameObject);
				AudioManager.Assets_sfx_selected_coin_mp3.Play();
				break;
			case "CloseCore":
				if (!invulnerable)
				{
					canCastCloseScore = true;
				}
				break;
			// Each hit arms the double bonus, adds one to doubleScore and starts a 0.2 s check in
			// WaitforAddPoint.
			case "DuplaScore":
				if (!invulnerable)
				{
					canCastDoubleScore = true;
					StartCoroutine(WaitforAddPoint());
					doubleScore += 1;
				}
				break;
		}
	}

	public static void BounceBack()
	{
		currentpos = lastpos;
	}

	private void OnTriggerStay(Collider coll)
	{
		if (coll.tag == "SpeedDecreaser")
		{
			Level.DecreaseSpeed();
		}
		else if (coll.tag == "SpeedIncreaser")
		{
			Level.IncreaseSpeed();
		}
	}

	/// <summary>
	/// For contacts other than the terrain or a trigger, a 0.2-unit ray along +z or -z that hits
	/// something means a lane move is blocked, so the lane reverts.
	/// </summary>
	private void OnCollisionStay(Collision collision)
	{
		if (terrainCollider != collision.collider && !collision.collider.isTrigger)
		{
			if (Physics.Raycast(transform.position, Vector3.forward, 0.2F))
			{
				BounceBack();
			}
			if (Physics.Raycast(transform.position, Vector3.back, 0.2F))
			{
				BounceBack();
			}
		}
	}

	private void OnCollisionEnter(Collision collision)
	{
		switch (collision.gameObject.tag)
		{
			// Pushes the lane away from the post. If the ball is at or below the post's z and the
			// target lane lies above the ball, the lane decrements; if the ball is above and the
			// target lies below, it increments.
			case "Balkapufa":
				if (!invulnerable)
				{
					if (thisObj.position.z - collision.gameObject.transform.position.z <= 0f)
					{
						if (lines[currentpos] > thisObj.position.z)
						{
							SwipeLeft();
						}
					}
					else
					{
						if (lines[currentpos] < thisObj.position.z)
						{
							SwipeRight();
						}
					}
				}
				break;
			// The same rule as Balkapufa, with the sides and the lane shift mirrored.
			case "Jobbkapufa":
				if (!invulnerable)
				{
					if (thisObj.position.z - collision.gameObject.transform.position.z >= 0f)
					{
						if (lines[currentpos] < thisObj.position.z)
						{
							SwipeRight();
						}
					}
					else
					{
						if (lines[currentpos] > thisObj.position.z)
						{
							SwipeLeft();
						}
					}
				}
				break;
			// The first hit gives a yellow card. A hit while on yellow gives a red card, costs a
			// life and clears the yellow, and the game ends at zero lives. Either way, pending
			// bonuses are cancelled.
			case "Enemy":
				if (!invulnerable)
				{
          			canCastCloseScore = false;
					canCastDoubleScore = false;
					doubleScore = 0;
					StartCoroutine(BallBlinking(1.5f));

					if (Level.YellowFlag)
					{
						GUIHUD.PopUpCard(CardType.Red);
						Level.Lives--;
						Level.YellowFlag = false;
						if (Level.Lives == 0)
						{
							GUIHUD.EndGame();
							AudioManager.Assets_sfx_selected_gameover_mp3.Play();
						}
					}
					else
					{
						Level.YellowFlag = true;
						GUIHUD.PopUpCard(CardType.Yellow);
					}
					AudioManager.Assets_sfx_selected_InGame_YellowCard_mp3.Play();
				}
				break;
			case "Nail":
				StartCoroutine(SetMovementEffectNail(5, 1, naileffect));
				Destroy(collision.gameObject);
				AudioManager.Assets_sfx_Nail_mp3.Play();
				break;
		}
	}

	/// <summary>
	/// Two DuplaScore hits within 0.2 s leave doubleScore at 2. The first check then pays
	/// `close_score*2` (10 for Classic Ball) and clears everything, so the second check pays
	/// nothing. Otherwise the close bonus pays `close_score` if an Enemy hit has not cleared it.
	/// </summary>
	private IEnumerator WaitforAddPoint()
	{
		yield return new WaitForSeconds(0.2f);
		if (canCastDoubleScore && doubleScore == 2)
		{
			GUIHUD.FlyMessage("+20", Color.yellow, MessageAnimType.FlyAway);
			Level.Points += Balls.balls[UserData.Instance.ActiveBall].close_score*2;
			AudioManager.Assets_sfx_selected_InGame_Goal_mp3.Play();
			canCastDoubleScore = false;
			canCastCloseScore = false;
			doubleScore = 0;
			yield break;
		}
		canCastDoubleScore = false;
		doubleScore = 0;

		if (canCastCloseScore)
		{
			Level.Points += Balls.balls[UserData.Instance.ActiveBall].close_score;
			GUIHUD.FlyMessage("+10", Color.yellow, MessageAnimType.FlyAway);
			AudioManager.Assets_sfx_selected_InGame_Goal_mp3.Play();
		}
		canCastCloseScore = false;
	}


	/// <summary>
	/// Each pass stays visible for time/6 and hidden for time/30, which is time/5 in total,
	/// matching the counter step. For 1.5 s that gives about five flashes, each 0.25 s on and 0.05
	/// s off.
	/// </summary>
	private IEnumerator BallBlinking(float time)
	{
		float CurrentTime = 0;
		invulnerable = true;
		while (CurrentTime < time)
		{
			yield return new WaitForSeconds(time/6);
			thisObj.renderer.enabled = false;
			_shadow.renderer.enabled = false;
			yield return new WaitForSeconds(time/30);
			thisObj.renderer.enabled = true;
			_shadow.renderer.enabled = true;
			CurrentTime += time/5;
		}
		invulnerable = false;
	}

	private IEnumerator SetMovementEffectSpeeder(float time, float speed, GameObject collObject)
	{
		collObject.GetComponent<SphereCollider>().enabled = false;
		float CurrentTime = 0;
		swipespeed = speed;
		effectCount++;
		bool firstEffect = false;
		if (effectCount == 1)
		{
			firstEffect = true;
		}

		while (CurrentTime <= time)
		{
			// The first effect exits once a second one starts, leaving the newer effect in
			// control.
			if (effectCount == 2 && firstEffect)
			{
				effectCount--;
				yield break;
			}
			if (effectCount == 1)
			{
				firstEffect = true;
			}
			Level.SpeederSpeed = 1;
			CurrentTime += Time.deltaTime;
			collObject.transform.position = new Vector3(-4, -0.32f, thisObj.position.z);
			yield return 0;
			// Later thresholds override earlier ones, so over the last second the object flips on
			// and off every 0.2 s.
			if (CurrentTime >= time - 1)
			{
				collObject.renderer.enabled = false;
			}
			if (CurrentTime >= time - 0.8f)
			{
				collObject.renderer.enabled = true;
			}
			if (CurrentTime >= time - 0.6f)
			{
				collObject.renderer.enabled = false;
			}
			if (CurrentTime >= time - 0.4f)
			{
				collObject.renderer.enabled = true;
			}
			if (CurrentTime >= time - 0.2f)
			{
				collObject.renderer.enabled = false;
			}
		}
		collObject.renderer.enabled = true;
		effectCount--;
		Level.SpeederSpeed = 0;
	}

	/// <summary>
	/// Holds `Level.BallMovementDuration` at `speed` each frame for `time` seconds, which slows
	/// lane easing, then restores the default swing speed.
	/// </summary>
	private IEnumerator SetMovementEffectNail(float time, float speed, GameObject collObject)
	{
		Level.SpeederSpeed = 0;

		float CurrentTime = 0;
		swipespeed = speed;
		effectCount++;
		bool firstEffect = false;
		if (effectCount == 1)
		{
			firstEffect = true;
		}
		naileffect.SetActive(true);
		while (CurrentTime <= time)
		{
			if (effectCount == 2 && firstEffect)
			{
				effectCount--;
				naileffect.SetActive(false);
				yield break;
			}
			yield return 0;
			naileffect.SetActive(true);
			if (effectCount == 1) firstEffect = true;
			Level.BallMovementDuration = swipespeed;
			CurrentTime += Time.deltaTime;
		}
		naileffect.SetActive(false);
		effectCount--;

		Level.SetDefaultBallSwingSpeed();
	}

	/// <summary>
	/// Lerps z toward the target with factor deltaTime*BallMovementDuration, capped at 0.1 per
	/// frame, and stops within 0.01 of the lane. Example: z = 1.4, target 0, duration 10, dt 0.02
	/// gives a lerp of 1.12, capped to 1.3.
	/// </summary>
	private void MoveTheBall(float target)
	{
		float diffpos = 0;
		if (thisObj.position.z != target)
		{
			diffpos = thisObj.position.z - prevpos;
			prevpos = thisObj.position.z;
			if (lines[currentpos] + 0.01f < thisObj.position.z)
			{
				thisObj.position =
					thisObj.position.SetZ(
						Mathf.Max(thisObj.position.z - 0.1F, Mathf.Lerp(thisObj.position.z, target,
							Time.deltaTime*Level.BallMovementDuration)));
			}
			else if (lines[currentpos] - 0.01f > thisObj.position.z)
			{
				thisObj.position =
					thisObj.position.SetZ(
						Mathf.Min(thisObj.position.z + 0.1f, Mathf.Lerp(thisObj.position.z, target,
							Time.deltaTime*Level.BallMovementDuration)));
			}
		}
		// Rolls around x by the z change of this frame and spins steadily around z.
		thisObj.Rotate(diffpos*200, 0, 100*Time.deltaTime*Level.BallMovementRotSpeedDuration, Space.World);
		// The shadow follows the ball, offset further in z as the ball rises (height / 7).
		_shadow.position = _shadow.position.SetZ(thisObj.position.z + 0.05f + thisObj.position.y/7F);
		_shadow.position = _shadow.position.SetX(thisObj.position.x);
		// Pulls x back toward local zero at twice its offset per second.
		transform.position = transform.position.AddX(-transform.localPosition.x*Time.deltaTime*2);
	}

	public static void JumpTheBall()
	{
		// Grounded means a 0.3-unit downward ray hits something, so mid-air jumps are ignored.
		if (!isGrounded())
		{
			return;
		}
		instance.rigidbody.AddForce(Vector3.up*450f);
	}

	public static void StartGhostMode()
	{
	}

	private void SlowTheBall()
	{
		Level.SlowSpeed = Level.gameSpeed*0.9f;
	}

	/// <summary>
	/// Feint: steps one lane left, waits until the ball is within 0.1 of it, then returns to the
	/// original lane.
	/// </summary>
	private IEnumerator TrickLeft()
	{
		if (currentpos == 0)
		{
			yield break;
		}
		currentpos--;
		while (lines[currentpos] + 0.1f < transform.position.z)
		{
			yield return null;
		}
		currentpos++;
	}

	private IEnumerator TrickRight()
	{
		if (currentpos >= lines.Length - 1)
		{
			yield break;
		}
		currentpos++;
		while (lines[currentpos] - 0.1f > transform.position.z)
		{
			yield return null;
		}
		currentpos--;
	}

	/// <summary>
	/// The public moves play the kick sound; SwipeLeft and SwipeRight, used by post collisions, are
	/// silent.
	/// </summary>
	public static void MoveLeft()
	{
		if (currentpos > 0)
		{
			currentpos--;
			AudioManager.Assets_sfx_selected_InGame_BallKick_mp3.Play();
		}
	}

	public static void MoveRight()
	{
		if (currentpos < lines.Length - 1)
		{
			currentpos++;
			AudioManager.Assets_sfx_selected_InGame_BallKick_mp3.Play();
		}
	}

	private void SwipeLeft()
	{
		if (currentpos > 0)
		{
			currentpos--;
		}
	}

	private void SwipeRight()
	{
		if (currentpos < lines.Length - 1)
		{
			currentpos++;
		}
	}

	private void ShootTheBall(float force)
	{
		// The force is clamped to 500–1500 and applied along -x.
		rigidbody.AddForce(Vector3.left*Mathf.Clamp(force, 500, 1500));
	}

	public static bool isGrounded()
	{
		return Physics.Raycast(instance.transform.position, Vector3.down, 0.3F);
	}

	private void FixedUpdate()
	{
	}
}
