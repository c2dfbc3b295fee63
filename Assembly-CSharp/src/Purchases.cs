/*
 * Loads the purchase flags and ball count from PlayerPrefs on construction, treating a stored 1 as
 * true.
 */
using UnityEngine;
[System.Serializable]
public class Purchases : SyncableObject {
	
	public bool CoinDoubler;
	public bool AdRemoved;
	public int Balls;
	
	
	public Purchases()
	{
		Balls = PlayerPrefs.GetInt ("Balls");
		CoinDoubler = PlayerPrefs.GetInt("CoinDoubler") == 1;
		AdRemoved = PlayerPrefs.GetInt("AdRemoved")==1;	
		
	}
}
