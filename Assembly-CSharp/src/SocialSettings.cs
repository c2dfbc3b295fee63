using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game-service leaderboards, by the name the game reports to; the asset of the same name in
/// Resources.
/// </summary>
public class SocialSettings : ScriptableObject
{
    [Serializable]
    public class Leaderboard
    {
        public string Name;
        public string ID;
    }

    private static SocialSettings instance;

    public List<Leaderboard> Leaderboards = new List<Leaderboard>();

    public static SocialSettings Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load("SocialSettings") as SocialSettings;
            }

            return instance;
        }
    }

    public string GetLeaderboardId(string name)
    {
        return Leaderboards.Find(board => board.Name == name).ID;
    }
}
