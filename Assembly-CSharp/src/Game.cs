/*
 * Holds a static Attacking/Defending mode that ChangeMode sets and SwapMode toggles, and exposes
 * the most recently awakened component as the static instance.
 */
using UnityEngine;

public class Game : MonoBehaviour {
	public static Game instance = null;

	public enum GameMode {
		Attacking,
		Defending
	}
	
	public static GameMode mode;

	void Awake() {
		instance = this;
	}
	
	
	public void Update()
	{
		switch (mode) {
		case GameMode.Attacking:
			break;
			
		case GameMode.Defending:
			break;
		}
	}
	
	public static void ChangeMode(GameMode m)
	{
		mode = m;
	}
	
	public static void SwapMode()
	{
		if (mode == GameMode.Attacking)
			mode = GameMode.Defending;
		else
			mode = GameMode.Attacking;
	}
}
