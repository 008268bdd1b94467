/*
 * WinRT-projected callback interface with a fixed interface GUID. An implementer supplies an async
 * operation that yields a string of upload log information.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using WinRT;
using WinRT.Interop;

namespace RuntimeBridge
{
    [global::WinRT.WindowsRuntimeType("RuntimeBridge")]
    [global::System.Runtime.InteropServices.GuidAttribute("9DEFFBA1-D2E7-5859-8AB3-3429624C5190")]
    public interface IBridgeCallback
    {
        global::Windows.Foundation.IAsyncOperation<string> GetUploadLogInfosCallbackAsync();
    }
}
