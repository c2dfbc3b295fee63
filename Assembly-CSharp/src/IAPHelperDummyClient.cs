/*
 * IAPHelperFactory that only writes each request to the Unity log, with item lists as comma-joined
 * IDs such as "coins,gems". It never calls back into IAPHelper, so with this client no success or
 * failure action fires and InAppEnabled stays false.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

public class IAPHelperDummyClient : IAPHelperFactory
{
    public void InAppBuy( PurchaseItem item )
    {
        Debug.Log( "IAPBuy: " + item.ID );
    }

    public void InAppCancel()
    {
        Debug.Log( "IAPCancel" );
    }

    public void InAppRestore()
    {
        Debug.Log( "IAPRestore" );
    }

    public void InAppSetCallbackHandlerName( string callbackHandlerName )
    {
        Debug.Log( "IAPSetCallbackHandlerName: " + callbackHandlerName );
    }

    public void InAppInit()
    {
        Debug.Log( "InAppInit" );
    }

    public void InAppQueryProducts( List<PurchaseItem> items )
    {
        Debug.Log( "InAppQueryProducts: " + string.Join( ",", items.Select( s => s.ID ).ToArray() ) );
    }

    public void InAppInitStoreWithProducts( string inAppIds )
    {
        Debug.Log( "IAPInitStoreWithProducts: " + inAppIds );
    }
}
