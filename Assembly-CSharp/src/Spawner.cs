/*
 * Spawns objects along three lanes on a timer. FixedUpdate accumulates time and calls SpawnAttack
 * every SpawnFrequency seconds and SpawnCoin every half of that. SpawnAttack may add a pickup,
 * then spawns one or two enemies, or red gates during a red zone. Every placement goes through
 * LoadObject, which takes an instance from EnemyPool and sets the chosen lane's cooldown, and a
 * lane is picked only while its cooldown is zero or less. Start must run first: it fills the
 * weighted Enemies and Picks tables the spawn methods index into and starts the red-zone timer.
 */
using System;
using System.Collections;
using RalroRo.Extensions;
using UnityEngine;
using Random = UnityEngine.Random;

public class Spawner : MonoBehaviour
{
    public const string ClassName = "Spawner";
    private BaseFieldObject[] Enemies;
    public GameObject EnemyBall;
    private float CurrentFrequency;
    public BaseFieldObject[] Coin_list;
    public BaseFieldObject coin;
    private float CoinFrequency;
    public BaseFieldObject goal;
    private BaseFieldObject[] Picks;
    public BaseFieldObject redgoal;
    public static Spawner instance;
    public BaseFieldObject[] Pick_list;
    public BaseFieldObject nail;
    public static float SpawnFrequency;
    private static int speed;
    private bool alreadyRedZoned;
    private static bool canmove;
    private static bool canredmove;
    private bool coinspawning;
    public GUIText defendGUI;
    public BaseFieldObject[] Enemy_list;
    public BaseFieldObject[] StaticObjects;
    private int start;
    private static bool nextCoin;
    private static bool isRedZone;
    private static bool isWhiteZone;
    private bool middleSpawned;
    public BaseFieldObject water;

    /// <summary>
    /// All three lanes share the same X. s2 is the centre and s1 and s3 sit 1.4 units to either
    /// side on Z.
    /// </summary>
    private readonly SpawnLine s2 = new SpawnLine(new Vector3(-75f, 0.01f, 0f));
    private readonly SpawnLine s1 = new SpawnLine(new Vector3(-75f, 0.01f, -1.4f));
    private readonly SpawnLine s3 = new SpawnLine(new Vector3(-75f, 0.01f, 1.4f));

    private int index;

    private void Awake()
    {
        instance = this;
        EnemyPool.Init();
    }

    private void Start()
    {
        // The enemy team's first eight Eloszlas weights must add up to exactly 10. More would
        // overrun the array, and fewer would leave null slots that the texture loop below
        // dereferences.
        Enemies = new BaseFieldObject[10];
        index = 0;
        for (int i = 0; i < 8; i++)
        {
            for (int j = 0; j < Teams.Get(UserData.Instance.EnemyTeam).Eloszlas[i]; j++)
            {
                Enemies[index] = Enemy_list[i];
                index++;
            }
        }
        index = 0;
        // Slots 0 to 99 come from the active ball's four GolEloszlas weights, which must total
        // 100. Slots 100 to 109 hold Pick_list[4], which SpawnPickup reaches only when
        // Level.yellowFlag widens its range to 110.
        Picks = new BaseFieldObject[110];
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < Balls.balls[UserData.Instance.ActiveBall].GolEloszlas[i]; j++)
            {
                Picks[index] = Pick_list[i];
                index++;
            }
        }
        Picks[100] = Pick_list[4];
        Picks[101] = Pick_list[4];
        Picks[102] = Pick_list[4];
        Picks[103] = Pick_list[4];
        Picks[104] = Pick_list[4];
        Picks[105] = Pick_list[4];
        Picks[106] = Pick_list[4];
        Picks[107] = Pick_list[4];
        Picks[108] = Pick_list[4];
        Picks[109] = Pick_list[4];
        isRedZone = false;
        alreadyRedZoned = false;
        middleSpawned = false;
        // Sets the renderer on each enemy's child at index 3 to the texture named by the team's
        // Mez and to the curved diffuse shader.
        foreach (BaseFieldObject enemy in Enemies)
        {
            enemy.transform.GetChild(3).renderer.material.mainTexture =
                (Texture2D) Resources.Load(Teams.Get(UserData.Instance.EnemyTeam).Mez);
            enemy.transform.GetChild(3).renderer.material.shader = Shader.Find("Mobile/Curved/Diffuse");
        }
        // The first red zone begins 20 seconds after Start.
        Invoke("ChangeRedZone", 20);
    }

    private void ChangeRedZone()
    {
        // Toggles the red zone and reschedules itself: on for 10 seconds, off for 20, so each
        // cycle lasts 30 seconds.
        isRedZone = !isRedZone;
        Invoke("ChangeRedZone", isRedZone ? 10 : 20);
    }

    private void FixedUpdate()
    {
        // An enemy wave fires once CurrentFrequency passes SpawnFrequency, and coins fire at half
        // that interval, giving about two coins per wave.
        if (CurrentFrequency > SpawnFrequency)
        {
            Spawn();
            CurrentFrequency = 0;
        }
        if (CoinFrequency > (SpawnFrequency) / 2)
        {
            SpawnCoin();
            CoinFrequency = 0;
        }
        CurrentFrequency += Time.deltaTime;
        CoinFrequency += Time.deltaTime;
        // Lane cooldowns count down each step, and a lane is free again once its value reaches
        // zero or below.
        if (s1.nextObjectTime > 0)
        {
            s1.nextObjectTime -= Time.deltaTime;
        }
        if (s2.nextObjectTime > 0)
        {
            s2.nextObjectTime -= Time.deltaTime;
        }
        if (s3.nextObjectTime > 0)
        {
            s3.nextObjectTime -= Time.deltaTime;
        }
    }

    private void Spawn()
    {
        SpawnAttack();
    }

    /// <summary>
    /// Runs action when rand is at or below limit, otherwise elseAction if one was given.
    /// </summary>
    private void Spawn(int rand, int limit, Action action, Action elseAction = null)
    {
        // With rand from Random.Range(1, 100), which yields 1 to 99, a limit of 20 passes for 20
        // of the 99 values.
        if (rand <= limit)
        {
            action();
        }
        else if (elseAction != null)
        {
            elseAction();
        }
    }

    private void SpawnEnemy(int rand, int limit)
    {
        // In a red zone, red gates take the place of enemies with the same one-or-two split.
        if (isRedZone)
        {
            if (rand <= limit)
            {
                SpawnOneRedGate();
            }
            else
            {
                SpawnTwoRedGate();
            }
        }
        else
        {
            if (rand <= limit)
            {
                SpawnOneEnemy();
            }
            else
            {
                SpawnTwoEnemy();
            }
        }
    }

    private void SpawnAttack()
    {
        var speed = Level.GameSpeed;
        // One roll decides single or pair, and the pickup uses a separate roll. The pickup spawns
        // first, so the lane it takes can leave fewer lanes free for the enemies.
        var randSpawnType = Random.Range(1, 100);
        Spawn(Random.Range(1, 100), 20, () => SpawnPickup());
        // Higher game speed lowers the limit, which makes pairs likelier. At speed 1.5 the limit
        // is 50, so rolls 1 to 50 give one spawn and 51 to 99 give two. Above 5.5 two enemies
        // always spawn and the red-zone check is skipped.
        if (speed <= 1.05f)
        {
            SpawnEnemy(randSpawnType, 70);
        }
        else if (speed > 1.05f && speed <= 1.35f)
        {
            SpawnEnemy(randSpawnType, 60);
        }
        else if (speed > 1.35f && speed <= 1.75f)
        {
            SpawnEnemy(randSpawnType, 50);
        }
        else if (speed > 1.75f && speed <= 2.05f)
        {
            SpawnEnemy(randSpawnType, 40);
        }
        else if (speed > 2.05f && speed <= 2.8f)
        {
            SpawnEnemy(randSpawnType, 35);
        }
        else if (speed > 2.8f && speed <= 3.5f)
        {
            SpawnEnemy(randSpawnType, 30);
        }
        else if (speed > 3.5f && speed <= 4f)
        {
            SpawnEnemy(randSpawnType, 25);
        }
        else if (speed > 4f && speed <= 4.5f)
        {
            SpawnEnemy(randSpawnType, 20);
        }
        else if (speed > 4.5f && speed <= 5.5f)
        {
            SpawnEnemy(randSpawnType, 15);
        }
        else if (speed > 5.5f)
        {
            SpawnTwoEnemy();
        }
    }

    public static bool StartWhiteZone(int length)
    {
        // Returns false without starting anything while a white zone is flagged. Otherwise it
        // starts the coroutine on the shared instance and returns true.
        if (isWhiteZone) return false;
        instance.StartCoroutine(instance.StartWhiteZoneCoroutine(length));
        return true;
    }

    public IEnumerator StartWhiteZoneCoroutine(int db)
    {
        yield return null;
    }

    private void SpawnStaticObject()
    {
        LoadObject(StaticObjects[Random.Range(0, StaticObjects.Length)], RandomPosition());
    }

    private void SpawnOneEnemy()
    {
        // Draws uniformly over the 10 weighted slots filled in Start, so each prefab's chance
        // equals its Eloszlas weight out of 10.
        LoadObject(Enemies[Random.Range(0, 10)], RandomPosition());
    }

    private void SpawnOneRedGate()
    {
        LoadObject(redgoal, RandomPosition());
    }

    private void SpawnTwoRedGate()
    {
        // Null means no lane is free and nothing spawns. Otherwise one or two distinct lanes are
        // used, and each object is shifted on X by an integer from -5 to 4 so a pair is staggered.
        var positions = SeparateRandomPositions();
        if (positions == null)
        {
            return;
        }
        foreach (var spawnLine in positions)
        {
            LoadObject(redgoal, spawnLine, Random.Range(-5, 5));
        }
    }

    private void SpawnTwoEnemy()
    {
        // Uses the same lane choice and X stagger as SpawnTwoRedGate, drawing a separate enemy
        // from the weighted table for each lane.
        var positions = SeparateRandomPositions();
        if (positions == null)
        {
            return;
        }
        foreach (var spawnLine in positions)
        {
            LoadObject(Enemies[Random.Range(0, 10)], spawnLine, Random.Range(-5, 5));
        }
    }

    private void SpawnPickup()
    {
        LoadObject(Picks[Random.Range(0, Level.yellowFlag ? 110 : 100)], RandomPosition());
    }

    private void SpawnCoin()
    {
        var pos = RandomPosition();
        // Coin_list must hold at least 20 entries, since the index runs from 0 to 19.
        LoadObject(Coin_list[Random.Range(0, 20)], pos);
    }

    private IEnumerator SpawnFixedCoin(int lane)
    {
        // The coinspawning flag lets only one run at a time. It places two coins in the given lane
        // one second apart and clears the flag a second after the last one. A lane other than 1 to
        // 3 spawns nothing.
        if (coinspawning) yield break;
        coinspawning = true;
        switch (lane)
        {
            case 1:
                LoadObject(coin, s1);
                yield return new WaitForSeconds(1f);
                LoadObject(coin, s1);
                yield return new WaitForSeconds(1f);
                break;
            case 2:
                LoadObject(coin, s2);
                yield return new WaitForSeconds(1f);
                LoadObject(coin, s2);
                yield return new WaitForSeconds(1f);
                break;
            case 3:
                LoadObject(coin, s3);
                yield return new WaitForSeconds(1f);
                LoadObject(coin, s3);
                yield return new WaitForSeconds(1f);
                break;
        }
        coinspawning = false;
    }

    private static void LoadObject(BaseFieldObject gObject, SpawnLine line, float distanceDifference = 0)
    {
        // A null line, which RandomPosition returns when no lane is free, drops the spawn.
        if (line == null)
        {
            return;
        }
        // Objects flagged alwaysCenter spawn in the centre lane, and are skipped unless it is free.
        if (gObject.alwaysCenter && !IsLineAvailable(instance.s2))
        {
            return;
        }
        if (gObject.alwaysCenter)
        {
            line = instance.s2;
        }
        // The pooled or new instance is placed at the lane's position passed through AddX with
        // distanceDifference and AddY with spawnBonusHeight, then woken. Its nextObjectDelay
        // becomes the lane's cooldown and blocks that lane until it runs out.
        var spawnedObject = EnemyPool.GetObject(gObject);
        spawnedObject.transform.position = line.postition.AddX(distanceDifference).AddY(spawnedObject.spawnBonusHeight);
        spawnedObject.WakeObject();
        line.nextObjectTime = spawnedObject.nextObjectDelay;
    }

    public static bool IsLineAvailable(SpawnLine line)
    {
        return line.nextObjectTime <= 0;
    }

    public SpawnLine RandomPosition()
    {
        // Collects the free lanes and picks one uniformly, returning null when all three are
        // cooling down.
        var spawnLines = new System.Collections.Generic.List<SpawnLine>();
        if (s1.nextObjectTime <= 0)
        {
            spawnLines.Add(s1);
        }
        if (s2.nextObjectTime <= 0)
        {
            spawnLines.Add(s2);
        }
        if (s3.nextObjectTime <= 0)
        {
            spawnLines.Add(s3);
        }
        if (spawnLines.Count == 0)
        {
            return null;
        }
        return spawnLines[Random.Range(0, spawnLines.Count)];
    }

    public SpawnLine[] SeparateRandomPositions()
    {
        var spawnLines = new System.Collections.Generic.List<SpawnLine>();
        if (s1.nextObjectTime <= 0)
        {
            spawnLines.Add(s1);
        }
        if (s2.nextObjectTime <= 0)
        {
            spawnLines.Add(s2);
        }
        if (s3.nextObjectTime <= 0)
        {
            spawnLines.Add(s3);
        }
        if (spawnLines.Count == 0)
        {
            return null;
        }
        // With one free lane, RandomPosition returns that same lane. With three, one is dropped at
        // random, so callers get at most two distinct lanes.
        if (spawnLines.Count == 1)
        {
            return new[] {RandomPosition()};
        }
        if (spawnLines.Count == 3)
        {
            spawnLines.RemoveAt(Random.Range(0, spawnLines.Count));
        }
        return spawnLines.ToArray();
    }

    public class SpawnLine
    {
        /// <summary>
        /// Seconds left before this lane accepts another object. LoadObject sets it and FixedUpdate
        /// reduces it.
        /// </summary>
        public float nextObjectTime;
        public Vector3 postition;

        public SpawnLine(Vector3 pos)
        {
            postition = pos;
        }
    }
}
