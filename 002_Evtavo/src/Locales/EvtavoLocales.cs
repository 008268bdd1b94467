namespace Evtavo.Locales;

/// <summary>
/// Markers that VideoView puts into its swap-chain failure messages, and the player's texts for
/// them. The texts are not shown by the code and are empty.
/// </summary>
internal static class EvtavoLocales
{
    public const string SwapChainCreationFailureInvisible = "Invisible";
    public const string SwapChainCreationFailureResize = "Resize";
    public const string SwapChainCreationFailureClosing = "Closing";
    public const string SwapChainCreationFailureInvisibleMessage = "";
    public const string SwapChainCreationFailureResizeMessage = "";
    public const string SwapChainCreationFailureClosingMessage = "";
    public const string SwapChainCreationFailureOtherMessage = "";
    public const string SwitchLibVLCSharpModeFailure = "";
    public const string SwitchLibVLCSharpModeFailureCalled = "";
}
