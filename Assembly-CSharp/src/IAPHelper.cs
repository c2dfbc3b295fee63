/*
 * Connects game code to in-app purchasing. Static methods send init, product query, buy, cancel
 * and restore requests through the Android client held in factory. The native side answers by
 * calling the On* instance methods, which log and forward to the public static actions that game
 * code subscribes to. The callback target is registered in RalroRoAwake, so answers can be routed
 * here only once that has run.
 */
using System;
using System.Collections.Generic;
using RalroRo.Attributes;
using UnityEngine;

/// <summary>
/// Kept alive across scene loads. RalroRoAwake hands this object's name to the native store
/// bridge, which uses that name to route its callbacks here.
/// </summary>
[RalroRoSingleton( DontDestroyOnLoad = true )]
public class IAPHelper : RalroRoSingleton<IAPHelper>
{
    private static readonly IAPHelperFactory factory = new IAPHelperAndroidClient();

    /// <summary>
    /// Each action starts as an empty lambda so the callbacks can invoke it without a null check;
    /// RestoreCallbackHandler has no such default and stays null until assigned.
    /// </summary>
    public static Action InitSuccess = () => { };
    public static Action InitFailed = () => { };
    public static Action QueryProductsSuccess = () => { };
    public static Action QueryProductsFailed = () => { };
    public static Action<string> PurchaseSuccess = a => { };
    public static Action<string> PurchaseFailed = a => { };
    public static Action<string> PurchaseCancelled = a => { };
    public static Action RestoreCallbackHandler;
    public static bool EnableLogging = true;

    /// <summary>
    /// Set only by OnInitSuccess; until then CancelCurrentPurchase and Restore return without
    /// calling the store, while Buy and QueryProducts are not gated.
    /// </summary>
    private static bool InAppEnabled = false;

    public void OnInitSuccess( string empty )
    {
        if ( EnableLogging )
        {
            Debug.Log( "IAPHelper OnInitSuccess: " + empty );
        }

        InAppEnabled = true;
        InitSuccess();
    }

    public void OnInitFailed( string empty )
    {
        if ( EnableLogging )
        {
            Debug.Log( "IAPHelper OnInitFailed: " + empty );
        }

        InitFailed();
    }

    public void OnQueryProductsSuccess( string msg )
    {
        if ( EnableLogging )
        {
            Debug.Log( "IAPHelper OnQueryProductsSuccess: " + msg );
        }

        QueryProductsSuccess();
    }

    public void OnQueryProductsFailed( string msg )
    {
        if ( EnableLogging )
        {
            Debug.Log( "IAPHelper OnQueryProductsFailed: " + msg );
        }

        QueryProductsFailed();
    }

    public void OnPurchaseSuccess( string msg )
    {
        if ( EnableLogging )
        {
            Debug.Log( "IAPHelper OnPurchaseSuccess: " + msg );
        }

        // The raw message string is passed on unchanged to subscribers.
        PurchaseSuccess( msg );
    }

    public void OnPurchaseFailed( string msg )
    {
        if ( EnableLogging )
        {
            Debug.Log( "IAPHelper OnPurchaseFailed: " + msg );
        }

        PurchaseFailed( msg );
    }

    public void OnPurchaseCancelled( string msg )
    {
        if ( EnableLogging )
        {
            Debug.Log( "IAPHelper OnPurchaseCancelled: " + msg );
        }

        PurchaseCancelled( msg );
    }

    public override void RalroRoAwake()
    {
        base.RalroRoAwake();

        factory.InAppSetCallbackHandlerName( Instance.name );
    }

    public static void Init()
    {
        factory.InAppInit();
    }

    public static void QueryProducts( List<PurchaseItem> items = null )
    {
        // A null or empty list falls back to PurchaseSettings.GetAvailablePurchaseItems().
        factory.InAppQueryProducts( items != null && items.Count > 0 ? items : PurchaseSettings.Instance.GetAvailablePurchaseItems() );
    }

    public static void Buy( PurchaseItem item )
    {
        factory.InAppBuy( item );
    }

    public static void CancelCurrentPurchase()
    {
        if ( !InAppEnabled )
            return;

        factory.InAppCancel();
    }

    public static void Restore()
    {
        if ( !InAppEnabled )
            return;

        factory.InAppRestore();
    }

    /// <summary>
    /// Receives a native message but only logs it; no action is raised.
    /// </summary>
    public void OnIAPItemInfo( string productID )
    {
        if ( EnableLogging )
            Debug.Log( "Item info: " + productID );
    }

    public void OnIAPCancelled( string empty )
    {
        if ( EnableLogging )
            Debug.Log( "OnIAPCancelled: " + empty );
    }
}
