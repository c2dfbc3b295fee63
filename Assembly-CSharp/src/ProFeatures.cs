/*
 * Tracks ad-free and pro purchase flags plus a timed pro window ending at Availability, and shows
 * that window's countdown every physics step. StartProTime sets the window a number of minutes
 * ahead. The string overload also raises isRewardReceived when its text parses, and
 * LookingForReward polls that flag once a second, then clears it. The window's end is saved to
 * PlayerPrefs on disable and read back on enable.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class ProFeatures : MonoBehaviour {

	public static ProFeatures instance;
    public static DateTime Availability;
	public static bool isAdFree = false;
	public static bool isPro = false;
	public static bool isRewardReceived = false;
	public static bool isPremium = false;
	public static GUIText text;

	void Awake() {
		instance = this;
		text = transform.FindChild("Text").GetComponent<GUIText>();
		// Either a stored value of exactly 1 or isPremium turns each flag on.
		isAdFree = (PlayerPrefs.GetInt("isAdFree") == 1 || isPremium) ? true : false;
		isPro = (PlayerPrefs.GetInt("isPro") == 1 || isPremium) ? true : false;
	}

	void FixedUpdate() 
	{
		DateTime current = System.DateTime.Now;
		if (Availability > current) {
			TimeSpan sinceTime = Availability - current;
			int hours = sinceTime.Hours;
			string mi = sinceTime.Minutes.ToString();
			int se = sinceTime.Seconds;
			// Seconds get a leading zero but minutes don't, so 1h 5m 7s shows as 1:5:07.
			string seconds = (se >= 10)  ? se.ToString() : "0" + se.ToString();
			text.text = "Pro time: " + ((hours > 0) ? hours.ToString() + ":" : "") + mi + ":" + seconds;
		}
		else {
			text.text = "";
		}
	}

	public static void StartProTime (int i) {
        DateTime current = System.DateTime.Now;
		Availability = current.AddMinutes(i);
	}
	void StartProTime (string s) {
        int i;
		// Unparsable text leaves both the window and the reward flag unchanged.
		if (int.TryParse(s, out i)) {
			StartProTime(i);
			isRewardReceived = true;
		}
	}
	public static bool isProFeaturesActived (){
        DateTime current = System.DateTime.Now;
        return isPro || Availability > current;
	}
	public static bool isProFeaturesTimeActived () {
        DateTime current = System.DateTime.Now;
        return Availability > current;
	}
	public static void BUYPROFINISH (string s) {
		switch (s)
		{
			case "IAP1":
				isAdFree = true;
				break;
			case "IAP2":
				isPro = true;
				break;
			case "IAP3":
				isAdFree = true;
				isPro = true;
				break;
		}

	}
void OnDisable () {
		PlayerPrefs.SetString("Availability",Availability.ToString());
	}
	void OnEnable () {
		// If parsing fails, Availability becomes DateTime.MinValue, so no timed pro window is
		// active.
		DateTime.TryParse(PlayerPrefs.GetString("Availability"), out Availability);
	}

	public static IEnumerator LookingForReward ()
	{
		while (isRewardReceived == false){
			yield return new WaitForSeconds(1);
		}
		isRewardReceived = false;	
	}
}
