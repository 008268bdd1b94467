/*
 * Wraps a native Windows Runtime DispatchAdapter object and exposes it to managed code as the
 * WebView2 ICoreWebView2DispatchAdapter interface. Construction, FromAbi, equality by native
 * pointer and COM interface queries follow the same pattern as Class, with _inner narrowed to
 * IDispatchAdapter. WrapNamedObject, WrapObject, UnwrapObject and Clean each forward to the
 * matching ABI helper. They do this through a second reference for the WebView2 interface, which
 * is queried from the native object on first use and then cached. Each explicit interface member
 * calls its public counterpart, so both call paths share one implementation.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Web.WebView2.Core;
using WinRT;
using WinRT.Interop;

namespace WinRTAdapter;

[WindowsRuntimeType("WinRTAdapter")]
[ProjectedRuntimeClass("_default")]
[ObjectReferenceWrapper("_inner")]
public sealed class DispatchAdapter : ICoreWebView2DispatchAdapter, ICustomQueryInterface, IWinRTObject
{
    private IObjectReference _inner = null;
    /// <summary>
    /// Holds the WebView2 interface view of the native object; it stays null until the first
    /// forwarded call builds it.
    /// </summary>
    private IObjectReference ___objRef_global__Microsoft_Web_WebView2_Core_ICoreWebView2DispatchAdapter;
    private ConcurrentDictionary<RuntimeTypeHandle, IObjectReference> _queryInterfaceCache;
    private ConcurrentDictionary<RuntimeTypeHandle, object> _additionalTypeData;

    private IntPtr ThisPtr => _inner == null ? ((IWinRTObject)this).NativeObject.ThisPtr : _inner.ThisPtr;

    private IObjectReference _objRef_global__WinRTAdapter_IDispatchAdapter => _inner;

    private IObjectReference Make___objRef_global__Microsoft_Web_WebView2_Core_ICoreWebView2DispatchAdapter()
    {
        // The interface query runs before the exchange, so two racing first calls may each build a
        // reference, but only the first one stored is kept and both return it.
        Interlocked.CompareExchange(
            ref ___objRef_global__Microsoft_Web_WebView2_Core_ICoreWebView2DispatchAdapter,
            ((IWinRTObject)this).NativeObject.As<IUnknownVftbl>(typeof(ICoreWebView2DispatchAdapter).GUID),
            null);
        return ___objRef_global__Microsoft_Web_WebView2_Core_ICoreWebView2DispatchAdapter;
    }

    /// <summary>
    /// After the first call this reads the cached field without another query.
    /// </summary>
    private IObjectReference _objRef_global__Microsoft_Web_WebView2_Core_ICoreWebView2DispatchAdapter =>
        ___objRef_global__Microsoft_Web_WebView2_Core_ICoreWebView2DispatchAdapter
        ?? Make___objRef_global__Microsoft_Web_WebView2_Core_ICoreWebView2DispatchAdapter();

    private IDispatchAdapter _default => null;

    public DispatchAdapter()
        : this(ActivationFactory<DispatchAdapter>.ActivateInstance<IUnknownVftbl>())
    {
        // Runs after the chained constructor, so _inner is set before the pointer is registered.
        ComWrappersSupport.RegisterObjectForInterface(this, ThisPtr);
        ComWrappersHelper.Init(_inner, false);
    }

    internal DispatchAdapter(IObjectReference objRef)
    {
        // Only the IDispatchAdapter view is kept here; the WebView2 view is queried from it later
        // on demand, because NativeObject returns _inner.
        _inner = objRef.As(typeof(IDispatchAdapter).GUID);
    }

    public static DispatchAdapter FromAbi(IntPtr thisPtr)
    {
        // IntPtr.Zero yields null, so callers must handle a null result.
        if (thisPtr == IntPtr.Zero)
            return null;

        return MarshalInspectable<DispatchAdapter>.FromAbi(thisPtr);
    }

    /// <summary>
    /// Equality is by native pointer; a null operand counts as IntPtr.Zero, so two nulls compare
    /// equal.
    /// </summary>
    public static bool operator ==(DispatchAdapter x, DispatchAdapter y) =>
        (x is null ? IntPtr.Zero : x.ThisPtr) == (y is null ? IntPtr.Zero : y.ThisPtr);

    public static bool operator !=(DispatchAdapter x, DispatchAdapter y) => !(x == y);

    public bool Equals(DispatchAdapter other) => this == other;

    public override bool Equals(object obj) => obj is DispatchAdapter that && this == that;

    public override int GetHashCode() => ThisPtr.GetHashCode();

    bool IWinRTObject.HasUnwrappableNativeObject => true;

    IObjectReference IWinRTObject.NativeObject => _inner;

    private ConcurrentDictionary<RuntimeTypeHandle, IObjectReference> MakeQueryInterfaceCache()
    {
        // Only the first dictionary stored survives a race, and every caller gets that one.
        Interlocked.CompareExchange(ref _queryInterfaceCache, new ConcurrentDictionary<RuntimeTypeHandle, IObjectReference>(), null);
        return _queryInterfaceCache;
    }

    ConcurrentDictionary<RuntimeTypeHandle, IObjectReference> IWinRTObject.QueryInterfaceCache =>
        _queryInterfaceCache ?? MakeQueryInterfaceCache();

    private ConcurrentDictionary<RuntimeTypeHandle, object> MakeAdditionalTypeData()
    {
        Interlocked.CompareExchange(ref _additionalTypeData, new ConcurrentDictionary<RuntimeTypeHandle, object>(), null);
        return _additionalTypeData;
    }

    ConcurrentDictionary<RuntimeTypeHandle, object> IWinRTObject.AdditionalTypeData =>
        _additionalTypeData ?? MakeAdditionalTypeData();

    /// <summary>
    /// Whichever of the four forwarding methods runs first pays for the WebView2 interface query.
    /// </summary>
    public object WrapNamedObject(string name, ICoreWebView2DispatchAdapter adapter) =>
        ABI.Microsoft.Web.WebView2.Core.ICoreWebView2DispatchAdapterMethods.WrapNamedObject(
            _objRef_global__Microsoft_Web_WebView2_Core_ICoreWebView2DispatchAdapter, name, adapter);

    object ICoreWebView2DispatchAdapter.WrapNamedObject(string name, ICoreWebView2DispatchAdapter adapter) =>
        WrapNamedObject(name, adapter);

    public object WrapObject(object unwrapped, ICoreWebView2DispatchAdapter adapter) =>
        ABI.Microsoft.Web.WebView2.Core.ICoreWebView2DispatchAdapterMethods.WrapObject(
            _objRef_global__Microsoft_Web_WebView2_Core_ICoreWebView2DispatchAdapter, unwrapped, adapter);

    object ICoreWebView2DispatchAdapter.WrapObject(object unwrapped, ICoreWebView2DispatchAdapter adapter) =>
        WrapObject(unwrapped, adapter);

    public object UnwrapObject(object wrapped) =>
        ABI.Microsoft.Web.WebView2.Core.ICoreWebView2DispatchAdapterMethods.UnwrapObject(
            _objRef_global__Microsoft_Web_WebView2_Core_ICoreWebView2DispatchAdapter, wrapped);

    object ICoreWebView2DispatchAdapter.UnwrapObject(object wrapped) => UnwrapObject(wrapped);

    public void Clean() =>
        ABI.Microsoft.Web.WebView2.Core.ICoreWebView2DispatchAdapterMethods.Clean(
            _objRef_global__Microsoft_Web_WebView2_Core_ICoreWebView2DispatchAdapter);

    void ICoreWebView2DispatchAdapter.Clean() => Clean();

    private bool IsOverridableInterface(Guid iid) => false;

    CustomQueryInterfaceResult ICustomQueryInterface.GetInterface(ref Guid iid, out IntPtr ppv)
    {
        ppv = IntPtr.Zero;
        // IInspectable is left to the runtime's default handling, and no IID is treated as
        // overridable here.
        if (IsOverridableInterface(iid) || InterfaceIIDs.IInspectable_IID == iid)
            return CustomQueryInterfaceResult.NotHandled;

        // Any other IID is answered by the native object when its query succeeds; otherwise the
        // runtime falls back to its own handling.
        if (((IWinRTObject)this).NativeObject.TryAs(iid, out ppv) >= 0)
            return CustomQueryInterfaceResult.Handled;

        return CustomQueryInterfaceResult.NotHandled;
    }
}
