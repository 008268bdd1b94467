/*
 * Turns a native callback object into a managed IAsyncOperation<string>: the vtable call writes a
 * raw interface pointer into an out parameter, which is wrapped and then released.
 */
#nullable enable
namespace ABI.RuntimeBridge
{
    /// <summary>
    /// Calls IBridgeCallback on a native object through its vtable: slot 6 is the first method
    /// after IInspectable.
    /// </summary>
    internal static class IBridgeCallbackMethods
    {
        public static unsafe global::Windows.Foundation.IAsyncOperation<string> GetUploadLogInfosCallbackAsync(global::WinRT.IObjectReference _obj)
        {
            var thisPtr = _obj.ThisPtr;
            nint __retval = default;
            try
            {
                // A failing HRESULT throws here, before any wrapping is attempted.
                global::WinRT.ExceptionHelpers.ThrowExceptionForHR((*(delegate* unmanaged[Stdcall]<nint, nint*, int>**)thisPtr)[6](thisPtr, &__retval));
                return global::WinRT.MarshalInterface<global::Windows.Foundation.IAsyncOperation<string>>.FromAbi(__retval);
            }
            finally
            {
                // Runs whether the call or the wrapping succeeded or threw, releasing the raw
                // reference the out parameter received.
                global::WinRT.MarshalInterface<global::Windows.Foundation.IAsyncOperation<string>>.DisposeAbi(__retval);
            }
        }
    }
}
