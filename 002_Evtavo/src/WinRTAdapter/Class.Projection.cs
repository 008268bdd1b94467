/*
 * Wraps a native Windows Runtime object of this runtime class for managed callers. The public
 * constructor activates a new instance through its activation factory and registers the wrapper
 * against the native pointer. The internal constructor narrows an existing reference to IClass,
 * and FromAbi turns a raw pointer into a wrapper. All work goes through _inner: MyProperty
 * forwards to the ABI getter and setter with it, equality and hashing compare its native pointer,
 * and COM interface queries are answered from it.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using System.Threading;
using WinRT;
using WinRT.Interop;

namespace WinRTAdapter;

[WindowsRuntimeType("WinRTAdapter")]
[ProjectedRuntimeClass("_default")]
[ObjectReferenceWrapper("_inner")]
public sealed class Class : ICustomQueryInterface, IWinRTObject
{
    private IObjectReference _inner = null;
    private ConcurrentDictionary<RuntimeTypeHandle, IObjectReference> _queryInterfaceCache;
    private ConcurrentDictionary<RuntimeTypeHandle, object> _additionalTypeData;

    private IntPtr ThisPtr => _inner == null ? ((IWinRTObject)this).NativeObject.ThisPtr : _inner.ThisPtr;

    private IObjectReference _objRef_global__WinRTAdapter_IClass => _inner;

    private IClass _default => null;

    /// <summary>
    /// The chained constructor runs first, so _inner is already set when the pointer is registered.
    /// </summary>
    public Class()
        : this(ActivationFactory<Class>.ActivateInstance<IUnknownVftbl>())
    {
        ComWrappersSupport.RegisterObjectForInterface(this, ThisPtr);
        ComWrappersHelper.Init(_inner, false);
    }

    internal Class(IObjectReference objRef)
    {
        _inner = objRef.As(typeof(IClass).GUID);
    }

    public static Class FromAbi(IntPtr thisPtr)
    {
        // A null pointer gives a null wrapper instead of a lookup.
        if (thisPtr == IntPtr.Zero)
            return null;

        return MarshalInspectable<Class>.FromAbi(thisPtr);
    }

    /// <summary>
    /// Compares native pointers, so two distinct wrappers over one native instance are equal; a
    /// null side counts as IntPtr.Zero, which makes two nulls equal.
    /// </summary>
    public static bool operator ==(Class x, Class y) =>
        (x is null ? IntPtr.Zero : x.ThisPtr) == (y is null ? IntPtr.Zero : y.ThisPtr);

    public static bool operator !=(Class x, Class y) => !(x == y);

    public bool Equals(Class other) => this == other;

    public override bool Equals(object obj) => obj is Class that && this == that;

    public override int GetHashCode() => ThisPtr.GetHashCode();

    bool IWinRTObject.HasUnwrappableNativeObject => true;

    IObjectReference IWinRTObject.NativeObject => _inner;

    private ConcurrentDictionary<RuntimeTypeHandle, IObjectReference> MakeQueryInterfaceCache()
    {
        // Stores the new dictionary only if the field is still null, so threads racing here all
        // return the one instance that won.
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

    public int MyProperty
    {
        get => ABI.WinRTAdapter.IClassMethods.get_MyProperty(_objRef_global__WinRTAdapter_IClass);
        set => ABI.WinRTAdapter.IClassMethods.set_MyProperty(_objRef_global__WinRTAdapter_IClass, value);
    }

    private bool IsOverridableInterface(Guid iid) => false;

    CustomQueryInterfaceResult ICustomQueryInterface.GetInterface(ref Guid iid, out IntPtr ppv)
    {
        ppv = IntPtr.Zero;
        // IInspectable is left to the default runtime handling; IsOverridableInterface returns
        // false for every IID, so nothing else is excluded.
        if (IsOverridableInterface(iid) || InterfaceIIDs.IInspectable_IID == iid)
            return CustomQueryInterfaceResult.NotHandled;

        // Other IIDs are forwarded to the native object; a non-negative HRESULT means it supports
        // the interface and ppv carries its pointer.
        if (((IWinRTObject)this).NativeObject.TryAs(iid, out ppv) >= 0)
            return CustomQueryInterfaceResult.Handled;

        return CustomQueryInterfaceResult.NotHandled;
    }
}
