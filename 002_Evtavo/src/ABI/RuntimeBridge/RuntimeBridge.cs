/*
 * Exposes managed implementations of three WinRT interfaces to native callers, and supplies
 * helpers that marshal projected RuntimeClass objects to and from native pointers. Each stdcall
 * entry point follows the same path: it zeroes any out-parameter, looks up the managed object
 * behind the native this-pointer, calls the managed member, and writes the result back. If an
 * exception is thrown, it records error info and returns the matching HRESULT; otherwise it
 * returns 0. The RuntimeClass struct wraps WinRT marshaling helpers for single objects and arrays,
 * and pairs each create call with a matching dispose call.
 */
#pragma warning disable 0108
#nullable enable
namespace ABI.RuntimeBridge
{
    /// <summary>
    /// The Guid is the interface ID that native callers query for.
    /// DynamicInterfaceCastableImplementation lets a native-backed object be cast to the projected
    /// interface at runtime and dispatch through this type's default implementation.
    /// </summary>
    [global::System.Runtime.InteropServices.Guid("9DEFFBA1-D2E7-5859-8AB3-3429624C5190")]
    [global::System.Runtime.InteropServices.DynamicInterfaceCastableImplementation]
    internal unsafe interface IBridgeCallback : global::RuntimeBridge.IBridgeCallback
    {
        /// <summary>
        /// This is a static field, so one vtable pointer is shared by every object exposed through
        /// this interface.
        /// </summary>
        public static nint AbiToProjectionVftablePtr;

        /// <summary>
        /// UnmanagedCallersOnly with stdcall means managed code cannot call this method directly;
        /// native code calls it through a function pointer, and the int it returns is an HRESULT.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static int Do_Abi_GetUploadLogInfosCallbackAsync_0(nint thisPtr, nint* operation)
        {
            global::Windows.Foundation.IAsyncOperation<string>? __result = null;
            *operation = 0;
            try
            {
                // Get the managed object instance.
                var ThisPtr_ = global::WinRT.ComWrappersSupport.FindObject<global::RuntimeBridge.IBridgeCallback>(thisPtr);

                // MarshalInterface.FromManaged turns the managed async operation into a native
                // interface pointer, and that pointer is what the caller receives.
                __result = ThisPtr_.GetUploadLogInfosCallbackAsync();
                *operation = global::WinRT.MarshalInterface<global::Windows.Foundation.IAsyncOperation<string>>.FromManaged(__result);
            }
            catch (global::System.Exception __exception__)
            {
                // The exception is stored as error info first, so a native caller can read its
                // details as well as the HRESULT returned on the next line.
                global::WinRT.ExceptionHelpers.SetErrorInfo(__exception__);
                return global::WinRT.ExceptionHelpers.GetHRForException(__exception__);
            }
            // Zero is S_OK and tells the caller that the out-parameter is valid.
            return 0;
        }

        /// <summary>
        /// This handles the opposite direction: the call is forwarded through the object reference
        /// registered for this interface's type handle, so a native-backed implementation is
        /// invoked.
        /// </summary>
        global::Windows.Foundation.IAsyncOperation<string> global::RuntimeBridge.IBridgeCallback.GetUploadLogInfosCallbackAsync() => IBridgeCallbackMethods.GetUploadLogInfosCallbackAsync(((global::WinRT.IWinRTObject)this).GetObjectReferenceForType(typeof(global::RuntimeBridge.IBridgeCallback).TypeHandle));
    }
}
#pragma warning disable 0108
#nullable enable
namespace ABI.RuntimeBridge
{
    [global::System.Runtime.InteropServices.Guid("8A6DDE24-5114-52D1-BC3E-56ADAC64EC5A")]
    internal unsafe interface IRuntimeClass : global::RuntimeBridge.IRuntimeClass
    {
        public static nint AbiToProjectionVftablePtr;

        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static int Do_Abi_get_MyProperty_0(nint thisPtr, int* value)
        {
            // The local starts at 0, and the out-value is reset to 0 before the try, so a failed
            // call reports 0.
            int __result = default;
            *value = default;
            try
            {
                // Get the managed object instance.
                var ThisPtr_ = global::WinRT.ComWrappersSupport.FindObject<global::RuntimeBridge.IRuntimeClass>(thisPtr);

                // The property getter runs inside the try, so an exception it throws becomes an
                // HRESULT instead of crossing into native code.
                __result = ThisPtr_.MyProperty;
                *value = __result;
            }
            catch (global::System.Exception __exception__)
            {
                global::WinRT.ExceptionHelpers.SetErrorInfo(__exception__);
                return global::WinRT.ExceptionHelpers.GetHRForException(__exception__);
            }
            return 0;
        }

        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static int Do_Abi_put_MyProperty_1(nint thisPtr, int value)
        {
            try
            {
                // Get the managed object instance.
                var ThisPtr_ = global::WinRT.ComWrappersSupport.FindObject<global::RuntimeBridge.IRuntimeClass>(thisPtr);

                // A native caller passes the int by value, and it is assigned to the managed
                // property unchanged.
                ThisPtr_.MyProperty = value;
            }
            catch (global::System.Exception __exception__)
            {
                global::WinRT.ExceptionHelpers.SetErrorInfo(__exception__);
                return global::WinRT.ExceptionHelpers.GetHRForException(__exception__);
            }
            return 0;
        }
    }
}
#pragma warning disable 0108
#nullable enable
namespace ABI.RuntimeBridge
{
    [global::System.Runtime.InteropServices.Guid("935278FC-4DD1-57C9-ABF5-CA023B4FC79B")]
    internal unsafe interface IRuntimeClassStatics : global::RuntimeBridge.IRuntimeClassStatics
    {
        public static nint AbiToProjectionVftablePtr;

        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static int Do_Abi_SetBridgeCallback_0(nint thisPtr, nint value)
        {
            try
            {
                // Get the managed object instance.
                var ThisPtr_ = global::WinRT.ComWrappersSupport.FindObject<global::RuntimeBridge.IRuntimeClassStatics>(thisPtr);

                // The native callback pointer is wrapped by MarshalInterface.FromAbi before being
                // passed on, so the managed side receives a projected IBridgeCallback.
                ThisPtr_.SetBridgeCallback(global::WinRT.MarshalInterface<global::RuntimeBridge.IBridgeCallback>.FromAbi(value));
            }
            catch (global::System.Exception __exception__)
            {
                global::WinRT.ExceptionHelpers.SetErrorInfo(__exception__);
                return global::WinRT.ExceptionHelpers.GetHRForException(__exception__);
            }
            return 0;
        }

        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static int Do_Abi_GetUploadLogInfosAsync_1(nint thisPtr, nint* operation)
        {
            // This follows the same clear-then-fill pattern as the callback entry point above; a
            // failure leaves the returned operation pointer at 0.
            global::Windows.Foundation.IAsyncOperation<string>? __result = null;
            *operation = 0;
            try
            {
                // Get the managed object instance.
                var ThisPtr_ = global::WinRT.ComWrappersSupport.FindObject<global::RuntimeBridge.IRuntimeClassStatics>(thisPtr);

                __result = ThisPtr_.GetUploadLogInfosAsync();
                *operation = global::WinRT.MarshalInterface<global::Windows.Foundation.IAsyncOperation<string>>.FromManaged(__result);
            }
            catch (global::System.Exception __exception__)
            {
                global::WinRT.ExceptionHelpers.SetErrorInfo(__exception__);
                return global::WinRT.ExceptionHelpers.GetHRForException(__exception__);
            }
            return 0;
        }
    }
}
#pragma warning disable 0108
namespace ABI.RuntimeBridge
{
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public struct RuntimeClass
    {
        /// <summary>
        /// A null object yields a null reference. The IID is fetched from GuidCatalog as a string
        /// on every call and parsed into a Guid.
        /// </summary>
        public static global::WinRT.IObjectReference CreateMarshaler(global::RuntimeBridge.RuntimeClass obj) => obj is not null ? global::WinRT.MarshalInspectable<global::RuntimeBridge.RuntimeClass>.CreateMarshaler<global::WinRT.Interop.IUnknownVftbl>(obj, new global::System.Guid(global::Evtavo.Converters.Extra.GuidCatalog.GetRuntimeClassIid()), true) : null;
        /// <summary>
        /// Unlike CreateMarshaler, there is no null check here; the value is handed straight to
        /// MarshalInspectable.CreateMarshaler2.
        /// </summary>
        public static global::WinRT.ObjectReferenceValue CreateMarshaler2(global::RuntimeBridge.RuntimeClass obj) => global::WinRT.MarshalInspectable<object>.CreateMarshaler2(obj, new global::System.Guid(global::Evtavo.Converters.Extra.GuidCatalog.GetRuntimeClassIid()), true);
        public static nint GetAbi(global::WinRT.IObjectReference value) => value is not null ? global::WinRT.MarshalInterfaceHelper<object>.GetAbi(value) : default;
        /// <summary>
        /// The native pointer is converted by the projected class's own FromAbi and then cast back
        /// to RuntimeClass.
        /// </summary>
        public static global::RuntimeBridge.RuntimeClass FromAbi(nint thisPtr) => (global::RuntimeBridge.RuntimeClass)global::RuntimeBridge.RuntimeClass.FromAbi(thisPtr);
        /// <summary>
        /// Detach hands the native reference over to the caller, who must release it, for example
        /// with DisposeAbi. A null object yields 0.
        /// </summary>
        public static nint FromManaged(global::RuntimeBridge.RuntimeClass obj) => obj is not null ? RuntimeClass.CreateMarshaler2(obj).Detach() : default;
        /// <summary>
        /// Each element is marshaled with CreateMarshaler2, so every element uses the same IID as
        /// single objects.
        /// </summary>
        public static global::WinRT.MarshalInterfaceHelper<global::RuntimeBridge.RuntimeClass>.MarshalerArray CreateMarshalerArray(global::RuntimeBridge.RuntimeClass[] array) => global::WinRT.MarshalInterfaceHelper<global::RuntimeBridge.RuntimeClass>.CreateMarshalerArray2(array, (o) => RuntimeClass.CreateMarshaler2(o));
        public static (int length, nint data) GetAbiArray(object box) => global::WinRT.MarshalInterfaceHelper<global::RuntimeBridge.RuntimeClass>.GetAbiArray(box);
        /// <summary>
        /// Each element is converted back with FromAbi from this struct.
        /// </summary>
        public static global::RuntimeBridge.RuntimeClass[] FromAbiArray(object box) => global::WinRT.MarshalInterfaceHelper<global::RuntimeBridge.RuntimeClass>.FromAbiArray(box, FromAbi);
        /// <summary>
        /// Each element is converted with FromManaged, so null elements become 0 and the other
        /// elements become detached references.
        /// </summary>
        public static (int length, nint data) FromManagedArray(global::RuntimeBridge.RuntimeClass[] array) => global::WinRT.MarshalInterfaceHelper<global::RuntimeBridge.RuntimeClass>.FromManagedArray(array, (o) => RuntimeClass.FromManaged(o));
        /// <summary>
        /// This releases a reference produced by CreateMarshaler.
        /// </summary>
        public static void DisposeMarshaler(global::WinRT.IObjectReference value) => global::WinRT.MarshalInspectable<object>.DisposeMarshaler(value);
        public static void DisposeMarshalerArray(global::WinRT.MarshalInterfaceHelper<global::RuntimeBridge.RuntimeClass>.MarshalerArray array) => global::WinRT.MarshalInterfaceHelper<global::RuntimeBridge.RuntimeClass>.DisposeMarshalerArray(array);
        /// <summary>
        /// This releases a raw pointer, such as one returned by FromManaged.
        /// </summary>
        public static void DisposeAbi(nint abi) => global::WinRT.MarshalInspectable<object>.DisposeAbi(abi);
        public static void DisposeAbiArray(object box) => global::WinRT.MarshalInspectable<object>.DisposeAbiArray(box);
    }
}
