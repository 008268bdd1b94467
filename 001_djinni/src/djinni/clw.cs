/*
 * Exposes native engine and service objects to managed code through abstract classes such as
 * IEngine, ILogService and IMiscService, plus small data classes passed into them. Each service
 * has an internal proxy that owns a ref-handle object, and the ref-handle holds the raw pointer to
 * the native reference. Every proxy method gets the native object through Module1.Native and
 * forwards its arguments, turning managed callbacks into native handles with Module1.ToCpp.
 * IEngine.Get fills a temporary engine handle, wraps it through FromCppOpt, and releases the
 * temporary in a finally. The FromCppOpt helpers return null when a handle's first eight bytes are
 * zero. Disposing a proxy disposes its ref-handle, which destroys and frees the native reference,
 * then clears the pointer.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using djinni;
using nt.wrapper;
using NativeInterop;

namespace djinni
{
    /// <summary>
    /// Opaque 8-byte native value that managed code only reaches through pointers. Release passes
    /// the struct's own address to Module1.FreeAppHandle, reinterpreted as AppHandleRaw*.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct NativeAppBase
    {
        /// <summary>
        /// The only declared field; its eight bytes are the whole layout that Size = 8 fixes.
        /// </summary>
        private long _data;
        [SpecialName]
        public static unsafe void Release(NativeAppBase* self)
        {
            // The cast changes only the pointer's static type, so the native call gets the same
            // address with nothing copied.
            Module1.FreeAppHandle((AppHandleRaw*)self);
        }
    }
}
namespace djinni
{
    /// <summary>
    /// Same 8-byte pointer-only layout as NativeAppBase, but released through
    /// Module1.FreeMiscHandle.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct NativeCounterHandle
    {
        private long _data;
        [SpecialName]
        public static unsafe void Release(NativeCounterHandle* self)
        {
            Module1.FreeMiscHandle((MiscHandleRaw*)self);
        }
    }
}
namespace djinni
{
    /// <summary>
    /// Same 8-byte layout again; Release sends the address to Module1.FreeGlobalAdapterHandle as
    /// GlobalAdapterHandleRaw*.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct NativeLinkHandle
    {
        private long _data;
        [SpecialName]
        public static unsafe void Release(NativeLinkHandle* self)
        {
            Module1.FreeGlobalAdapterHandle((GlobalAdapterHandleRaw*)self);
        }
    }
}
namespace djinni
{
    /// <summary>
    /// Same 8-byte layout, released through Module1.FreeHandle.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct NativeQueueHandle
    {
        private long _data;
        [SpecialName]
        public static unsafe void Release(NativeQueueHandle* self)
        {
            Module1.FreeHandle((HandleRaw*)self);
        }
    }
}
namespace djinni
{
    /// <summary>
    /// Same 8-byte layout, released through Module1.FreeCallbackRef as CallbackRefRaw*.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct NativeStreamHandle
    {
        private long _data;
        [SpecialName]
        public static unsafe void Release(NativeStreamHandle* self)
        {
            Module1.FreeCallbackRef((CallbackRefRaw*)self);
        }
    }
}
namespace djinni
{
    /// <summary>
    /// Same 8-byte layout, released through Module1.FreeSetMiscCallbackRef.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct NativeSocketHandle
    {
        private long _data;
        [SpecialName]
        public static unsafe void Release(NativeSocketHandle* self)
        {
            Module1.FreeSetMiscCallbackRef((SetMiscCallbackRefRaw*)self);
        }
    }
}
namespace djinni
{
    /// <summary>
    /// Same 8-byte layout, released through Module1.FreeStartUpdateRef.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct NativeTimerHandle
    {
        private long _data;
        [SpecialName]
        public static unsafe void Release(NativeTimerHandle* self)
        {
            Module1.FreeStartUpdateRef((StartUpdateRefRaw*)self);
        }
    }
}
namespace NativeInterop
{
    /// <summary>
    /// Size = 72 reserves 72 bytes even though only one 8-byte field is declared. Pointer
    /// arithmetic and the native copy therefore see the full block.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 72)]
    internal struct NativeBlock2
    {
        private long _data;

        [SpecialName]
        public static unsafe void CopyAssign(NativeBlock2* target, NativeBlock2* source)
        {
            // Only the target pointer is checked. A null target makes the call a no-op, while the
            // source goes to Module1.CopyNativeBlock as given.
            if (target != null)
            {
                Module1.CopyNativeBlock(target, source);
            }
        }
    }
}
namespace nt.wrapper
{
    /// <summary>
    /// A 240-byte native block, separate from the managed clr.wrapper.InitConfig class of the same
    /// name. UnsafeValueType marks the layout as holding an unmanaged buffer.
    /// </summary>
    [NativeCppClass]
    [UnsafeValueType]
    [StructLayout(LayoutKind.Sequential, Size = 240)]
    internal struct InitConfig
    {

        private long _data;
        [SpecialName]
        public static unsafe void CopyAssign(InitConfig* target, InitConfig* source)
        {
            if (target != null)
            {
                // As in NativeBlock2.CopyAssign, a null target skips the copy and the source is
                // not checked here.
                Module1.CopyInitConfig(target, source);
            }
        }

        [SpecialName]
        public static unsafe void Release(InitConfig* config)
        {
            // Hands the block to Module1.DestroyInitConfig without a null check, so the caller
            // must pass a live block.
            Module1.DestroyInitConfig(config);
        }
    }
}
namespace NativeInterop
{
    /// <summary>
    /// A 64-byte block that Release treats as CallbackStorage, reinterpreting the same address for
    /// Module1.DestroyCallbackStorage.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 64)]
    [UnsafeValueType]
    internal struct NativeSequence
    {
        private long _data;

        [SpecialName]
        public static unsafe void Release(NativeSequence* sequence)
        {
            Module1.DestroyCallbackStorage((CallbackStorage*)sequence);
        }
    }
}

/// <summary>
/// Owns one pointer to a native engine reference. The pointer comes in through the constructor, and
/// this object is responsible for destroying and freeing it when disposed.
/// </summary>
internal class EngineCppRefHandle : IDisposable
{
    /// <summary>
    /// Null means nothing is owned, either because null was passed in or because ReleaseOnDispose
    /// already ran.
    /// </summary>
    private unsafe djinni.uu.ObjectHandleAnu* _ptr;
    public unsafe EngineCppRefHandle(djinni.uu.ObjectHandleAnu* ptr)
    {
        this._ptr = ptr;
    }

    /// <summary>
    /// Hands out the raw pointer without giving up ownership. After Dispose it returns null, so
    /// callers must not keep the value past the handle's lifetime.
    /// </summary>
    internal unsafe djinni.uu.ObjectHandleAnu* Get()
    {
        return _ptr;
    }

    /// <summary>
    /// Destroys the native reference first and only then frees its memory, because the destroy call
    /// needs the object still allocated.
    /// </summary>
    private unsafe void ReleaseOnDispose()
    {
        djinni.uu.ObjectHandleAnu* handle = this._ptr;
        if (handle != null)
        {
            Module1.DestroyEngineRef(handle);
            Module1.delete(handle, 32u);
        }
        // Clearing the pointer makes a second Dispose find null and do nothing, instead of
        // destroying the same reference twice.
        _ptr = null;
    }

    /// <summary>
    /// Does the same release as ReleaseOnDispose but leaves _ptr unchanged. GC.KeepAlive keeps this
    /// object reachable until the native calls above have returned.
    /// </summary>
    private unsafe void ReleaseOnFinalize()
    {
        djinni.uu.ObjectHandleAnu* handle = this._ptr;
        if (handle != null)
        {
            Module1.DestroyEngineRef(handle);
            Module1.delete(handle, 32u);
        }
        GC.KeepAlive(this);
    }

    /// <summary>
    /// With this attribute, corrupted-state exceptions raised by native code can reach handlers in
    /// this method on the .NET Framework.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        // true comes from the public Dispose and takes the path that also clears the pointer;
        // false takes the path that leaves it set.
        if (disposing)
        {
            ReleaseOnDispose();
            return;
        }

        ReleaseOnFinalize();
    }

    /// <summary>
    /// Releases first, then tells the GC that no finalization is needed. KeepAlive stops the object
    /// from being collected while the release is still running.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
    }
}

namespace clr.wrapper
{
    /// <summary>
    /// Engine implementation backed by a native reference. Each call looks up the native object
    /// again through Native() instead of caching it.
    /// </summary>
    internal class IEngineCppProxy : clr.wrapper.IEngine, IDisposable
    {
        private readonly EngineCppRefHandle _cppRefHandle;
        /// <summary>
        /// Takes ownership of cpp; after this, only _cppRefHandle frees it.
        /// </summary>
        internal unsafe IEngineCppProxy(djinni.uu.ObjectHandleAnu* cpp)
        {
            _cppRefHandle = new EngineCppRefHandle(cpp);
        }

        /// <summary>
        /// The native object that the held reference points at.
        /// </summary>
        private unsafe nt.Engine Native()
        {
            return Module1.Native<nt.Engine>(_cppRefHandle.Get());
        }

        /// <summary>
        /// U1 marshals the bool as a single byte.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public override unsafe bool Init(clr.wrapper.InitConfig initConfig, clr.wrapper.IGlobalAdapter @delegate)
        {
            // initConfig is passed as the managed object. The delegate is converted with
            // Module1.ToCpp<GlobalAdapterHandleRaw> before the native Init runs.
            return Native().Init(initConfig, Module1.ToCpp<GlobalAdapterHandleRaw>(@delegate));
        }
        public override unsafe void Destroy()
        {
            Native().Destroy();
        }
        public override unsafe clr.wrapper.ILogService GetLogService()
        {
            // Each getter reads the native service property and gives it to Module1.FromNative
            // together with the address of that service's FromCpp. A handle whose first word is
            // zero therefore comes back as null.
            return Module1.FromNative<NativeInterop.LogServiceHandle, clr.wrapper.ILogService>(Native().Log, &clr.wrapper.ILogService.FromCpp);
        }
        public override unsafe clr.wrapper.INetworkService GetNetworkService()
        {
            // The type argument DestroyTagAnn must match the pointer type that
            // INetworkService.FromCpp accepts, or the function-pointer address will not convert.
            return Module1.FromNative<NativeInterop.DestroyTagAnn, clr.wrapper.INetworkService>(Native().Network, &clr.wrapper.INetworkService.FromCpp);
        }
        public override unsafe clr.wrapper.IDataReportService GetDataReportService()
        {
            // Same pattern as the other getters: the DataReportServiceHandle type argument pairs
            // with IDataReportService.FromCpp.
            return Module1.FromNative<NativeInterop.DataReportServiceHandle, clr.wrapper.IDataReportService>(Native().DataReport, &clr.wrapper.IDataReportService.FromCpp);
        }
        public override unsafe clr.wrapper.IMiscService GetMiscService()
        {
            // DestroyTagAnl pairs with IMiscService.FromCpp, which hands non-empty handles to
            // Module1.CreateMiscServiceProxy.
            return Module1.FromNative<NativeInterop.DestroyTagAnl, clr.wrapper.IMiscService>(Native().Misc, &clr.wrapper.IMiscService.FromCpp);
        }
        public override unsafe clr.wrapper.IRequestService GetRequestService()
        {
            // DestroyTagAnq pairs with IRequestService.FromCpp.
            return Module1.FromNative<NativeInterop.DestroyTagAnq, clr.wrapper.IRequestService>(Native().Request, &clr.wrapper.IRequestService.FromCpp);
        }
        public override unsafe clr.wrapper.IUpdateService GetUpdateService()
        {
            // DestroyTagAns pairs with IUpdateService.FromCpp.
            return Module1.FromNative<NativeInterop.DestroyTagAns, clr.wrapper.IUpdateService>(Native().Update, &clr.wrapper.IUpdateService.FromCpp);
        }
        public void Placeholder()
        {
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Dispose(false) does nothing in this class, so only an explicit Dispose releases the
            // ref-handle.
            if (disposing)
            {
                // The finally makes the ref-handle release run even if the call before it throws.
                try
                {
                    Placeholder();
                }
                finally
                {
                    _cppRefHandle.Dispose();
                }
            }
        }

        /// <summary>
        /// Releases the native reference through Dispose(true), then suppresses finalization.
        /// KeepAlive holds the proxy until the release is done.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
namespace clr.wrapper
{
    /// <summary>
    /// Public engine contract that IEngineCppProxy implements; callers get an instance through Get.
    /// </summary>
    public abstract class IEngine
    {
        [return: MarshalAs(UnmanagedType.U1)]
        public abstract bool Init(clr.wrapper.InitConfig initConfig, clr.wrapper.IGlobalAdapter @delegate);
        public abstract void Destroy();
        public abstract clr.wrapper.ILogService GetLogService();
        public abstract clr.wrapper.INetworkService GetNetworkService();
        public abstract clr.wrapper.IDataReportService GetDataReportService();
        public abstract clr.wrapper.IMiscService GetMiscService();
        public abstract clr.wrapper.IRequestService GetRequestService();
        public abstract clr.wrapper.IUpdateService GetUpdateService();
        /// <summary>
        /// The process-wide engine. The temporary native handle is released once the proxy holds
        /// its own reference.
        /// </summary>
        public unsafe static IEngine Get()
        {
            NativeInterop.EngineHandle cpp;
            // GetEngine writes the handle into the stack local through its address, so cpp is
            // valid only inside this method.
            Module1.GetEngine(&cpp);
            try
            {
                return FromCppOpt(&cpp);
            }
            finally
            {
                // Runs whether FromCppOpt returns a proxy, returns null or throws, so the
                // temporary handle is always released.
                Module1.Release(&cpp);
            }
        }
        /// <summary>
        /// Reads the handle's first eight bytes as a long. For example, a value of 0 sets isSet to
        /// 0 and returns null, while any nonzero value goes to Module1.CreateEngineProxy.
        /// </summary>
        internal unsafe static IEngine FromCppOpt(NativeInterop.EngineHandle* cpp)
        {
            int isSet;
            if (*(long*)cpp == 0L)
            {
                isSet = 0;
            }
            else
            {
                isSet = 1;
            }
            if (isSet == 0)
            {
                return null;
            }
            return Module1.CreateEngineProxy(cpp);
        }
        /// <summary>
        /// Same zero test as FromCppOpt, written as one conditional: a nonzero first word builds a
        /// proxy and zero gives null.
        /// </summary>
        internal unsafe static IEngine FromCpp(NativeInterop.EngineHandle* cpp)
        {
            int isSet;
            if (*(long*)cpp == 0L)
            {
                isSet = 0;
            }
            else
            {
                isSet = 1;
            }
            return ((isSet != 0) ? Module1.CreateEngineProxy(cpp) : null);
        }
    }
}
namespace clr.wrapper
{
    /// <summary>
    /// Log-service implementation that forwards each call to the native object held by its
    /// ref-handle.
    /// </summary>
    internal class ILogServiceCppProxy : clr.wrapper.ILogService, IDisposable
    {
        private readonly LogServiceCppRefHandle _cppRefHandle;
        internal unsafe ILogServiceCppProxy(djinni.uu.LogServiceObjectHandle* cpp)
        {
            _cppRefHandle = new LogServiceCppRefHandle(cpp);
        }

        /// <summary>
        /// The native object that the held reference points at.
        /// </summary>
        private unsafe nt.LogService Native()
        {
            return Module1.Native<nt.LogService>(_cppRefHandle.Get());
        }

        public override void Log(string log)
        {
            // Each method here is a single forward: no argument or handle checks, so null strings
            // reach the native wrapper as given.
            Native().Log(log);
        }
        public override void LogFromPlay(string log)
        {
            Native().LogFromPlay(log);
        }
        public override void FlushLog()
        {
            Native().FlushLog();
        }
        public override void CloseLog()
        {
            Native().CloseLog();
        }
        public override void ReinitLog(string logPath, string logCachePath)
        {
            // The two paths are forwarded positionally, log path first and cache path second.
            Native().ReinitLog(logPath, logCachePath);
        }
        public override void DisableSentryReporting()
        {
            Native().DisableSentryReporting();
        }
        public void Placeholder()
        {
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    Placeholder();
                }
                finally
                {
                    _cppRefHandle.Dispose();
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}

/// <summary>
/// Same ownership pattern as EngineCppRefHandle, except the destroy step is
/// Module1.DestroyLogServiceRef.
/// </summary>
internal class LogServiceCppRefHandle : IDisposable
{
    private unsafe djinni.uu.LogServiceObjectHandle* _ptr;
    public unsafe LogServiceCppRefHandle(djinni.uu.LogServiceObjectHandle* ptr)
    {
        this._ptr = ptr;
    }

    internal unsafe djinni.uu.LogServiceObjectHandle* Get()
    {
        return _ptr;
    }

    private unsafe void ReleaseOnDispose()
    {
        djinni.uu.LogServiceObjectHandle* handle = this._ptr;
        if (handle != null)
        {
            // Destroy runs before delete frees the memory; the pointer is then cleared so a
            // repeated Dispose does nothing.
            Module1.DestroyLogServiceRef(handle);
            Module1.delete(handle, 32u);
        }
        _ptr = null;
    }

    private unsafe void ReleaseOnFinalize()
    {
        djinni.uu.LogServiceObjectHandle* handle = this._ptr;
        if (handle != null)
        {
            Module1.DestroyLogServiceRef(handle);
            Module1.delete(handle, 32u);
        }
        GC.KeepAlive(this);
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            ReleaseOnDispose();
            return;
        }

        ReleaseOnFinalize();
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
    }
}

namespace clr.wrapper
{
    /// <summary>
    /// Misc-service implementation; the string getters return whatever the native calls return,
    /// unchanged.
    /// </summary>
    internal class IMiscServiceCppProxy : clr.wrapper.IMiscService, IDisposable
    {
        private readonly MiscServiceCppRefHandle _cppRefHandle;
        internal unsafe IMiscServiceCppProxy(djinni.uu.MiscServiceObjectHandle* cpp)
        {
            _cppRefHandle = new MiscServiceCppRefHandle(cpp);
        }

        /// <summary>
        /// The native object that the held reference points at.
        /// </summary>
        private unsafe nt.MiscService Native()
        {
            return Module1.Native<nt.MiscService>(_cppRefHandle.Get());
        }

        public override void OpenUrlWithDefaultBrowser(string url)
        {
            Native().OpenUrlWithDefaultBrowser(url);
        }
        public override void CrashForTest()
        {
            Native().CrashForTest();
        }
        public override string GetDeviceId()
        {
            return Native().GetDeviceId();
        }
        public override string GetMinorVersion()
        {
            return Native().GetMinorVersion();
        }
        public override string GetSystemLanguage()
        {
            return Native().GetSystemLanguage();
        }
        public override string GetSystemVersion()
        {
            return Native().GetSystemVersion();
        }
        public override string GetScreenSize()
        {
            return Native().GetScreenSize();
        }
        public override void GetMiscData(string key, clr.wrapper.IGetMiscCallback cb)
        {
            // The get callback is converted to MiscHandleRaw, while SetMiscData below uses
            // SetMiscCallbackHandle; each callback type needs its own handle type.
            Native().GetMiscData(key, Module1.ToCpp<MiscHandleRaw>(cb));
        }
        public override void SetMiscData(string key, string value, clr.wrapper.ISetMiscCallback cb)
        {
            Native().SetMiscData(key, value, Module1.ToCpp<NativeInterop.SetMiscCallbackHandle>(cb));
        }
        public void Placeholder()
        {
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    Placeholder();
                }
                finally
                {
                    _cppRefHandle.Dispose();
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}

/// <summary>
/// Same ownership pattern as EngineCppRefHandle, with Module1.DestroyMiscServiceRef as the destroy
/// step.
/// </summary>
internal class MiscServiceCppRefHandle : IDisposable
{
    private unsafe djinni.uu.MiscServiceObjectHandle* _ptr;
    public unsafe MiscServiceCppRefHandle(djinni.uu.MiscServiceObjectHandle* ptr)
    {
        this._ptr = ptr;
    }

    internal unsafe djinni.uu.MiscServiceObjectHandle* Get()
    {
        return _ptr;
    }

    private unsafe void ReleaseOnDispose()
    {
        djinni.uu.MiscServiceObjectHandle* handle = this._ptr;
        if (handle != null)
        {
            Module1.DestroyMiscServiceRef(handle);
            Module1.delete(handle, 32u);
        }
        _ptr = null;
    }

    private unsafe void ReleaseOnFinalize()
    {
        djinni.uu.MiscServiceObjectHandle* handle = this._ptr;
        if (handle != null)
        {
            Module1.DestroyMiscServiceRef(handle);
            Module1.delete(handle, 32u);
        }
        GC.KeepAlive(this);
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            ReleaseOnDispose();
            return;
        }

        ReleaseOnFinalize();
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
    }
}

namespace clr.wrapper
{
    /// <summary>
    /// Network-service implementation; listeners are converted to NetworkListenerHandle before
    /// being registered natively.
    /// </summary>
    internal class INetworkServiceCppProxy : clr.wrapper.INetworkService, IDisposable
    {
        private readonly NetworkServiceCppRefHandle _cppRefHandle;
        internal unsafe INetworkServiceCppProxy(djinni.uu.NetworkServiceObjectHandle* cpp)
        {
            _cppRefHandle = new NetworkServiceCppRefHandle(cpp);
        }

        /// <summary>
        /// The native object that the held reference points at.
        /// </summary>
        private unsafe nt.NetworkService Native()
        {
            return Module1.Native<nt.NetworkService>(_cppRefHandle.Get());
        }

        public override ulong AddNetworkServiceListener(clr.wrapper.INetworkListener listener)
        {
            // The returned ulong comes from the native side and is the value to pass to
            // RemoveNetworkServiceListener later.
            return Native().AddNetworkServiceListener(Module1.ToCpp<NativeInterop.NetworkListenerHandle>(listener));
        }
        public override void RemoveNetworkServiceListener(ulong listenerId)
        {
            Native().RemoveNetworkServiceListener(listenerId);
        }
        public override clr.wrapper.NetStatusType GetNetworkStatus()
        {
            return Native().GetNetworkStatus();
        }
        public void Placeholder()
        {
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    Placeholder();
                }
                finally
                {
                    _cppRefHandle.Dispose();
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}

/// <summary>
/// Same ownership pattern as EngineCppRefHandle, with Module1.DestroyNetworkServiceRef as the
/// destroy step.
/// </summary>
internal class NetworkServiceCppRefHandle : IDisposable
{
    private unsafe djinni.uu.NetworkServiceObjectHandle* _ptr;
    public unsafe NetworkServiceCppRefHandle(djinni.uu.NetworkServiceObjectHandle* ptr)
    {
        this._ptr = ptr;
    }

    internal unsafe djinni.uu.NetworkServiceObjectHandle* Get()
    {
        return _ptr;
    }

    private unsafe void ReleaseOnDispose()
    {
        djinni.uu.NetworkServiceObjectHandle* handle = this._ptr;
        if (handle != null)
        {
            Module1.DestroyNetworkServiceRef(handle);
            Module1.delete(handle, 32u);
        }
        _ptr = null;
    }

    private unsafe void ReleaseOnFinalize()
    {
        djinni.uu.NetworkServiceObjectHandle* handle = this._ptr;
        if (handle != null)
        {
            Module1.DestroyNetworkServiceRef(handle);
            Module1.delete(handle, 32u);
        }
        GC.KeepAlive(this);
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            ReleaseOnDispose();
            return;
        }

        ReleaseOnFinalize();
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
    }
}

/// <summary>
/// Same ownership pattern as EngineCppRefHandle, with Module1.DestroyRequestServiceRef as the
/// destroy step.
/// </summary>
internal class RequestServiceCppRefHandle : IDisposable
{
    private unsafe djinni.uu.RequestServiceObjectHandle* _ptr;
    public unsafe RequestServiceCppRefHandle(djinni.uu.RequestServiceObjectHandle* ptr)
    {
        this._ptr = ptr;
    }

    internal unsafe djinni.uu.RequestServiceObjectHandle* Get()
    {
        return _ptr;
    }

    private unsafe void ReleaseOnDispose()
    {
        djinni.uu.RequestServiceObjectHandle* handle = this._ptr;
        if (handle != null)
        {
            Module1.DestroyRequestServiceRef(handle);
            Module1.delete(handle, 32u);
        }
        _ptr = null;
    }

    private unsafe void ReleaseOnFinalize()
    {
        djinni.uu.RequestServiceObjectHandle* handle = this._ptr;
        if (handle != null)
        {
            Module1.DestroyRequestServiceRef(handle);
            Module1.delete(handle, 32u);
        }
        GC.KeepAlive(this);
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            ReleaseOnDispose();
            return;
        }

        ReleaseOnFinalize();
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
    }
}

namespace clr.wrapper
{
    /// <summary>
    /// Request-service implementation. The request record is forwarded whole, and each callback is
    /// converted to its own native handle type.
    /// </summary>
    internal class IRequestServiceCppProxy : clr.wrapper.IRequestService, IDisposable
    {
        private readonly RequestServiceCppRefHandle _cppRefHandle;
        internal unsafe IRequestServiceCppProxy(djinni.uu.RequestServiceObjectHandle* cpp)
        {
            _cppRefHandle = new RequestServiceCppRefHandle(cpp);
        }

        /// <summary>
        /// The native object that the held reference points at.
        /// </summary>
        private unsafe nt.RequestService Native()
        {
            return Module1.Native<nt.RequestService>(_cppRefHandle.Get());
        }

        public override void GetHost(clr.wrapper.IGetHostCallback cb)
        {
            Native().GetHost(Module1.ToCpp<NativeInterop.CallbackHandleAno>(cb));
        }
        public override void Request(clr.wrapper.RequestInfo requestInfo, clr.wrapper.IRequestCallback cb)
        {
            // requestInfo goes across as the managed object; only the callback is converted, to
            // RequestCallbackHolder.
            Native().Request(requestInfo, Module1.ToCpp<NativeInterop.RequestCallbackHolder>(cb));
        }
        public void Placeholder()
        {
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    Placeholder();
                }
                finally
                {
                    _cppRefHandle.Dispose();
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}

/// <summary>
/// Same ownership pattern as EngineCppRefHandle, with Module1.DestroyUpdateServiceRef as the
/// destroy step.
/// </summary>
internal class UpdateServiceCppRefHandle : IDisposable
{
    private unsafe djinni.uu.UpdateServiceObjectHandle* _ptr;
    public unsafe UpdateServiceCppRefHandle(djinni.uu.UpdateServiceObjectHandle* ptr)
    {
        this._ptr = ptr;
    }

    internal unsafe djinni.uu.UpdateServiceObjectHandle* Get()
    {
        return _ptr;
    }

    private unsafe void ReleaseOnDispose()
    {
        djinni.uu.UpdateServiceObjectHandle* handle = this._ptr;
        if (handle != null)
        {
            Module1.DestroyUpdateServiceRef(handle);
            Module1.delete(handle, 32u);
        }
        _ptr = null;
    }

    private unsafe void ReleaseOnFinalize()
    {
        djinni.uu.UpdateServiceObjectHandle* handle = this._ptr;
        if (handle != null)
        {
            Module1.DestroyUpdateServiceRef(handle);
            Module1.delete(handle, 32u);
        }
        GC.KeepAlive(this);
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            ReleaseOnDispose();
            return;
        }

        ReleaseOnFinalize();
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
    }
}

namespace clr.wrapper
{
    /// <summary>
    /// Update-service implementation with a single forwarded operation.
    /// </summary>
    internal class IUpdateServiceCppProxy : clr.wrapper.IUpdateService, IDisposable
    {
        private readonly UpdateServiceCppRefHandle _cppRefHandle;
        internal unsafe IUpdateServiceCppProxy(djinni.uu.UpdateServiceObjectHandle* cpp)
        {
            _cppRefHandle = new UpdateServiceCppRefHandle(cpp);
        }

        /// <summary>
        /// The native object that the held reference points at.
        /// </summary>
        private unsafe nt.UpdateService Native()
        {
            return Module1.Native<nt.UpdateService>(_cppRefHandle.Get());
        }

        public override void StartUpdate(clr.wrapper.UpdateType updateType, clr.wrapper.IStartUpdateCallback cb)
        {
            // updateType passes through unchanged; the callback becomes a
            // StartUpdateCallbackHandle.
            Native().StartUpdate(updateType, Module1.ToCpp<NativeInterop.StartUpdateCallbackHandle>(cb));
        }
        public void Placeholder()
        {
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    Placeholder();
                }
                finally
                {
                    _cppRefHandle.Dispose();
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
namespace clr.wrapper
{
    public abstract partial class ISetMiscCallback
    {
        /// <summary>
        /// Receives the set result as an int and a message. FromCpp adds no checks and returns
        /// whatever FromCppOpt returns for the same pointer.
        /// </summary>
        public abstract void OnResult(int result, string errMsg);
        internal unsafe static ISetMiscCallback FromCpp(NativeInterop.SetMiscCallbackHandle* cpp)
        {
            return FromCppOpt(cpp);
        }

    }
}
namespace clr.wrapper
{
    /// <summary>
    /// Public misc-service contract; FromCppOpt and FromCpp turn native handles into proxies.
    /// </summary>
    public abstract class IMiscService
    {
        public abstract void OpenUrlWithDefaultBrowser(string url);
        public abstract void CrashForTest();
        public abstract string GetDeviceId();
        public abstract string GetMinorVersion();
        public abstract string GetSystemLanguage();
        public abstract string GetSystemVersion();
        public abstract string GetScreenSize();
        public abstract void GetMiscData(string key, clr.wrapper.IGetMiscCallback cb);
        public abstract void SetMiscData(string key, string value, clr.wrapper.ISetMiscCallback cb);
        /// <summary>
        /// A handle whose first eight bytes are zero returns null; any other handle goes to
        /// Module1.CreateMiscServiceProxy.
        /// </summary>
        internal unsafe static IMiscService FromCppOpt(NativeInterop.DestroyTagAnl* cpp)
        {
            int isSet;
            if (*(long*)cpp == 0L)
            {
                isSet = 0;
            }
            else
            {
                isSet = 1;
            }
            if (isSet == 0)
            {
                return null;
            }
            return Module1.CreateMiscServiceProxy(cpp);
        }
        /// <summary>
        /// Delegates straight to FromCppOpt, so both entry points treat an empty handle the same
        /// way.
        /// </summary>
        internal unsafe static IMiscService FromCpp(NativeInterop.DestroyTagAnl* cpp)
        {
            return FromCppOpt(cpp);
        }
    }
}
namespace clr.wrapper
{
    public abstract partial class INetworkListener
    {
        /// <summary>
        /// Receives the old status first and the new status second. FromCpp returns whatever
        /// FromCppOpt gives for the same pointer.
        /// </summary>
        public abstract void OnNetworkStatusChanged(clr.wrapper.NetStatusType oldStatus, clr.wrapper.NetStatusType newStatus);
        internal unsafe static INetworkListener FromCpp(NativeInterop.NetworkListenerHandle* cpp)
        {
            return FromCppOpt(cpp);
        }

    }
}
namespace clr.wrapper
{
    /// <summary>
    /// Public network-service contract; listener ids from Add are the keys used by Remove.
    /// </summary>
    public abstract class INetworkService
    {
        public abstract ulong AddNetworkServiceListener(clr.wrapper.INetworkListener listener);
        public abstract void RemoveNetworkServiceListener(ulong listenerId);
        public abstract clr.wrapper.NetStatusType GetNetworkStatus();
        /// <summary>
        /// Zero in the handle's first word returns null; otherwise
        /// Module1.CreateNetworkServiceProxy builds the wrapper.
        /// </summary>
        internal unsafe static INetworkService FromCppOpt(NativeInterop.DestroyTagAnn* cpp)
        {
            int isSet;
            if (*(long*)cpp == 0L)
            {
                isSet = 0;
            }
            else
            {
                isSet = 1;
            }
            if (isSet == 0)
            {
                return null;
            }
            return Module1.CreateNetworkServiceProxy(cpp);
        }
        internal unsafe static INetworkService FromCpp(NativeInterop.DestroyTagAnn* cpp)
        {
            return FromCppOpt(cpp);
        }
    }
}
namespace clr.wrapper
{
    public abstract partial class IGetHostCallback
    {
        /// <summary>
        /// Delivers the host as a single string; FromCpp only forwards to FromCppOpt.
        /// </summary>
        public abstract void OnResult(string host);
        internal unsafe static IGetHostCallback FromCpp(NativeInterop.CallbackHandleAno* cpp)
        {
            return FromCppOpt(cpp);
        }

    }
}
namespace clr.wrapper
{
    public abstract partial class IRequestCallback
    {
        /// <summary>
        /// Delivers four values in a fixed order: error code, error message, trace id and response
        /// body.
        /// </summary>
        public abstract void OnResult(int errCode, string errMsg, string traceId, string response);
        internal unsafe static IRequestCallback FromCpp(NativeInterop.RequestCallbackHolder* cpp)
        {
            return FromCppOpt(cpp);
        }

    }
}
namespace clr.wrapper
{
    /// <summary>
    /// Request description that is set only in the constructor. Headers returns the same dictionary
    /// instance that was passed in, so later changes by the caller show through.
    /// </summary>
    [Serializable]
    public class RequestInfo
    {
        private string _method;
        private string _path;
        private System.Collections.Generic.Dictionary<string, string> _headers;
        private string _parameters;

        public string Method
        {
            get
            {
                return _method;
            }
        }

        public string Path
        {
            get
            {
                return _path;
            }
        }

        public System.Collections.Generic.Dictionary<string, string> Headers
        {
            get
            {
                return _headers;
            }
        }

        public string Parameters
        {
            get
            {
                return _parameters;
            }
        }

        public RequestInfo(string method, string path, System.Collections.Generic.Dictionary<string, string> headers, string parameters)
        {
            _method = method;
            _path = path;
            _headers = headers;
            _parameters = parameters;
        }
        public override string ToString()
        {
            // The doubled braces print as literal braces, and nothing separates each label from
            // its value. For example, ("GET", "/a", h, "x") gives "RequestInfo {MethodGET, Path/a,
            // HeadersSystem.Collections.Generic.Dictionary`2[System.String,System.String],
            // Parametersx}", and null fields print as empty text.
            string result = string.Format("RequestInfo {{Method{0}, Path{1}, Headers{2}, Parameters{3}}}", new object[]
            {
                         _method,
                         _path,
                         _headers,
                         _parameters
            });
            GC.KeepAlive(this);
            return result;
        }
    }
}
namespace clr.wrapper
{
    /// <summary>
    /// Public request-service contract. Both operations report back through callbacks rather than
    /// return values.
    /// </summary>
    public abstract class IRequestService
    {
        public abstract void GetHost(clr.wrapper.IGetHostCallback cb);
        public abstract void Request(clr.wrapper.RequestInfo requestInfo, clr.wrapper.IRequestCallback cb);
        /// <summary>
        /// A zero first word returns null; otherwise Module1.CreateRequestServiceProxy wraps the
        /// handle.
        /// </summary>
        internal unsafe static IRequestService FromCppOpt(NativeInterop.DestroyTagAnq* cpp)
        {
            int isSet;
            if (*(long*)cpp == 0L)
            {
                isSet = 0;
            }
            else
            {
                isSet = 1;
            }
            if (isSet == 0)
            {
                return null;
            }
            return Module1.CreateRequestServiceProxy(cpp);
        }
        internal unsafe static IRequestService FromCpp(NativeInterop.DestroyTagAnq* cpp)
        {
            return FromCppOpt(cpp);
        }
    }
}
namespace clr.wrapper
{
    public abstract partial class IStartUpdateCallback
    {
        /// <summary>
        /// Reports an int error code and a message. FromCpp returns whatever FromCppOpt yields for
        /// the same pointer.
        /// </summary>
        public abstract void OnResult(int errCode, string errMsg);
        internal unsafe static IStartUpdateCallback FromCpp(NativeInterop.StartUpdateCallbackHandle* cpp)
        {
            return FromCppOpt(cpp);
        }

    }
}
namespace clr.wrapper
{
    /// <summary>
    /// Public update-service contract with one callback-based operation.
    /// </summary>
    public abstract class IUpdateService
    {
        public abstract void StartUpdate(clr.wrapper.UpdateType updateType, clr.wrapper.IStartUpdateCallback cb);
        /// <summary>
        /// Same zero-word test as the other services; a nonzero handle goes to
        /// Module1.CreateUpdateServiceProxy.
        /// </summary>
        internal unsafe static IUpdateService FromCppOpt(NativeInterop.DestroyTagAns* cpp)
        {
            int isSet;
            if (*(long*)cpp == 0L)
            {
                isSet = 0;
            }
            else
            {
                isSet = 1;
            }
            if (isSet == 0)
            {
                return null;
            }
            return Module1.CreateUpdateServiceProxy(cpp);
        }
        internal unsafe static IUpdateService FromCpp(NativeInterop.DestroyTagAns* cpp)
        {
            return FromCppOpt(cpp);
        }
    }
}
namespace clr.wrapper
{
    /// <summary>
    /// Holds two strings, both set only in the constructor and exposed through read-only
    /// properties.
    /// </summary>
    [Serializable]
    public class ShorterData
    {
        private string _savedShorter;
        private string _embeddedShorter;
        public string SavedShorter
        {
            get
            {
                return _savedShorter;
            }
        }

        public string EmbeddedShorter
        {
            get
            {
                return _embeddedShorter;
            }
        }

        public ShorterData(string savedShorter, string embeddedShorter)
        {
            _savedShorter = savedShorter;
            _embeddedShorter = embeddedShorter;
        }
        public override string ToString()
        {
            string saved = _savedShorter;
            string embedded = _embeddedShorter;
            // For example, ("a", "b") formats as "ShorterData {SavedShortera, EmbeddedShorterb}";
            // a null value leaves its slot empty.
            string result = string.Format("ShorterData {{SavedShorter{0}, EmbeddedShorter{1}}}", saved, embedded);
            GC.KeepAlive(this);
            return result;
        }
    }
}
namespace clr.wrapper
{
    /// <summary>
    /// The managed settings class passed to IEngine.Init, distinct from the 240-byte
    /// nt.wrapper.InitConfig struct. Every field is set once in the constructor.
    /// </summary>
    [Serializable]
    public class InitConfig
    {
        private clr.wrapper.ShorterData _shorter;
        private string _version;
        private uint _innerVersion;
        private clr.wrapper.ServerType _serverType;
        private string _logPath;
        private string _logCachePath;
        private string _dataPath;
        private string _otherPath;

        public clr.wrapper.ShorterData Shorter
        {
            get
            {
                return _shorter;
            }
        }

        public string Version
        {
            get
            {
                return _version;
            }
        }

        public uint InnerVersion
        {
            get
            {
                return _innerVersion;
            }
        }

        public clr.wrapper.ServerType ServerType
        {
            get
            {
                return _serverType;
            }
        }

        public string LogPath
        {
            get
            {
                return _logPath;
            }
        }

        public string LogCachePath
        {
            get
            {
                return _logCachePath;
            }
        }

        public string DataPath
        {
            get
            {
                return _dataPath;
            }
        }

        public string OtherPath
        {
            get
            {
                return _otherPath;
            }
        }

        /// <summary>
        /// Stores each argument as given without checks, so null paths or a null shorter stay null.
        /// </summary>
        public InitConfig(clr.wrapper.ShorterData shorter, string version, uint innerVersion, clr.wrapper.ServerType serverType, string logPath, string logCachePath, string dataPath, string otherPath)
        {
            _shorter = shorter;
            _version = version;
            _innerVersion = innerVersion;
            _serverType = serverType;
            _logPath = logPath;
            _logCachePath = logCachePath;
            _dataPath = dataPath;
            _otherPath = otherPath;
        }

        public override string ToString()
        {
            // Shorter is formatted through ShorterData.ToString, so a nested result like
            // "ShorterData {...}" follows the "Shorter" label. InnerVersion prints as a decimal
            // number and ServerType as its enum name.
            string result = string.Format("InitConfig {{Shorter{0}, Version{1}, InnerVersion{2}, ServerType{3}, LogPath{4}, LogCachePath{5}, DataPath{6}, OtherPath{7}}}", new object[]
            {
                         _shorter,
                         _version,
                         _innerVersion,
                         _serverType,
                         _logPath,
                         _logCachePath,
                         _dataPath,
                         _otherPath
            });
            GC.KeepAlive(this);
            return result;
        }
    }
}
