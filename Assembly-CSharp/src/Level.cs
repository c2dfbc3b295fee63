/*
 * Holds the run's state as statics on a singleton and drives the speed of a run. Setters of the
 * displayed values push each change to GUIHUD, so assign through the properties, not the fields,
 * when the HUD must follow. Reset rebuilds the defaults. StartGame then runs a three-second
 * countdown, schedules the timed speed steps and the Kers recharge, and sets the start speed. Each
 * frame Update either turns GameSpeed into movement and spawn speeds through SetSpeed or, once
 * EndGame is set, zeroes them through StopAll, and lets SlowSpeed run down.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Level : RalroRoSingleton<Level> {
    public static int playerScore = 0;
    public static int enemyScore = 0;

    public static int lives = 3;
    /// <summary>
    /// Both score setters send the pair together, so changing either one refreshes the whole score
    /// display.
    /// </summary>
    public static int PlayerScore {
        get {
            return playerScore;
        }
        set {
            playerScore = value;
            GUIHUD.SetScore(PlayerScore, EnemyScore);
        }
    }
    public static int EnemyScore {
        get {
            return enemyScore;
        }
        set {
            enemyScore = value;
            GUIHUD.SetScore(PlayerScore, EnemyScore);
        }
    }

    public static int Points = 0;
    public static int score = 0;
    /// <summary>
    /// Update rewrites this every frame as Meters plus Points while EndGame is false, so a value
    /// assigned here lasts only one frame during play.
    /// </summary>
    public static int Score {
        get {
            return score;
        }
        set {
            score = value;
            GUIHUD.SetPoints(score);
        }
    }
    public static int Coins = 0;
    public static int Lives
    {
        get
        {
            return lives;
        }
        set
        {
            lives = value;
            GUIHUD.SetLives(lives);
        }
    }

    public static float kers = 100f;
    public static float Kers
    {
        get
        {
            return kers;
        }
        set
        {
            kers = value;
            GUIHUD.SetKers(kers);
        }
    }

    public static bool yellowFlag = false;
    public static bool YellowFlag
    {
        get
        {
            return yellowFlag;
        }
        set
        {
            yellowFlag = value;
            GUIHUD.SetSmallYellowFlag(yellowFlag);
        }
    }

    public static bool DontIncreaseSpeed = false;

    public static float KersReduceTime = 30f;
    public static int Meters = 0;
    public static float SlowSpeed = 0f;
    public static float MetersTraveled = 0f;

    public static bool inKers = false;
    public static float SpeederSpeed = 0f;

    public static float gameSpeed = 1f;
    public static float GameSpeedUpdateInterval = 3f;

    public static bool KersReuseEnabled = true;

    public static bool EndGame = false;
    public static bool initializing = false;
    public static float KersSpeed = 1f;
    public static float EnemyMovementSpeed = 7f;
    public static float DefaultStaticMovementSpeed;
    public static float DefaultEnemySpeed;
    public static float DefaultDuration;
    public static float DefaultBallDuration;
    public static float DefaultRotSpeed;
    public static int BallMovementBonusScore = 0;
    public static int BallMovementDoubleScore = 0;
    public static float EnemyMovementAnimationSpeed;

    static float staticMovementSpeed;
    /// <summary>
    /// SetSpeed assigns this every frame, so the tram enable or disable call repeats every frame
    /// too. With the default of 5 and no boosts, the threshold of 15 is crossed once GameSpeed
    /// exceeds 3.
    /// </summary>
    public static float StaticMovementSpeed
    {
        get
        {
            return staticMovementSpeed;
        }
        set
        {
            staticMovementSpeed = value;

            if (value > 15f)
            {
                GameControl.EnableSpeedTram(value);
            }
            else
            {
                GameControl.DisableSpeedTram(value);
            }
        }
    }

    public static float BallMovementDuration = 3f;

    public static float BallMovementRotSpeed = 6f;
    public static float BallMovementRotSpeedDuration;

    /// <summary>
    /// The getter returns the base speed minus SlowSpeed, but the setter writes only the base, so a
    /// slowdown never changes the stored value. EnemyMover runs only when the assigned base is
    /// above 3, whatever SlowSpeed is.
    /// </summary>
    public static float GameSpeed
    {
        get
        {
            return gameSpeed - SlowSpeed;
        }
        set
        {
            gameSpeed = value;

            EnemyMover.isRunning = value > 3f;
        }
    }

    public static void StartGame()
    {
        Instance.StartCoroutine(Instance.StartGameEnumerator());
    }

    public static void Reset()
    {
        Initialize();
    }

    /// <summary>
    /// initializing stays true through the three one-second waits. SpeedUpdater first fires one
    /// interval after GO. KersRecharge is also called once directly, so recharging begins at once.
    /// The strings given to InvokeRepeating must match the method names.
    /// </summary>
    IEnumerator StartGameEnumerator()
    {
        Resources.UnloadUnusedAssets();

        initializing = true;
        GUIHUD.FlyMessage("3", Color.white, MessageAnimType.Pop);
        yield return new WaitForSeconds(1f);
        GUIHUD.FlyMessage("2", Color.white, MessageAnimType.Pop);
        yield return new WaitForSeconds(1f);
        GUIHUD.FlyMessage("1", Color.white, MessageAnimType.Pop);
        yield return new WaitForSeconds(1f);
        GUIHUD.FlyMessage("GO!", Color.white, MessageAnimType.Pop);
        initializing = false;
        GameSpeedUpdateInterval = Balls.balls[UserData.Instance.ActiveBall].gyorsulas;

        InvokeRepeating("SpeedUpdater", GameSpeedUpdateInterval, GameSpeedUpdateInterval);
        InvokeRepeating("KersRecharge", 0.2f, 0.2f);

        GameSpeed = UserData.CalculateStartSpeed();

        Debug.Log("GameSpeed " + GameSpeed);
        Analytics.LogEvent("Settings", "StartSpeed", GameSpeed.ToString(), GameSpeed.ToString());
        KersRecharge();
        SetSpeed();
    }

    void KersRecharge()
    {
        // Each call adds 1 every 0.2 s, so an empty Kers refills to 100 in 20 s, unless
        // KersReuseEnabled is false.
        if (Kers < 100 && KersReuseEnabled)
        {
            Kers++;
        }
    }

    /// <summary>
    /// Goes through the Lives setter, so the HUD shows the refilled count.
    /// </summary>
    public static void ReFillLives()
    {
        Lives = UserData.Instance.MaxLives;
    }

    void Update()
    {
        if (EndGame == false)
        {
            Score = Meters + Points;
            SetSpeed();
        }
        else
        {
            StopAll();
        }

        // SlowSpeed counts down in seconds: a value of 2 first lowers GameSpeed by 2 and is gone
        // after 2 s. It can dip slightly below zero for one frame before the else branch sets it
        // to 0.
        if(SlowSpeed > 0)
        {
            SlowSpeed -= Time.deltaTime;
        }
        else
        {
            SlowSpeed = 0;
        }
    }

    void SpeedUpdater()
    {
        if (DontIncreaseSpeed == false)
        {
            GameSpeed_Increase();
        }
    }

    void GameSpeed_Increase()
    {
        // Steps the base speed, so a slowdown stays temporary. Steps of 0.1 every interval take a
        // start speed of 1 to 6 in 50 steps, which is 150 s at the 3 s interval.
        if (gameSpeed >= 6f)
        {
            return;
        }

        GameSpeed = gameSpeed + 0.1f;
    }

    public static void DecreaseSpeed()
    {
        // The compound assignment changes gameSpeed before Clamp, and the result is then kept
        // within 1 to 7. For example, 1.02 becomes 0.97 and is clamped to 1. The field is written
        // directly, so EnemyMover.isRunning is not updated here.
        gameSpeed = Mathf.Clamp((gameSpeed -= 0.05f), 1f, 7);
    }

    public static void IncreaseSpeed()
    {
        // This can raise the speed to 7, above the cap of 6 that the timed steps stop at.
        gameSpeed = Mathf.Clamp((gameSpeed += 0.05f), 1f, 7);
    }

    /// <summary>
    /// The order matters. The movement and rotation values are set before they are copied into the
    /// Default fields, and KersSpeed is zeroed before SetSpeed, so no boost carries into the first
    /// computed speed.
    /// </summary>
    static void Initialize()
    {
        KersReduceTime = 5f;
        ReFillLives();
        YellowFlag = false;
        EndGame = false;
        PlayerScore = 0;
        Score = 0;
        EnemyScore = 0;
        Points = 0;
        KersSpeed = 0f;
        Coins = 0;
        Kers = 100f;
        BallMovementBonusScore = 0;
        BallMovementDoubleScore = 0;

        GameSpeed = 1f;
        Meters = 0;
        MetersTraveled = 0f;

        GameSpeedUpdateInterval = Balls.balls[UserData.Instance.ActiveBall].gyorsulas;

        StaticMovementSpeed = 5f;
        BallMovementDuration = 3f;
        BallMovementRotSpeed = 6;
        Kers = 100;

        DefaultStaticMovementSpeed = StaticMovementSpeed;
        DefaultBallDuration = BallMovementDuration;
        DefaultRotSpeed = BallMovementRotSpeed;
        BallMovementRotSpeedDuration = DefaultRotSpeed;
        SetSpeed();
    }

    public static void SetSpeed()
    {
        // Decays the boost toward 0 at a rate tied to frame time. With deltaTime 0.02, each frame
        // keeps 90 percent, so 1 becomes 0.9.
        KersSpeed = Mathf.Lerp(KersSpeed, 0f, Time.deltaTime * 5f);

        // With the default of 5, GameSpeed 2 and no boosts, this gives 10, and SpawnFrequency
        // becomes 15 / 10 = 1.5, falling as speed rises.
        StaticMovementSpeed = DefaultStaticMovementSpeed * GameSpeed + 20f * KersSpeed + 10 * SpeederSpeed;
        Spawner.SpawnFrequency = 15f / StaticMovementSpeed;
        BallMovementRotSpeedDuration = DefaultRotSpeed * GameSpeed + 20f * KersSpeed + 10 * SpeederSpeed;

        BaseFieldObject.speed = StaticMovementSpeed;
    }

    public static void StopAll()
    {
        KersSpeed = 0f;
        StaticMovementSpeed = 0f;
        // SpawnFrequency is set to a large constant directly rather than divided by the zero
        // movement speed.
        Spawner.SpawnFrequency = 100000;
        BallMovementRotSpeedDuration = 0;

        BaseFieldObject.speed = 0;
    }

    public static void SetDefaultBallSwingSpeed()
    {
        // Restores the swing duration captured by Initialize.
        BallMovementDuration = DefaultBallDuration;
    }
}
