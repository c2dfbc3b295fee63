/*
 * Per-country total score, one entry of the leaderboard response.
 */
using UnityEngine;

public class SRCountryScoreReport
{
	public int CountryID;
	public int Score;
}
