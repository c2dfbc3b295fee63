/*
 * Reads the user's toggles and first-time flags from PlayerPrefs when constructed, where a missing
 * key reads as 0.
 */
using UnityEngine;
[System.Serializable]
public class Settings : SyncableObject {

	public bool Sound;
	public bool Music;
	public bool Vibration;
	public bool Starts;
    public bool FacebookAuto;
    public bool TwitterAuto;
	public bool ShowTutorial;
	
	public bool isFirstKers;
	public bool isFirstRedGate;
	public bool isFirstYellowCard;
	public bool isFirstRedCard;
	public bool isFirstGreenCard;
	public bool isFirstNail;
	public bool isFirstWater;
	public bool isFirstDoubleScore;
	public bool isFirstGoal;
	public bool isFirstSingleScore;



	public Settings()
	{
        FacebookAuto = PlayerPrefs.GetInt("Facebook_auto") == 1;
        TwitterAuto = PlayerPrefs.GetInt("Twitter_auto") == 1;
		Music = PlayerPrefs.GetInt ("Music") == 1;
		Sound = PlayerPrefs.GetInt ("Sound") == 1;
		// Vibration and every loaded isFirst flag are inverted: a stored 0, including a missing
		// key, gives true, so they start on until a 1 is written.
		Vibration = PlayerPrefs.GetInt ("Vibration") == 0;
	
		isFirstKers=PlayerPrefs.GetInt ("isFirstKers")==0;
		isFirstRedGate=PlayerPrefs.GetInt ("isFirstRedGate")==0;
		isFirstYellowCard=PlayerPrefs.GetInt ("isFirstYellowCard")==0;
	    isFirstRedCard=PlayerPrefs.GetInt ("isFirstRedCard")==0;
		isFirstGreenCard=PlayerPrefs.GetInt ("isFirstGreenCard")==0;
		isFirstNail=PlayerPrefs.GetInt ("isFirstNail")==0;
		isFirstWater=PlayerPrefs.GetInt ("isFirstWater")==0;
		isFirstDoubleScore=PlayerPrefs.GetInt ("isFirstDoubleScore")==0;
		isFirstSingleScore=PlayerPrefs.GetInt ("isFirstSingleScore")==0;
        Starts = PlayerPrefs.GetInt("Starts") == 1;
        // ShowTutorial is set true on every construction instead of being read from storage.
        ShowTutorial = true;
	}
}
