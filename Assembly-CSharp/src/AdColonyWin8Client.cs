using RalroRo.Advertise;
using UnityEngine;

/// <summary>
/// Advertise factory for AdColony for Windows 8 platform
/// </summary>
public class AdColonyWin8Client : IAdColonyFactory
{
    /// <summary>
    /// Calls into the Win8 code to show AdColony
    /// </summary>
    public void Show()
    {
        
    }

    /// <summary>
    /// Checks with the Win8 code to see if AdColony is available
    /// </summary>
    public bool IsAvailable()
    {
        // Always unavailable and Show does nothing, so a caller that checks IsAvailable first
        // never shows an ad here.
        return false;
    }

    /// <summary>
    /// This class doesn't receive a callback when AdColony is finished
    /// </summary>
    public bool ReceivesCallback()
    {
        return false;
    }
}
