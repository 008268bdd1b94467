/*
 * Managed wrapper for a WinRT runtime class. It holds one native object reference in _inner,
 * forwards MyProperty to the ABI helpers through that reference, and implements the WinRT object
 * protocol. Identity is pointer identity: equality and hashing use ThisPtr, so two wrappers over
 * the same native pointer compare equal. The two type caches are created on first use with
 * Interlocked.CompareExchange, so concurrent first readers end up with one shared dictionary.
 * Interface queries go to the native object, except the primary interface id, which is left to
 * default handling.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Text.Json;
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using WinRT;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Media;
using static XamlBindings.BaseConstants;
using System.Text.Json.Serialization;
using static System.Net.Mime.MediaTypeNames;

namespace WinRTAdapter
{
    [WinRT.WindowsRuntimeType("WinRTAdapter")]
    [WinRT.ProjectedRuntimeClass("_default")]
    [WinRT.ObjectReferenceWrapper("_inner")]
    public sealed partial class Class : global::System.Runtime.InteropServices.ICustomQueryInterface, global::WinRT.IWinRTObject
#pragma warning restore
    {
        /// <summary>
        /// Assigned only in the internal constructor, which the public constructor also reaches
        /// through its chained call.
        /// </summary>
        private global::WinRT.IObjectReference _inner;

        /// <summary>
        /// When _inner is set, this is the native pointer that equality, hashing and registration
        /// all use.
        /// </summary>
        private IntPtr ThisPtr => _inner is null ? ((global::WinRT.IWinRTObject)this).NativeObject.ThisPtr : _inner.ThisPtr;

        private global::WinRT.IObjectReference _objRef_global__WinRTAdapter_IClass => _inner;
        private IClass _default => null;
        /// <summary>
        /// Both calls in the body read ThisPtr, so they rely on the chained constructor having
        /// already set _inner. The wrapper is registered for its native pointer before the COM
        /// wrapper state is initialized.
        /// </summary>
        public Class()
            : this(global::Evtavo.Converters.Extra.ObjectReferenceFactory<Class>.B<global::WinRT.Interop.IUnknownVftbl>())
        {
            global::WinRT.ComWrappersSupport.RegisterObjectForInterface(this, ThisPtr);
            global::WinRT.ComWrappersHelper.Init(_inner, false);
        }

        /// <summary>
        /// A zero pointer yields null without any marshalling; any other pointer is converted by
        /// MarshalInspectable.
        /// </summary>
        public static Class FromAbi(global::System.IntPtr thisPtr) =>
            thisPtr != (global::System.IntPtr)0 ? global::WinRT.MarshalInspectable<Class>.FromAbi(thisPtr) : null;

        /// <summary>
        /// Creates a <see cref="Class"/> from a managed object that is backed by native COM object.
        /// </summary>
        /// <remarks>
        /// This constructor is used when marshalling a M:Class(IObjectReference) from a native COM object to a managed object.
        /// This constructor is an implementation detail and is not intended nor supported for use from end user code.
        /// </remarks>
        /// <param name="objRef"></param>
        internal Class(global::WinRT.IObjectReference objRef)
        {
            // Narrows the incoming reference to the interface id from GuidCatalog.A(); As throws
            // if the native object does not provide that interface.
            _inner = objRef.As(new Guid(global::Evtavo.Converters.Extra.GuidCatalog.A()));
        }

        /// <summary>
        /// Null-safe: a null side becomes IntPtr.Zero, so two nulls compare equal and null never
        /// equals a wrapper with a live pointer.
        /// </summary>
        public static bool operator ==(Class x, Class y) => (x?.ThisPtr ?? global::System.IntPtr.Zero) == (y?.ThisPtr ?? global::System.IntPtr.Zero);
        public static bool operator !=(Class x, Class y) => !(x == y);
        public bool Equals(Class other) => this == other;
        /// <summary>
        /// Any object that is not a Class, including null, is unequal; otherwise the pointer
        /// comparison above decides.
        /// </summary>
        public override bool Equals(object obj) => obj is Class o && this == o;
        /// <summary>
        /// Hashes the same pointer that == compares, so wrappers that are equal also hash alike in
        /// dictionaries and sets.
        /// </summary>
        public override int GetHashCode() => ThisPtr.GetHashCode();

        bool global::WinRT.IWinRTObject.HasUnwrappableNativeObject => true;
        global::WinRT.IObjectReference global::WinRT.IWinRTObject.NativeObject => _inner;

        /// <summary>
        /// CompareExchange installs the new dictionary only while the field is still null. A thread
        /// that loses the race drops its own instance and returns the winner's, so every caller
        /// shares one cache.
        /// </summary>
        private System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> MakeQueryInterfaceCache()
        {
            System.Threading.Interlocked.CompareExchange(ref _queryInterfaceCache, new global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference>(), null);
            return _queryInterfaceCache;
        }
        /// <summary>
        /// Reads the field first and builds a dictionary only when it is null, so after the first
        /// access this is a single read.
        /// </summary>
        global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> global::WinRT.IWinRTObject.QueryInterfaceCache => _queryInterfaceCache ?? MakeQueryInterfaceCache();

        /// <summary>
        /// Same one-time, race-safe creation as the query interface cache, for per-type data.
        /// </summary>
        private System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> MakeAdditionalTypeData()
        {
            System.Threading.Interlocked.CompareExchange(ref _additionalTypeData, new System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object>(), null);
            return _additionalTypeData;
        }
        global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> global::WinRT.IWinRTObject.AdditionalTypeData => _additionalTypeData ?? MakeAdditionalTypeData();

        /// <summary>
        /// Nothing is stored on the managed side: each get and set calls the ABI helper on _inner,
        /// so every access reaches the native object.
        /// </summary>
        public int MyProperty
        {
            get => global::ABI.WinRTAdapter.IClassMethods.get_MyProperty(_objRef_global__WinRTAdapter_IClass);
            set => global::ABI.WinRTAdapter.IClassMethods.set_MyProperty(_objRef_global__WinRTAdapter_IClass, value);
        }

        /// <summary>
        /// No interface id counts as overridable, so only the primary id check in GetInterface can
        /// return early.
        /// </summary>
        private bool IsOverridableInterface(Guid iid)
        {
            return false;
        }

        global::System.Runtime.InteropServices.CustomQueryInterfaceResult global::System.Runtime.InteropServices.ICustomQueryInterface.GetInterface(ref global::System.Guid iid, out nint ppv)
        {
            // Cleared first so the early NotHandled return leaves no stale pointer in ppv.
            ppv = (nint)0;
            // Declining the primary interface id with NotHandled lets the runtime's default query
            // logic answer for it instead of the native object.
            if (IsOverridableInterface(iid) || iid == global::XamlBindings.KnownInterfaceIds.PrimaryIid)
            {
                return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.NotHandled;
            }

            // A non-negative HRESULT means the native object provided the interface, and ppv then
            // holds its pointer.
            if (((global::WinRT.IWinRTObject)this).NativeObject.TryAs(iid, out ppv) >= 0)
            {
                return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.Handled;
            }
            // A failed native lookup falls back to default handling rather than Failed, so the
            // runtime can still try its own lookup.
            return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.NotHandled;
        }
    }
}
#pragma warning restore
