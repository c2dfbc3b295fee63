/*
 * Implements IAPHelperFactory on Android by passing each request to
 * AndroidHelper.Instance.JavaCall, with a method name from the constants below and, where needed,
 * one string argument. Purchase items go across as JSON: a single item for a buy and the whole
 * list for a product query. The iOS client sends IDs instead. The static IAP* wrappers can also be
 * called directly without an instance.
 */
using RalroRo.Extensions;
using RalroRo.Helpers;
using UnityEngine;

public class IAPHelperAndroidClient : IAPHelperFactory
{
    //IAPHelper actions
    public const string IAPSetCallbackHandlerMethodName = "IAPSetCallbackHandlerName";
    /// <summary>
    /// JavaCall receives these strings as the name of the method to call, so they must match the
    /// method names on the Java side.
    /// </summary>
    public const string IAPInitMethodName = "IAPInit";
    public const string IAPQueryProductsMethodName = "IAPQueryProducts";
    public const string IAPBuyMethodName = "IAPBuy";
    public const string IAPCancelMethodName = "IAPCancel";
    public const string IAPGetDetailsMethodName = "IAPGetDetails";
    public const string IAPRestoreMethodName = "IAPRestore";

    #region IAPHelperFactory implementation

    public void InAppBuy( PurchaseItem item )
    {
        IAPBuy( item.ToJson() );
    }

    public void InAppCancel()
    {
        IAPCancel();
    }

    public void InAppRestore()
    {
        Debug.Log( IAPRestoreMethodName );
    }

    public void InAppSetCallbackHandlerName( string callbackHandlerName )
    {
        IAPSetCallHandler( callbackHandlerName );
    }

    public void InAppInit()
    {
        IAPInit();
    }

    public void InAppQueryProducts( System.Collections.Generic.List<PurchaseItem> items )
    {
        // The full list is serialized with the ToJson extension and sent as one string argument.
        IAPQueryProducts( items.ToJson() );
    }

    #endregion

    public static void IAPInit()
    {
        AndroidHelper.Instance.JavaCall( IAPInitMethodName );
    }

    public static void IAPBuy( string inAppId )
    {
        AndroidHelper.Instance.JavaCall( IAPBuyMethodName, inAppId );
    }

    public static void IAPCancel()
    {
        AndroidHelper.Instance.JavaCall( IAPCancelMethodName );
    }

    public static void IAPSetCallHandler( string callbackHandlerName )
    {
        AndroidHelper.Instance.JavaCall( IAPSetCallbackHandlerMethodName, callbackHandlerName );
    }

    public static void IAPQueryProducts( string json )
    {
        AndroidHelper.Instance.JavaCall( IAPQueryProductsMethodName, json );
    }

    public static void IAPInitStoreWithProducts( string inAppIds )
    {
        AndroidHelper.Instance.JavaCall( IAPSetCallbackHandlerMethodName, inAppIds );
    }
}
