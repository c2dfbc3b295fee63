/*
 * Keeps the player's persistent profile: coins, lives, teams, scores, owned balls, ad state and
 * share-message templates. The static Instance comes from StorageManager on first use, and all the
 * static helpers act on that instance. Members marked JsonIgnore are left out of LitJson
 * serialization, so the coins field is stored but the Coins property and the callback are not.
 */
using System;
using System.Collections.Generic;
using LitJson;
using System.Linq;
using UnityEngine;

[Serializable]
public class UserData : SyncableObject
{
    public string ActiveBall;
    public int coins;
    public bool SoundEnabled;
    public bool MusicEnabled;
    public int MaxLives;
    public string EnemyTeam;
    public int FacebookCount;
    public string MyTeam;
    public string SelectedTeam;
    public int TotalGoals;
	public int TopScore;
    public int TwitterCount;
    public int Wins;
    public int WinsInARow;
    public bool AdFree;
    public bool Pro;
    public int BestScore;
    public bool FirstTutorial;
    public Dictionary<string, string> IAPPackages = new Dictionary<string, string>();
    public Dictionary<string, int> CountryScores = new Dictionary<string, int>();
    public List<float> EndSpeeds;
    public List<int> AvailableBalls;
    
    public string TwitterTemplate;
    public string FacebookTemplate;

    
    [JsonIgnore(JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing)]
    private static UserData instance;

    /// <summary>
    /// Defaults for a new profile: a random team, one life, a single end speed of 2 so averaging
    /// has a value, and balls 0 and 1.
    /// </summary>
    public UserData() {
        MyTeam = Teams.RandomKey();
        MaxLives = 1;
        EndSpeeds = new List<float>() { 2 };
        AvailableBalls = new List<int>() { 0, 1 };
        SoundEnabled = true;
        MusicEnabled = true;
        FirstTutorial = true;
        
        // The brace placeholders are the tokens that FacebookFeedMessage and TwitterFeedMessage
        // replace.
        TwitterTemplate = "{HomeName} {HomeHash} {HomeScore} - {AwayScore} {AwayHash} {AwayName} in #StrikerRush #WorldCup2014 \niOS: apps.example/ios \nAndroid: apps.example/android";
        FacebookTemplate = TwitterTemplate;
    }


    [JsonIgnore(JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing)]
    public static UserData Instance {
        get {
            if (instance == null) instance = StorageManager.Data<UserData>();
            return instance;
        }
    }

    [JsonIgnore(JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing)]
    public System.Action OnCoinChanged = () => { };

    [JsonIgnore(JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing)]
    public int Coins
    {
        get { return coins; }
        // Fires the singleton's OnCoinChanged rather than this object's, so a change on any
        // UserData notifies Instance's listeners.
        set
        {
            coins = value;
            Instance.OnCoinChanged();
        }
    }

    [JsonIgnore(JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing)]
    public static string FacebookFeedMessage
    {
        get
        {
            // A null EnemyTeam would make Teams.Get throw from the dictionary lookup, so it must
            // be set before the message is built; an unknown team name gives just "#" as its
            // hashtag.
            var template = Instance.FacebookTemplate;

            template = template.Replace("{HomeName}", Instance.MyTeam);
            template = template.Replace("{AwayName}", Instance.EnemyTeam);
            template = template.Replace("{HomeHash}", "#" + Teams.Get(Instance.MyTeam).ShortName);
            template = template.Replace("{AwayHash}", "#" + Teams.Get(Instance.EnemyTeam).ShortName);
            template = template.Replace("{HomeScore}", Level.PlayerScore.ToString());
            template = template.Replace("{AwayScore}", Level.EnemyScore.ToString());

            return template;
        }
    }

    [JsonIgnore(JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing)]
    public static string TwitterFeedMessage
    {
        get 
        {
            var template = Instance.TwitterTemplate;

            template = template.Replace("{HomeName}", Instance.MyTeam);
            template = template.Replace("{AwayName}", Instance.EnemyTeam);
            template = template.Replace("{HomeHash}", "#" + Teams.Get(Instance.MyTeam).ShortName);
            template = template.Replace("{AwayHash}", "#" + Teams.Get(Instance.EnemyTeam).ShortName);
            template = template.Replace("{HomeScore}", Level.PlayerScore.ToString());
            template = template.Replace("{AwayScore}", Level.EnemyScore.ToString());

            return template;
        }
    }

    /// <summary>
    /// Returns the mean of all recorded end speeds; LINQ Average throws on an empty list, which the
    /// constructor avoids by starting the list with 2.
    /// </summary>
    public static float CalculateStartSpeed()
    {
        return Instance.EndSpeeds.Average();
    }

    public static void AddEndSpeed(float speed)
    {
        // Halves the distance from 2 before storing it: 6 becomes (6-2)/2+2 = 4, and 1 becomes
        // 1.5.
        speed = (speed - 2f) / 2f + 2f;
        Debug.Log("speed added " + speed);
        Instance.EndSpeeds.Add(speed);
    }

    public static void AddBall(int id)
    {
        // There is no duplicate check, so adding an id that is already owned lists it twice.
        Instance.AvailableBalls.Add(id);
    }

    public void AddLife()
    {
        MaxLives += 1;
    }

    public static void AddCoins(int amount)
    {
        Instance.Coins += amount;
    }

    public static void SetAdFree()
    {
        Instance.AdFree = true;
        StorageManager.SaveAll();
        AdHandler.Hide();
    }

    /// <summary>
    /// Adds the goals to MyTeam's running total, creating the entry on the first result, and to
    /// TotalGoals; TopScore keeps the highest single result, e.g. 3 then 2 leaves 3.
    /// </summary>
    public static void AddResult(int playerScore)
    {
        if (Instance.CountryScores.ContainsKey(Instance.MyTeam))
            Instance.CountryScores[Instance.MyTeam] += playerScore;
        else
            Instance.CountryScores[Instance.MyTeam] = playerScore;

        Instance.TotalGoals += playerScore;
        Instance.TopScore = Math.Max(Instance.TopScore, playerScore);
    }
}
