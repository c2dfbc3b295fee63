/*
 * Holds the list of teams, loaded once from a Resources asset named Teams, and offers static
 * lookups by name, by index and by stepping forward or back with wraparound. The Instance getter
 * loads the asset or, failing that, creates an empty instance. It then builds TeamsDictionary from
 * TeamsList, and Get depends on that dictionary.
 */
using RalroRo.Extensions;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

[Serializable]
public class Teams : ScriptableObject {
	public List<Team> TeamsList = new List<Team>();
    public Dictionary<string, Team> TeamsDictionary;

    private static Teams instance;

    private void CreateTeamsDictionary()
    {
        TeamsDictionary = new Dictionary<string, Team>();

        // Team names are the keys; when two teams share a name, the later one wins.
        foreach (var team in TeamsList)
            TeamsDictionary[team.Name] = team;
    }

    public static Teams Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load("Teams") as Teams;

                if (instance == null)
                    instance = CreateInstance<Teams>();

                instance.CreateTeamsDictionary();
            }

            return instance;
        }
        // Stores the value as given without building TeamsDictionary, so an assigned instance
        // needs its dictionary filled before Get is called.
        set { instance = value; }
    }

   [Serializable]
	public class Team {
		public int id;
		[LanguageAttribute.LanguageKey]
        public string Name;
        public string ShortName;
		public string Flag;
		public string Mez;
        public int[] Eloszlas;

        public Team(int _id, string _name, string _shortname,string _flag, int[] _eloszlas)
        {
            id = _id;
            Name = _name;
            ShortName = _shortname;
            Flag = _flag;
            Eloszlas = _eloszlas;
        }

        public Team()
        {
            Eloszlas = new int[8];
        }
    }


    /// <summary>
    /// An unknown key logs an error and returns a fresh Team whose Name is null and whose Eloszlas
    /// holds eight zeros, instead of throwing.
    /// </summary>
    public static Team Get(string key)
    {
        Team team;
        if (Instance.TeamsDictionary.TryGetValue(key, out team))
            return team;

        Debug.LogError("Team key not found: " + key);
        return new Team();
    }

    /// <summary>
    /// An unknown key makes IndexOf return -1; PreviousIndex(-1) then gives the last index, while
    /// in NextKey NextIndex(-1) gives 0, the first team.
    /// </summary>
    public static string PrevKey(string currentKey)
    {
        return Previous(Instance.TeamsList.IndexOf(Get(currentKey))).Name;
    }

    public static string NextKey(string currentKey)
    {
        return Next(Instance.TeamsList.IndexOf(Get(currentKey))).Name;
    }

    public static Team RandomTeam()
    {
        return Instance.TeamsList.Random();
    }



    public static Team Next(int index)
    {
        return Instance.TeamsList[NextIndex(index)];
    }

    public static Team Previous(int index)
    {
        return Instance.TeamsList[PreviousIndex(index)];
    }

    /// <summary>
    /// Wraps past the end: with 5 teams, index 4 gives 0. An empty list makes Next and Previous
    /// throw when indexing.
    /// </summary>
    public static int NextIndex(int index)
    {
        return (index < Instance.TeamsList.Count - 1) ? index + 1 : 0;
    }

    public static int PreviousIndex(int index)
    {
        return (index > 0) ? index - 1 : Instance.TeamsList.Count - 1;
    }

    public static string RandomKey()
    {
        return RandomTeam().Name;
    }

    public static Team At(int i)
    {
        return Instance.TeamsList[i];
    }

    public static string KeyAt(int i)
    {
        return Instance.TeamsList[i].Name;
    }

    /// <summary>
    /// Writes each team name that LanguageManager lacks into error, one per line. When every name
    /// is found, error is an empty string rather than null, and only then is the result true.
    /// </summary>
    [LanguageAttribute.LanguageKeyTest]
    public static bool CheckTeamsKeyAttributes(out string error)
    {
        error = null;
        var builder = new StringBuilder();
        foreach(var team in Instance.TeamsList)
        {
            if(!LanguageManager.ContainsKey(team.Name))
            {
                builder.AppendLine(team.Name);
            }
        }

        error = builder.ToString();

        return String.IsNullOrEmpty(error);
    }
}
