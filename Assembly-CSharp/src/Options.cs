/*
 * Builds a lazily created singleton catalogue of shop entries: four Lives, seven Pumps, seven
 * Kerss and nine Purchases. Each entry is an Elem holding an Id, Price, Power and icon, and only
 * Purchases entries also get a title and description. The Instance getter creates the object and
 * calls Init once. Init allocates fresh arrays, fills every slot with a default Elem, then writes
 * the fixed values tier by tier. Callers should read the arrays through Instance so that they are
 * populated first.
 */
using UnityEngine;
public class Options {
	/// <summary>
	/// One catalogue entry; the meaning of Price and Power depends on which array holds it, as set
	/// in Init.
	/// </summary>
	public class Elem{
		public int Id;
		public string Title;
		public string Description;
		public Texture2D Ikon;
		public int Price;
		public int Power;
		
		/// <summary>
		/// Leaves Title, Description and Ikon null and the numbers zero until Init overwrites them;
		/// Lives, Pumps and Kerss entries never receive a Title or Description.
		/// </summary>
		public Elem()
		{
			
		}
		public Elem(int id,  int price, int power, Texture2D ikon, string title, string description)
		{
			Id=id;
			Price=price;
			Power=power;
			Ikon=ikon;
			Title=title;
			Description = description;
		}
	}
	static Options instance;
	public static Options Instance
	{
		// The first access constructs the object and runs Init before returning it, so the arrays
		// are filled by the time a caller sees them; later accesses skip both steps and return the
		// same object.
		get{
						if (instance == null){
							instance = new Options();
							instance.Init();
						}
			return instance;}
	}
	/// <summary>
	/// These initial arrays are replaced by Init, which allocates new arrays of the same sizes.
	/// </summary>
	public Elem[] Lives= new Elem[4];
	public Elem[] Pumps = new Elem[7];
	public Elem[] Kerss = new Elem[7];
	public Elem[] Purchases= new Elem[9];
	

	static int coins;
	static int wins;
	static int winsinarow;
	static int movement=2;
	static int facebooked;
	static bool Finished;
	
	/// <summary>
	/// Public and callable again; a second call allocates new arrays, so references to the old
	/// arrays held elsewhere keep pointing at the old entries.
	/// </summary>
	public void Init()
	{
		Lives= new Elem[4];
		Pumps = new Elem[7];
		Kerss = new Elem[7];
		Purchases= new Elem[9];
		// Every slot gets an object first so the indexed field assignments below never hit a null
		// element.
		for (int i=0; i<Lives.Length;i++)
			Lives[i]= new Elem();
		for (int i=0; i<Pumps.Length;i++)
			Pumps[i]= new Elem();
		for (int i=0; i<Kerss.Length;i++)
			Kerss[i]= new Elem();
		for (int i=0; i<Purchases.Length;i++)
			Purchases[i]= new Elem();
		
			// In every array the Id equals the entry's index.
			Lives[0].Id=0;
			Lives[1].Id=1;
			Lives[2].Id=2;
			Lives[3].Id=3;
			
			Pumps[0].Id=0;
			Pumps[1].Id=1;
			Pumps[2].Id=2;
			Pumps[3].Id=3;
			Pumps[4].Id=4;
			Pumps[5].Id=5;
			Pumps[6].Id=6;
			
			Kerss[0].Id=0;
			Kerss[1].Id=1;
			Kerss[2].Id=2;
			Kerss[3].Id=3;
			Kerss[4].Id=4;
			Kerss[5].Id=5;
			Kerss[6].Id=6;
			
			// Index 0 of each upgrade tier costs 0, so the first tier is free, and cost rises with
			// the index, e.g. Lives go 0, 3000, 40000, 200000.
			Lives[0].Price=0;
			Lives[1].Price=3000;
			Lives[2].Price=40000;
			Lives[3].Price=200000;

			Pumps[0].Price=0;
			Pumps[1].Price=1000;
			Pumps[2].Price=5000;
			Pumps[3].Price=10000;
			Pumps[4].Price=50000;
			Pumps[5].Price=100000;	
			Pumps[6].Price=200000;
			
			Kerss[0].Price=0;
			Kerss[1].Price=1000;
			Kerss[2].Price=5000;	
			Kerss[3].Price=50000;
			Kerss[4].Price=100000;
			Kerss[5].Price=150000;	
			Kerss[6].Price=200000;	
			
		
		
			Lives[0].Power=1;
			Lives[1].Power=2;
			Lives[2].Power=3;
			Lives[3].Power=4;
			
			// Pump Power falls as the price rises, from 6 at index 0 down to 0 at index 6, while
			// Kerss Power rises, with Kerss[2] and Kerss[3] both at 30.
			Pumps[0].Power=6;
			Pumps[1].Power=5;
			Pumps[2].Power=4;
			Pumps[3].Power=3;
			Pumps[4].Power=2;
			Pumps[5].Power=1;
		    Pumps[6].Power=0;
			
			Kerss[0].Power=7;
			Kerss[1].Power=15;
			Kerss[2].Power=30;
			Kerss[3].Power=30;
			Kerss[4].Power=45;
			Kerss[5].Power=60;
			Kerss[6].Power=200;
		

		
			// Resources.Load returns null when no asset exists at the path, so a missing texture
			// leaves Ikon null instead of failing here; all entries of one tier share a single
			// texture path.
			Lives[0].Ikon= (Texture2D)Resources.Load("ikons/life_ball",typeof(Texture2D));
			Lives[1].Ikon= (Texture2D)Resources.Load("ikons/life_ball",typeof(Texture2D));
			Lives[2].Ikon= (Texture2D)Resources.Load("ikons/life_ball",typeof(Texture2D));
			Lives[3].Ikon= (Texture2D)Resources.Load("ikons/life_ball",typeof(Texture2D));
			
			Pumps[0].Ikon= (Texture2D)Resources.Load("ikons/pump",typeof(Texture2D));
			Pumps[1].Ikon= (Texture2D)Resources.Load("ikons/pump",typeof(Texture2D));
			Pumps[2].Ikon= (Texture2D)Resources.Load("ikons/pump",typeof(Texture2D));
			Pumps[3].Ikon= (Texture2D)Resources.Load("ikons/pump",typeof(Texture2D));
			Pumps[4].Ikon= (Texture2D)Resources.Load("ikons/pump",typeof(Texture2D));
			Pumps[5].Ikon= (Texture2D)Resources.Load("ikons/pump",typeof(Texture2D));
			Pumps[6].Ikon= (Texture2D)Resources.Load("ikons/pump",typeof(Texture2D));
			
			Kerss[0].Ikon= (Texture2D)Resources.Load("ikons/turbo",typeof(Texture2D));
			Kerss[1].Ikon= (Texture2D)Resources.Load("ikons/turbo",typeof(Texture2D));
			Kerss[2].Ikon= (Texture2D)Resources.Load("ikons/turbo",typeof(Texture2D));
			Kerss[3].Ikon= (Texture2D)Resources.Load("ikons/turbo",typeof(Texture2D));
			Kerss[4].Ikon= (Texture2D)Resources.Load("ikons/turbo",typeof(Texture2D));
			Kerss[5].Ikon= (Texture2D)Resources.Load("ikons/turbo",typeof(Texture2D));
			Kerss[6].Ikon= (Texture2D)Resources.Load("ikons/turbo",typeof(Texture2D));
			


			Purchases[0].Id=0;
			Purchases[1].Id=1;
			Purchases[2].Id=2;
			Purchases[3].Id=3;
			Purchases[4].Id=4;
			Purchases[5].Id=5;
			Purchases[6].Id=6;
			Purchases[7].Id=7;	
			Purchases[8].Id=8;
				
			// Purchases use small Price values unlike the coin prices above; for coin packs Power
			// equals the coin amount in the description, e.g. Purchases[3] has Power 160000 and
			// reads "Gives 160 000 Coins", while packs that give no coins keep Power 0.
			Purchases[0].Price=0;
			Purchases[1].Price=0;
			Purchases[2].Price=0;
			Purchases[3].Price=6;
			Purchases[4].Price=6;
			Purchases[5].Price=33;
			Purchases[6].Price=33;
			Purchases[7].Price=42;
			Purchases[8].Price=55;
			
			Purchases[0].Power=75000;
			Purchases[1].Power=0;
			Purchases[2].Power=0;
			Purchases[3].Power=160000;
			Purchases[4].Power=0;
			Purchases[5].Power=0;
			Purchases[6].Power=450000;
			Purchases[7].Power=650000;	
			Purchases[8].Power=0;
		
		
			Purchases[0].Title="Starter Pack";
			Purchases[1].Title="Remove AD";
			Purchases[2].Title="Coin Doubler";
			Purchases[3].Title="Medium Pack";
			Purchases[4].Title="Life Pack";
			Purchases[5].Title="Ball Pack";
			Purchases[6].Title="Mega Pack";
			Purchases[7].Title="Giga Pack";	
			Purchases[8].Title="All you want";
			
			Purchases[0].Description="75 000 Coins for a neat start.";
			Purchases[1].Description="Removes Advertisements.";
			Purchases[2].Description="Doubles the coins earned.";
			Purchases[3].Description="Gives 160 000 Coins.";
			Purchases[4].Description="Gives All 4 lives.";
			Purchases[5].Description="Unlocks all the balls.";
			Purchases[6].Description="Gives 450 000 Coins.";
			Purchases[7].Description="Gives 650 000 Coins.";	
			Purchases[8].Description="Unlocks everything.";
			
			Purchases[0].Ikon= (Texture2D)Resources.Load("ikons/starter_pack_new",typeof(Texture2D));
			Purchases[1].Ikon= (Texture2D)Resources.Load("ikons/no_ad",typeof(Texture2D));
			Purchases[2].Ikon= (Texture2D)Resources.Load("ikons/double_coin",typeof(Texture2D));
			Purchases[3].Ikon= (Texture2D)Resources.Load("ikons/starter_pack",typeof(Texture2D));
			Purchases[4].Ikon= (Texture2D)Resources.Load("ikons/life_ball",typeof(Texture2D));
			Purchases[5].Ikon= (Texture2D)Resources.Load("ikons/all_ball",typeof(Texture2D));
			Purchases[6].Ikon= (Texture2D)Resources.Load("ikons/mega_pack",typeof(Texture2D));
			Purchases[7].Ikon= (Texture2D)Resources.Load("ikons/giga_pack",typeof(Texture2D));
			Purchases[8].Ikon= (Texture2D)Resources.Load("ikons/unlock_everything",typeof(Texture2D));

			movement=1;
			
			Finished=true;
	}

}
