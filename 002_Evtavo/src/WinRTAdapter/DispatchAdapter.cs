/*
 * Wraps a native object reference as a managed class that implements the WebView2 dispatch adapter
 * interface by forwarding each adapter call to native code. Construction obtains the inner
 * reference, then registers the instance with the COM wrapper support and initialises the helper
 * on that reference. The interface reference used by the four adapter methods, the query-interface
 * cache and the additional type data are each created lazily on first use and shared across
 * threads. Equality and hashing compare native pointers, and COM interface queries are answered
 * from the native object, except the primary interface, which is left to the runtime.
 */
using XamlBindings;
using Evtavo.Converters.Extra;
using Microsoft.Web.WebView2.Core;
using System;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using System.Runtime.Versioning;
using WinRT;

namespace WinRTAdapter
{
    [global::WinRT.WindowsRuntimeTypeAttribute("WinRTAdapter")]
    [global::WinRT.ProjectedRuntimeClassAttribute("_default")]
    [global::WinRT.ObjectReferenceWrapperAttribute("_inner")]
    public sealed partial class DispatchAdapter : global::Microsoft.Web.WebView2.Core.ICoreWebView2DispatchAdapter, global::System.Runtime.InteropServices.ICustomQueryInterface, WinRT.IWinRTObject, System.Runtime.InteropServices.IDynamicInterfaceCastable, IUnmanagedVirtualMethodTableProvider
    {
        private global::System.IntPtr ThisPtr => _inner is null 
            ? ((WinRT.IWinRTObject)this).NativeObject.ThisPtr 
            : _inner.ThisPtr;

        private WinRT.IObjectReference _objRef_global__WinRTAdapter_IDispatchAdapter => _inner;

        private IObjectReference Make___objRef_global__Microsoft_Web_WebView2_Core_ICoreWebView2DispatchAdapter()
        {
            // CompareExchange stores the new reference only if the field is still null, so when
            // two threads race, the first store wins and the other result is discarded. The field
            // is then read back so every caller gets that same instance. The As call still runs on
            // each racing thread.
            global::System.Threading.Interlocked.CompareExchange(ref ___objRef_global__Microsoft_Web_WebView2_Core_ICoreWebView2DispatchAdapter, ((WinRT.IWinRTObject)this).NativeObject.As<global::WinRT.Interop.IUnknownVftbl>(new global::System.Guid(GuidCatalog.a())), null);
            return ___objRef_global__Microsoft_Web_WebView2_Core_ICoreWebView2DispatchAdapter;
        }
        /// <summary>
        /// The field is read first, so the As query runs only until one reference has been stored.
        /// </summary>
        private WinRT.IObjectReference _objRef_global__Microsoft_Web_WebView2_Core_ICoreWebView2DispatchAdapter => ___objRef_global__Microsoft_Web_WebView2_Core_ICoreWebView2DispatchAdapter ?? Make___objRef_global__Microsoft_Web_WebView2_Core_ICoreWebView2DispatchAdapter();

        private global::WinRTAdapter.IDispatchAdapter _default => null;

        /// <summary>
        /// Chaining to the internal constructor sets _inner before the body runs, which ThisPtr
        /// depends on. Registration and helper initialisation therefore see the pointer of the
        /// newly obtained reference.
        /// </summary>
        public DispatchAdapter() : this(ObjectReferenceFactory<DispatchAdapter>.B<WinRT.Interop.IUnknownVftbl>())
        {
            ComWrappersSupport.RegisterObjectForInterface(this, ThisPtr);
            ComWrappersHelper.Init(_inner, false);
        }

        /// <summary>
        /// A zero pointer yields null, the default of this reference type, without calling the
        /// marshaller. Any other pointer goes through MarshalInspectable and is cast to this class.
        /// </summary>
        public static DispatchAdapter FromAbi(nint thisPtr) => thisPtr != IntPtr.Zero ? (DispatchAdapter)WinRT.MarshalInspectable<WinRTAdapter.DispatchAdapter>.FromAbi(thisPtr) : default;

        internal DispatchAdapter(IObjectReference objRef)
        {
            // The incoming reference is queried for the interface whose GUID GuidCatalog.B
            // supplies, and the result becomes the single inner reference used by ThisPtr and
            // NativeObject.
            _inner = objRef.As(new global::System.Guid(GuidCatalog.B()));
        }

        /// <summary>
        /// Two wrappers are equal when they hold the same native pointer. A null side counts as
        /// IntPtr.Zero, so null == null is true and null == instance is false. GetHashCode also
        /// hashes ThisPtr, so equal objects hash alike.
        /// </summary>
        public static bool operator ==(DispatchAdapter x, DispatchAdapter y) => (x?.ThisPtr ?? global::System.IntPtr.Zero) == (y?.ThisPtr ?? global::System.IntPtr.Zero);

        public static bool operator !=(DispatchAdapter x, DispatchAdapter y) => !(x == y);

        /// <summary>
        /// Determines whether the specified System.Object is equal to the current System.Object.
        /// </summary>
        public bool Equals(DispatchAdapter other) => this == other;

        /// <summary>
        /// Determines whether the specified System.Object is equal to the current System.Object.
        /// </summary>
        public override bool Equals(object obj) => obj is DispatchAdapter that ? this == that : false;

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        public override int GetHashCode() => ThisPtr.GetHashCode();

        bool global::WinRT.IWinRTObject.HasUnwrappableNativeObject => true;

        /// <summary>
        /// Returning _inner means IWinRTObject consumers, ThisPtr and GetInterface all work through
        /// the reference set in the constructor.
        /// </summary>
        global::WinRT.IObjectReference global::WinRT.IWinRTObject.NativeObject => _inner;
        private ConcurrentDictionary<RuntimeTypeHandle, IObjectReference> MakeQueryInterfaceCache()
        {
            // The same first-store-wins pattern as the interface reference, so one cache
            // dictionary is shared by all callers.
            global::System.Threading.Interlocked.CompareExchange(ref _queryInterfaceCache, new ConcurrentDictionary<RuntimeTypeHandle, IObjectReference>(), null);
            return _queryInterfaceCache;
        }
        
        ConcurrentDictionary<RuntimeTypeHandle, IObjectReference> global::WinRT.IWinRTObject.QueryInterfaceCache => _queryInterfaceCache ?? MakeQueryInterfaceCache();
        private ConcurrentDictionary<RuntimeTypeHandle, object> MakeAdditionalTypeData()
        {
            // The same first-store-wins pattern, giving one shared dictionary for additional type
            // data.
            global::System.Threading.Interlocked.CompareExchange(ref _additionalTypeData, new ConcurrentDictionary<RuntimeTypeHandle, object>(), null);
            return _additionalTypeData;
        }
        
        ConcurrentDictionary<RuntimeTypeHandle, object> global::WinRT.IWinRTObject.AdditionalTypeData => _additionalTypeData ?? MakeAdditionalTypeData();  
#nullable enable

        public object WrapNamedObject(string name, ICoreWebView2DispatchAdapter adapter)
        {
            // Forwards to the ABI helper through the lazily created interface reference, so the
            // first adapter call of any of the four methods pays for the As query.
            return global::ABI.Microsoft.Web.WebView2.Core.ICoreWebView2DispatchAdapterMethods.WrapNamedObject(_objRef_global__Microsoft_Web_WebView2_Core_ICoreWebView2DispatchAdapter, name, adapter);
        }
        /// <summary>
        /// The explicit interface members forward to the public methods, so both call paths reach
        /// the same native call.
        /// </summary>
        object global::Microsoft.Web.WebView2.Core.ICoreWebView2DispatchAdapter.WrapNamedObject(string name, ICoreWebView2DispatchAdapter adapter) => WrapNamedObject(name, adapter);

        public object WrapObject(object unwrapped, ICoreWebView2DispatchAdapter adapter)
        {
            return global::ABI.Microsoft.Web.WebView2.Core.ICoreWebView2DispatchAdapterMethods.WrapObject(_objRef_global__Microsoft_Web_WebView2_Core_ICoreWebView2DispatchAdapter, unwrapped, adapter);
        }
        object global::Microsoft.Web.WebView2.Core.ICoreWebView2DispatchAdapter.WrapObject(object unwrapped, ICoreWebView2DispatchAdapter adapter) => WrapObject(unwrapped, adapter);

        public object UnwrapObject(object wrapped)
        {
            return global::ABI.Microsoft.Web.WebView2.Core.ICoreWebView2DispatchAdapterMethods.UnwrapObject(_objRef_global__Microsoft_Web_WebView2_Core_ICoreWebView2DispatchAdapter, wrapped);
        }
        object global::Microsoft.Web.WebView2.Core.ICoreWebView2DispatchAdapter.UnwrapObject(object wrapped) => UnwrapObject(wrapped);

        public void Clean()
        {
            global::ABI.Microsoft.Web.WebView2.Core.ICoreWebView2DispatchAdapterMethods.Clean(_objRef_global__Microsoft_Web_WebView2_Core_ICoreWebView2DispatchAdapter);
        }
        void global::Microsoft.Web.WebView2.Core.ICoreWebView2DispatchAdapter.Clean() => Clean();

        /// <summary>
        /// Returns false for every iid, so only the PrimaryIid comparison below can trigger the
        /// early NotHandled.
        /// </summary>
        private bool IsOverridableInterface(in Guid iid) => false;
        global::System.Runtime.InteropServices.CustomQueryInterfaceResult global::System.Runtime.InteropServices.ICustomQueryInterface.GetInterface(ref global::System.Guid iid, out nint ppv)
        {
            // ppv is zeroed first so that every NotHandled return leaves it at zero.
            ppv = global::System.IntPtr.Zero;
            if (IsOverridableInterface(iid) || iid == KnownInterfaceIds.PrimaryIid)
            {
                // If a projected interface is a static or overridable interface, we need to let the CCW handle
                // querying for the requested interface as those interfaces do not derive from IInspectable.
                // If we handled the query, we would incorrectly return the native WinRT object (default interface).
                return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.NotHandled;
            }
            // TryAs returns an HRESULT, and any non-negative value means success, with ppv holding
            // the native interface. On failure NotHandled lets the runtime continue its own
            // lookup.
            if (((WinRT.IWinRTObject)this).NativeObject.TryAs(iid, out ppv) >= 0)
            {
                return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.Handled;
            }
            return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.NotHandled;
        }
    }
}
#nullable restore
