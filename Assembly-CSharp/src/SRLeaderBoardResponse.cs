/*
 * Leaderboard payload parsed from JSON; both lists start empty, not null.
 */
using UnityEngine;
using System.Collections.Generic;

public class SRLeaderBoardResponse
{
	public List <SRCountryScoreReport> CountryScores = new List<SRCountryScoreReport>();
	public List <SRTopPlayerReport> TopPlayers = new List<SRTopPlayerReport>();
}
