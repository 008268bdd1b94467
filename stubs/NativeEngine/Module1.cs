// Stand-in for the native C++ engine's boundary that 001_djinni/src/djinni/clw.cs calls (Module1
// and the native handle types). The engine is not rebuilt: a native handle here is an 8-byte word
// that holds a GC handle to the object it refers to (zero when empty), and a proxy's holder is a
// 32-byte native allocation with such a word first. The engine's services are in Engine.cs.
using System;
using System.Runtime.InteropServices;
using clr.wrapper;
using djinni.uu;
using NativeInterop;

namespace NativeInterop
{
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct EngineHandle { private long _data; }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LogServiceHandle { private long _data; }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct DataReportServiceHandle { private long _data; }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct DestroyTagAnl { private long _data; }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct DestroyTagAnn { private long _data; }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct DestroyTagAnq { private long _data; }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct DestroyTagAns { private long _data; }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct SetMiscCallbackHandle { private long _data; }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct NetworkListenerHandle { private long _data; }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CallbackHandleAno { private long _data; }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct RequestCallbackHolder { private long _data; }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct StartUpdateCallbackHandle { private long _data; }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct AppHandleRaw { private long _data; }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct MiscHandleRaw { private long _data; }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct GlobalAdapterHandleRaw { private long _data; }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct HandleRaw { private long _data; }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CallbackRefRaw { private long _data; }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct SetMiscCallbackRefRaw { private long _data; }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct StartUpdateRefRaw { private long _data; }
    [StructLayout(LayoutKind.Sequential, Size = 64)] internal struct CallbackStorage { private long _data; }
}

namespace djinni.uu
{
    // The 32-byte holders that the proxies' ref handles own.
    [StructLayout(LayoutKind.Sequential, Size = 32)] internal struct ObjectHandleAnu { private long _data; }
    [StructLayout(LayoutKind.Sequential, Size = 32)] internal struct LogServiceObjectHandle { private long _data; }
    [StructLayout(LayoutKind.Sequential, Size = 32)] internal struct MiscServiceObjectHandle { private long _data; }
    [StructLayout(LayoutKind.Sequential, Size = 32)] internal struct NetworkServiceObjectHandle { private long _data; }
    [StructLayout(LayoutKind.Sequential, Size = 32)] internal struct RequestServiceObjectHandle { private long _data; }
    [StructLayout(LayoutKind.Sequential, Size = 32)] internal struct UpdateServiceObjectHandle { private long _data; }
    [StructLayout(LayoutKind.Sequential, Size = 32)] internal struct DataReportServiceObjectHandle { private long _data; }
}

internal unsafe partial class Module1
{
    // References: the first word of a handle holds a GC handle to the referenced object.
    internal static void Wrap(void* handle, object target)
    {
        *(IntPtr*)handle = target == null ? IntPtr.Zero : GCHandle.ToIntPtr(GCHandle.Alloc(target));
    }

    internal static object Managed(void* handle)
    {
        IntPtr word = *(IntPtr*)handle;
        return word == IntPtr.Zero ? null : GCHandle.FromIntPtr(word).Target;
    }

    internal static T Native<T>(void* handle) where T : class
    {
        return (T)Managed(handle);
    }

    internal static void Release(void* handle)
    {
        IntPtr word = *(IntPtr*)handle;
        *(IntPtr*)handle = IntPtr.Zero;
        if (word != IntPtr.Zero)
        {
            GCHandle.FromIntPtr(word).Free();
        }
    }

    /// <summary>
    /// A new native handle that refers to target, as passed by value across the boundary.
    /// </summary>
    internal static H ToCpp<H>(object target) where H : unmanaged
    {
        H handle;
        Wrap(&handle, target);
        return handle;
    }

    /// <summary>
    /// Hands a native object to the managed side through a temporary handle and its FromCpp.
    /// </summary>
    internal static R FromNative<H, R>(object native, delegate*<H*, R> fromCpp) where H : unmanaged
    {
        H handle = ToCpp<H>(native);
        try
        {
            return fromCpp(&handle);
        }
        finally
        {
            Release(&handle);
        }
    }

    private static T* Hold<T>(void* source) where T : unmanaged
    {
        T* holder = (T*)NativeMemory.AllocZeroed(32);
        Wrap(holder, Managed(source));
        return holder;
    }

    internal static void delete(void* pointer, ulong size)
    {
        NativeMemory.Free(pointer);
    }

    internal static void GetEngine(EngineHandle* cpp)
    {
        Wrap(cpp, nt.Engine.Instance);
    }

    internal static IEngine CreateEngineProxy(EngineHandle* cpp) => new IEngineCppProxy(Hold<ObjectHandleAnu>(cpp));
    internal static ILogService CreateLogServiceProxy(LogServiceHandle* cpp) => new ILogServiceCppProxy(Hold<LogServiceObjectHandle>(cpp));
    internal static IMiscService CreateMiscServiceProxy(DestroyTagAnl* cpp) => new IMiscServiceCppProxy(Hold<MiscServiceObjectHandle>(cpp));
    internal static INetworkService CreateNetworkServiceProxy(DestroyTagAnn* cpp) => new INetworkServiceCppProxy(Hold<NetworkServiceObjectHandle>(cpp));
    internal static IRequestService CreateRequestServiceProxy(DestroyTagAnq* cpp) => new IRequestServiceCppProxy(Hold<RequestServiceObjectHandle>(cpp));
    internal static IUpdateService CreateUpdateServiceProxy(DestroyTagAns* cpp) => new IUpdateServiceCppProxy(Hold<UpdateServiceObjectHandle>(cpp));
    internal static IDataReportService CreateDataReportServiceProxy(DataReportServiceHandle* cpp) => new IDataReportServiceCppProxy(Hold<DataReportServiceObjectHandle>(cpp));

    internal static void DestroyEngineRef(ObjectHandleAnu* handle) => Release(handle);
    internal static void DestroyLogServiceRef(LogServiceObjectHandle* handle) => Release(handle);
    internal static void DestroyMiscServiceRef(MiscServiceObjectHandle* handle) => Release(handle);
    internal static void DestroyNetworkServiceRef(NetworkServiceObjectHandle* handle) => Release(handle);
    internal static void DestroyRequestServiceRef(RequestServiceObjectHandle* handle) => Release(handle);
    internal static void DestroyUpdateServiceRef(UpdateServiceObjectHandle* handle) => Release(handle);

    internal static void FreeAppHandle(AppHandleRaw* handle) => Release(handle);
    internal static void FreeMiscHandle(MiscHandleRaw* handle) => Release(handle);
    internal static void FreeGlobalAdapterHandle(GlobalAdapterHandleRaw* handle) => Release(handle);
    internal static void FreeHandle(HandleRaw* handle) => Release(handle);
    internal static void FreeCallbackRef(CallbackRefRaw* handle) => Release(handle);
    internal static void FreeSetMiscCallbackRef(SetMiscCallbackRefRaw* handle) => Release(handle);
    internal static void FreeStartUpdateRef(StartUpdateRefRaw* handle) => Release(handle);
    internal static void DestroyCallbackStorage(CallbackStorage* storage) => Release(storage);
    internal static void DestroyInitConfig(nt.wrapper.InitConfig* config) => Release(config);

    internal static void CopyInitConfig(nt.wrapper.InitConfig* target, nt.wrapper.InitConfig* source)
    {
        Release(target);
        Wrap(target, Managed(source));
    }

    internal static void CopyNativeBlock(NativeBlock2* target, NativeBlock2* source)
    {
        Buffer.MemoryCopy(source, target, sizeof(NativeBlock2), sizeof(NativeBlock2));
    }

    // Calls from the engine back into the app's callbacks. A one-shot callback is released after
    // its answer.
    internal static void Answer(RequestCallbackHolder cb, int errCode, string errMsg, string traceId, string response)
    {
        IRequestCallback.FromCpp(&cb)?.OnResult(errCode, errMsg, traceId, response);
        Release(&cb);
    }

    internal static void Answer(CallbackHandleAno cb, string host)
    {
        IGetHostCallback.FromCpp(&cb)?.OnResult(host);
        Release(&cb);
    }

    internal static void Answer(MiscHandleRaw cb, int result, string errMsg, string value)
    {
        IGetMiscCallback.FromCpp(&cb)?.OnResult(result, errMsg, value);
        Release(&cb);
    }

    internal static void Answer(SetMiscCallbackHandle cb, int result, string errMsg)
    {
        ISetMiscCallback.FromCpp(&cb)?.OnResult(result, errMsg);
        Release(&cb);
    }

    internal static void Answer(StartUpdateCallbackHandle cb, int errCode, string errMsg)
    {
        IStartUpdateCallback.FromCpp(&cb)?.OnResult(errCode, errMsg);
        Release(&cb);
    }

    internal static void Notify(NetworkListenerHandle listener, NetStatusType oldStatus, NetStatusType newStatus)
    {
        INetworkListener.FromCpp(&listener)?.OnNetworkStatusChanged(oldStatus, newStatus);
    }

    internal static void ConsoleOutput(GlobalAdapterHandleRaw adapter, string text)
    {
        IGlobalAdapter.FromCpp(&adapter)?.OnConsoleOutput(text);
    }
}
