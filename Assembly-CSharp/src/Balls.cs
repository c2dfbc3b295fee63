/*
 * Holds the catalogue of selectable balls in a dictionary keyed by title, built on the first read
 * of `balls`. Callers such as BallMovement index it with `UserData.Instance.ActiveBall` as a
 * string key to read texture names and `close_score`. Each Ball is a mutable record of gameplay
 * numbers, price, texts, an icon loaded from Resources, and asset names.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Balls
{
	/// <summary>
	/// Stays null until the first access of `balls`.
	/// </summary>
	private static Dictionary<string, Ball> _balls;

	public static Dictionary<string, Ball> balls
	{
		get
		{
			// LoadBalls builds a fresh dictionary, replacing any existing one.
			if (_balls == null) LoadBalls();
			return _balls;
		}
	}

	/// <summary>
	/// Extension on int: a linear search by id that returns the Title, or null if no ball has that
	/// id. Every entry's title equals its key, so the result is also the key.
	/// </summary>
	public static string GetKey(this int id)
	{
		foreach (Ball b in balls.Values)
		{
			if (b.id == id)
				return b.Title;
		}
		return null;
	}

	/// <summary>
	/// ElementAt walks the dictionary's enumeration up to i; an index outside 0..Count-1 throws.
	/// </summary>
	public static Ball At(int i)
	{
		return balls.ElementAt(i).Value;
	}

	public static string KeyAt(int i)
	{
		return balls.ElementAt(i).Key;
	}

	public static void LoadBalls()
	{
		// Add throws on a repeated title, so every key here must be unique.
		_balls = new Dictionary<string, Ball>();

		// Arguments follow the constructor order (id, two gyorsulas values, oldalazas, pont_tav,
		// close_score, gol_szorzo, pont_szorzo, Price, Title, Description, icon, GolEloszlas,
		// texture, normal, mesh, select, icon path). Ids run 0–7 in insertion order, and each
		// four-entry GolEloszlas array sums to 100.
		_balls.Add("Classic Ball", new Ball(0, 5, 5, 100, 2, 5, 10, 0.1f, 0, "Classic Ball",
			" A basic ball with "+
			"\n average attributes.",
			(Texture2D) Resources.Load("ikons/starter_ball", typeof (Texture2D)), new[] {8, 34, 44, 14},
			"ball_start_diff", "ball_start_norm", "ball_mesh9", "Basic Ball", "Assets/GUI/prepare/starter_ball.png"));
		_balls.Add("Girly Ball", new Ball(1, 5, 5, 100, 2, 5, 10, 0.1f, 0, "Girly Ball",
			" A basic ball with "+
			"\n average attributes.",
			(Texture2D) Resources.Load("ikons/girl_ball", typeof (Texture2D)), new[] {8, 34, 44, 14}, "ball_girl_diff",
			"ball_girl_norm", "ball_mesh9", "Basic Ball", "Assets/GUI/prepare/girl_ball.png"));		
				_balls.Add("Old School", new Ball(2, 8, 8, 80, 1, 4, 8, 0.1f, 3000, "Old School", 
			" Slower gameplay,"+ 
			"\n longer matches.", 
			(Texture2D) Resources.Load("ikons/slow_ball", typeof (Texture2D)), new[] {10, 40, 40, 10}, "ball_slow_diff",
			"ball_slow_norm", "ball_mesh9", "Slower gameplay", "Assets/GUI/prepare/slow_ball.png"));

		_balls.Add("Speed Ball", new Ball(3, 3, 3, 105, 4, 10, 10, 0.2f, 5000, "Speed Ball", 
			" Quick increase of speed,"+
			"\n more points.", 
			(Texture2D) Resources.Load("ikons/fast_ball", typeof (Texture2D)), new[] {10, 30, 45, 15}, "ball_fast_diff",
			"ball_fast_norm", "ball_mesh9", "Faster gameplay", "Assets/GUI/prepare/fast_ball.png"));

		_balls.Add("Goal Scorer", new Ball(4, 5, 5, 90, 2, 5, 8, 0.1f, 20000, "Goal Scorer", 
			" More scoring possibilities,"+
			"\n less points.",
			(Texture2D) Resources.Load("ikons/goal_ball", typeof (Texture2D)), new[] {30, 35, 25, 10}, "ball_goal_diff",
			"ball_goal_norm", "ball_mesh9", "More Goals!", "Assets/GUI/prepare/goal_ball.png"));
		_balls.Add("Farm Ball", new Ball(5, 4, 4, 100, 4, 5, 20, 0.3f, 60000, "Farm Ball", 
			" More points and coins, "+
			"\n but fewer goals.", 
			(Texture2D) Resources.Load("ikons/farm_ball", typeof (Texture2D)), new[] {5, 30, 45, 20}, "ball_farm_diff",
			"ball_farm_norm", "ball_mesh9", "More points \n and coins", "Assets/GUI/prepare/farm_ball.png"));
		_balls.Add("1DER Ball", new Ball(6, 1, 5, 110, 4, 10, 12, 0.2f, 100000, "1DER Ball", 
			" More intense gameplay feeling,"+
			"\n goals and points.", 
			(Texture2D) Resources.Load("ikons/1der_ball", typeof (Texture2D)), new[] {15, 40, 27, 18},
			"ball_1der_diff", "ball_1der_norm", "ball_mesh9", "Intense gameplay", "Assets/GUI/prepare/wonder_ball.png"));
		_balls.Add("Balltimate", new Ball(7, 3, 8, 110, 4, 15, 15, 0.3f, 150000, "Balltimate", 
			" Longer gameplay, and "+
			"\n more goals and points.",
			(Texture2D) Resources.Load("ikons/ultimate_ball", typeof (Texture2D)), new[] {30, 25, 30, 15},
			"ball_ultimate_diff", "ball_ultimate_norm", "ball_mesh9", "Longer games, \n more scores","Assets/GUI/prepare/ultimate_ball.png"));

	}

	/// <summary>
	/// Constructor assigns each parameter to the matching public field. The array is stored by
	/// reference, not copied.
	/// </summary>
	public class Ball
	{
		public string Description;
		public int[] GolEloszlas;
		public Texture2D Ikon;
		public int Price;
		public string Title;
		public string _mesh;
		public string _normal;
		public string _texture;
		public string _icon;
		public int close_score;
		public int gol_szorzo;
		public int gyorsulas;
		public int gyorsulas2;
		public int id;
		public int oldalazas;
		public float pont_szorzo;
		public int pont_tav;
		public string select;

		public Ball(int _id, int _gyorsulas, int _gyorsulas2, int _oldalazas, int _pont_tav, int _close_score, int _gol_szorzo,
			float _pont_szorzo,
			int _Price, string _Title, string _Description, Texture2D _Ikon, int[] _GolEloszlas, string __texture,
			string __normal, string __mesh, string _select, string _icon)
		{
			id = _id;
			gyorsulas = _gyorsulas;
			gyorsulas2 = _gyorsulas2;
			oldalazas = _oldalazas;
			pont_tav = _pont_tav;
			close_score = _close_score;
			gol_szorzo = _gol_szorzo;
			pont_szorzo = _pont_szorzo;
			Price = _Price;
			Title = _Title;
			Description = _Description;
			Ikon = _Ikon;
			GolEloszlas = _GolEloszlas;
			_texture = __texture;
			_normal = __normal;
			_mesh = __mesh;
			select = _select;
			// `this.` is needed because the parameter shares the field's name.
			this._icon = _icon;
		}
	}
}
