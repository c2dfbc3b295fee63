using System.Collections.Generic;

/// <summary>
/// A platform's store bridge, which IAPHelper calls.
/// </summary>
public interface IAPHelperFactory
{
    void InAppBuy( PurchaseItem item );

    void InAppCancel();

    void InAppRestore();

    void InAppSetCallbackHandlerName( string callbackHandlerName );

    void InAppInit();

    void InAppQueryProducts( List<PurchaseItem> items );
}
