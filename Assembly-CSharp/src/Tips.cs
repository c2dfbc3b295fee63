/*
 * Returns one of eight tip keys, picked by the Random extension and translated through
 * LanguageManager.
 */
using UnityEngine;
using RalroRo.Extensions;

public static class Tips {
	public static string[] tips = {"tip_1", "tip_2", "tip_3", "tip_4", "tip_5", "tip_6", "tip_7", "tip_8"};
	public static string GetRandom() {
		return LanguageManager.Get(tips.Random());
	}
}
