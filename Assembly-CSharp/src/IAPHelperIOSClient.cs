/*
 * Implements IAPHelperFactory on iOS through native functions bound with DllImport("__Internal"),
 * so they are linked into the app binary rather than loaded from a separate library. Buy sends
 * only the item ID. A product query becomes one comma-joined ID string passed to
 * IAPInitStoreWithProducts.
 */
using System.Linq;
using System.Runtime.InteropServices;

public class IAPHelperIOSClient : IAPHelperFactory
{
    #region IncoperateFunctions
    #region IAPHelper actions
    [DllImport( "__Internal" )]
    static extern void _IAPSetCallbackHandlerName( string handlerName );

    [DllImport( "__Internal" )]
    static extern void IAPBuy( string iApID );

    [DllImport( "__Internal" )]
    static extern void IAPCancel();

    [DllImport( "__Internal" )]
    static extern void IAPRestore();

    [DllImport( "__Internal" )]
    static extern void IAPInitStoreWithProducts( string ids );
    #endregion
    #endregion

    #region IAPHelperFactory implementation

    public void InAppBuy( PurchaseItem item )
    {
        IAPBuy( item.ID );
    }

    public void InAppCancel()
    {
        IAPCancel();
    }

    public void InAppRestore()
    {
        IAPRestore();
    }

    public void InAppSetCallbackHandlerName( string callbackHandlerName )
    {
        _IAPSetCallbackHandlerName( callbackHandlerName );
    }

    public void InAppInit()
    {
        UnityEngine.Debug.Log( "InAppInit" );
    }

    public void InAppQueryProducts( System.Collections.Generic.List<PurchaseItem> items )
    {
        UnityEngine.Debug.Log( "InAppQueryProducts: " + string.Join( ",", items.Select( s => s.ID ).ToArray() ) );
        // Items with IDs "coins" and "gems" become the single argument "coins,gems"; the same
        // string is built twice, once for the log line.
        IAPInitStoreWithProducts( string.Join( ",", items.Select( s => s.ID ).ToArray() ) );
    }

    public void InAppInitStoreWithProducts( string inAppIds )
    {
        IAPInitStoreWithProducts( inAppIds );
    }

    #endregion
}
