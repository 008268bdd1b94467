/*
 * Static-side WinRT interface. SetBridgeCallback takes an IBridgeCallback, and
 * GetUploadLogInfosAsync returns an async string operation.
 */
using WinRT;

namespace RuntimeBridge
{
    [global::WinRT.WindowsRuntimeType("RuntimeBridge")]
    [global::System.Runtime.InteropServices.GuidAttribute("935278FC-4DD1-57C9-ABF5-CA023B4FC79B")]
    internal interface IRuntimeClassStatics
    {
        void SetBridgeCallback(IBridgeCallback value);

        global::Windows.Foundation.IAsyncOperation<string> GetUploadLogInfosAsync();
    }
}
