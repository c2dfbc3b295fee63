/*
 * One top player's name and score, grouped later by CountryID.
 */
using UnityEngine;

public class SRTopPlayerReport
{
	public int CountryID;
	public string UserName;
	public int Score;
}
