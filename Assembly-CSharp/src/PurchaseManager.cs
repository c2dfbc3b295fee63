/*
 * Shows a confirmation panel for buying an item with in-game coins and, when the player lacks the
 * coins, offers a real-money coin purchase through IAPHelper instead. Buy fills the panel, pauses
 * the game and takes input. OK or Cancel hides the panel and passes the choice to
 * OnPurchaseCallback. The coin path deducts Price and reports true to the caller. The cash path
 * first queries the "coins" product, then buys it, and reports through the purchase handlers. The
 * static buyWithCash, Price and CurrentCallBack carry the request between these steps, and each
 * handler unsubscribes its own event group before acting.
 */
using UnityEngine;
using RalroRo.Attributes;
using RalroRo.Extensions;
using System;
using System.Collections.Generic;

[RalroRoSingleton (LoadFromPrefab = true)]	
public class PurchaseManager : RalroRoSingleton <PurchaseManager>
{
	public delegate void CallBackHandler (bool l);
	/// <summary>
	/// Receives the outcome of the current request; every path checks it for null before calling
	/// it.
	/// </summary>
	public static CallBackHandler CurrentCallBack;
	
	public CyriTiaGUIPanel panel;
	
	/// <summary>
	/// Chooses the branch OnPurchaseCallback takes on confirmation: false deducts coins, true
	/// starts the store purchase.
	/// </summary>
	private static bool buyWithCash = false;
	/// <summary>
	/// Set only on the coin path and deducted later, so it must hold the price shown in the
	/// confirmation message.
	/// </summary>
	private static int Price = 0;
	
	/// <summary>
	/// Undoes Buy's setup in reverse: it releases input, deactivates the panel and resumes the game
	/// that Buy paused.
	/// </summary>
	public static void Hide ()
	{
		InputManager.Remove (PurchaseManager.Instance.panel);
		PurchaseManager.Instance.SetActive (false);
		GameManager.Resume ();
		PurchaseManager.Instance.panel.SetVisible (false, true);
	}
	
	void OnButtonOK (string name)
	{
		Hide ();
		OnPurchaseCallback (true);
	}
	
	void OnButtonCancel (string name)
	{
		Hide ();
		OnPurchaseCallback (false);
	}
	
	/// <summary>
	/// Both buttons are hit-tested on each panel click; the button under the pointer decides
	/// whether true or false reaches OnPurchaseCallback.
	/// </summary>
	void OnClick (CyriTiaGUIPanel p, Vector2 mousePos, EventType mouseEvent)
	{
		panel ["Background"]["OK"].HitTest (mousePos, OnButtonOK);
		panel ["Background"]["Cancel"].HitTest (mousePos, OnButtonCancel);
	}
	
	/// <summary>
	/// Skips the confirmation panel and goes straight to the store purchase with no caller to
	/// notify.
	/// </summary>
	public static void BuyCoin ()
	{
		buyWithCash = true;
		CurrentCallBack = null;
		OnPurchaseCallback (true);
	}
	
	/// <summary>
	/// If coins cover the price, for example 500 coins and price 300, the coin confirmation is
	/// shown; with 200 coins the not-enough-gold message is shown and confirming switches to the
	/// cash path.
	/// </summary>
	public static void Buy (int price, CallBackHandler callback)
	{
		Analytics.LogButtonPressed ("Buy", "PanelShow");
		if(price <= UserData.Instance.Coins)
		{
			// The price is stored only here, because the cash path never deducts coins.
			Price = price;
			buyWithCash = false;
			CurrentCallBack = callback;
			Instance.SetActive (true);
			Instance.panel.SetVisible (true, true);
			
			Instance.panel["Background"]["Message"]
					.SetText (LanguageManager.Get ("this_item_costs").Replace ("@price", price.ToString ()));
			GameManager.Pause ();
			
			InputManager.AddToTop (Instance.panel, Instance.OnClick);
		}
		else
		{
			buyWithCash = true;
			CurrentCallBack = callback;
			Instance.SetActive (true);
			Instance.panel.SetVisible (true, true);
			Instance.panel["Background"]["Message"]
					.SetText (LanguageManager.Get ("not_enought_gold_message").Replace ("@price", price.ToString ()));
			GameManager.Pause ();
			
			InputManager.AddToTop (Instance.panel, Instance.OnClick);
		}
	}
	
	/// <summary>
	/// Called after Hide has resumed the game, so the cash branch pauses it again for the length of
	/// the store flow.
	/// </summary>
	static void OnPurchaseCallback (bool l)
	{
		Debug.Log ("OnPurchaseCallback");
		if(l)
		{
			if(!buyWithCash)
			{
				Analytics.LogEvent ("Buy","OnPurchaseCallback - Coin");
				// Coins are deducted before the caller hears true, so the callback already sees
				// the new balance.
				UserData.Instance.Coins -= Price;
				if(CurrentCallBack != null)
				{
					CurrentCallBack (true);
				}
			}
			else
			{
				GameManager.Pause ();
				
				// The query handlers are added before the query starts, so a result that arrives
				// right away is still caught.
				IAPHelper.QueryProductsSuccess += OnSpoofSuccess;
				IAPHelper.QueryProductsFailed += OnSpoofFailed;
				IAPHelper.QueryProducts (new List <PurchaseItem> (){PurchaseSettings.Instance.GetPurchaseItemFromName ("coins")});
				
				Analytics.LogEvent ("Buy","PurchaseRequest");
				// This popup can be cancelled, which routes to OnProcessCancel while the product
				// query is pending.
				PopUpWindow.Show (
					new PopUpWindow.Window ()
					{
						cancelButton = true,
						Message = "Processing...",
						callback = OnProcessCancel
					});
			}
		}
		else
		{
			if(CurrentCallBack != null)
			{
				CurrentCallBack (false);
			}
		}
	}
	
	/// <summary>
	/// On a successful query the cancellable popup is swapped for one without a cancel button, and
	/// the purchase handlers are subscribed before IAPHelper.Buy is called.
	/// </summary>
	static void OnSpoofSuccess ()
	{
		IAPHelper.QueryProductsSuccess -= OnSpoofSuccess;
		IAPHelper.QueryProductsFailed -= OnSpoofFailed;
		PopUpWindow.Hide ();
		
		PopUpWindow.Show (
			new PopUpWindow.Window ()
			{
				Message = "Processing..."
			});
		
		IAPHelper.PurchaseSuccess += OnCoinsBuySuccess;
		IAPHelper.PurchaseFailed += OnCoinsBuyFailed;
		IAPHelper.PurchaseCancelled += OnCoinsBuyCancelled;

		IAPHelper.Buy (PurchaseSettings.Instance.GetPurchaseItemFromName ("coins"));
	}
	
	/// <summary>
	/// Resumes the game, tells the caller false, and shows a connection error in place of the
	/// processing popup.
	/// </summary>
	static void OnSpoofFailed ()
	{
		IAPHelper.QueryProductsSuccess -= OnSpoofSuccess;
		IAPHelper.QueryProductsFailed -= OnSpoofFailed;
		GameManager.Resume ();
		
		PopUpWindow.Hide ();
		if(CurrentCallBack != null)
		{
			CurrentCallBack (false);
		}
		PopUpWindow.Show (
			new PopUpWindow.Window ()
			{
				cancelButton = true,
				Message = "Connection failed.",
			});
	}
	
	/// <summary>
	/// Unsubscribes only the query handlers, because the purchase handlers are not yet subscribed
	/// while this popup is shown.
	/// </summary>
	static void OnProcessCancel (bool l)
	{
		IAPHelper.QueryProductsSuccess -= OnSpoofSuccess;
		IAPHelper.QueryProductsFailed -= OnSpoofFailed;
		
		GameManager.Resume ();
		if(CurrentCallBack != null)
		{
			CurrentCallBack (false);
		}
	}
	
	/// <summary>
	/// Each purchase outcome removes all three purchase handlers first, so a later purchase cannot
	/// trigger them again.
	/// </summary>
	static void OnCoinsBuySuccess (string id)
	{
		IAPHelper.PurchaseSuccess -= OnCoinsBuySuccess;
		IAPHelper.PurchaseFailed -= OnCoinsBuyFailed;
		IAPHelper.PurchaseCancelled -= OnCoinsBuyCancelled;
		GameManager.Resume ();
		
		// Only the "coins" product grants coins and sets ad-free; any other id just closes the
		// popup. Either way the caller's callback receives false.
		if(id == "coins")
		{
			Analytics.LogEvent ("Buy","OnCoinsBuySuccess - Cash with id: " + id);
			UserData.AddCoins (75000);
			UserData.SetAdFree ();
			
			PopUpWindow.Hide ();
			if(CurrentCallBack != null)
			{
				CurrentCallBack (false);
			}
			PopUpWindow.Show (
				new PopUpWindow.Window ()
				{
					cancelButton = true,
					Message = "Purchase Successful. Thank you for support.",
				});
		}
		else
		{
			PopUpWindow.Hide ();
			if(CurrentCallBack != null)
			{
				CurrentCallBack (false);
			}
		}
	}
	
	/// <summary>
	/// Shows the same failure message as the cancelled case, after resuming the game and telling
	/// the caller false.
	/// </summary>
	static void OnCoinsBuyFailed (string id)
	{
		IAPHelper.PurchaseSuccess -= OnCoinsBuySuccess;
		IAPHelper.PurchaseFailed -= OnCoinsBuyFailed;
		IAPHelper.PurchaseCancelled -= OnCoinsBuyCancelled;
		GameManager.Resume ();
		
		PopUpWindow.Hide ();
		if(CurrentCallBack != null)
		{
			CurrentCallBack (false);
		}
		
		Analytics.LogEvent ("Buy","OnCoinsBuyFailed - Cash");
		PopUpWindow.Show (
			new PopUpWindow.Window ()
			{
				cancelButton = true,
				Message = "Purchase Failed.",
			});
	}
	
	/// <summary>
	/// Handled the same way as a failure, but logged under a separate analytics event.
	/// </summary>
	static void OnCoinsBuyCancelled (string id)
	{
		IAPHelper.PurchaseSuccess -= OnCoinsBuySuccess;
		IAPHelper.PurchaseFailed -= OnCoinsBuyFailed;
		IAPHelper.PurchaseCancelled -= OnCoinsBuyCancelled;
		GameManager.Resume ();
		
		PopUpWindow.Hide ();
		if(CurrentCallBack != null)
		{
			CurrentCallBack (false);
		}
		
		Analytics.LogEvent ("Buy","OnCoinsBuyCancelled - Cash");
		PopUpWindow.Show (
			new PopUpWindow.Window ()
			{
				cancelButton = true,
				Message = "Purchase Failed.",
			});
	}
}
