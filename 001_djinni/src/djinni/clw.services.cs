using System;
using System.Runtime.InteropServices;
using NativeInterop;

// The clr.wrapper types that clw.cs and the app use and that clw.cs does not hold. They follow
// the forms of clw.cs: abstract classes with FromCppOpt/FromCpp, a proxy per native service,
// and read-only records.
namespace clr.wrapper
{
    public enum ServerType
    {
        Product,
        Test
    }

    public enum NetStatusType
    {
        Unknown,
        NotReachable,
        Wifi,
        Wired
    }

    public enum UpdateType
    {
        UpdateTypeForceUpdate
    }

    /// <summary>
    /// The user identity that goes with each analytics event. The strings are stored as given.
    /// </summary>
    [Serializable]
    public class UserInfoForDataReport
    {
        private string _userId;
        private string _mobile;
        private string _userType;

        public string UserId
        {
            get
            {
                return _userId;
            }
        }

        public string Mobile
        {
            get
            {
                return _mobile;
            }
        }

        public string UserType
        {
            get
            {
                return _userType;
            }
        }

        public UserInfoForDataReport(string userId, string mobile, string userType)
        {
            _userId = userId;
            _mobile = mobile;
            _userType = userType;
        }
    }

    public abstract class ILogService
    {
        public abstract void Log(string log);
        public abstract void LogFromPlay(string log);
        public abstract void FlushLog();
        public abstract void CloseLog();
        public abstract void ReinitLog(string logPath, string logCachePath);
        public abstract void DisableSentryReporting();
        /// <summary>
        /// A zero first word in the native handle gives null. Any other value is wrapped in a new
        /// proxy.
        /// </summary>
        internal unsafe static ILogService FromCppOpt(LogServiceHandle* cpp)
        {
            if (*(long*)cpp == 0L)
            {
                return null;
            }
            return Module1.CreateLogServiceProxy(cpp);
        }
        internal unsafe static ILogService FromCpp(LogServiceHandle* cpp)
        {
            return FromCppOpt(cpp);
        }
    }

    public abstract class IDataReportService
    {
        public abstract void SendEventInfo(UserInfoForDataReport userInfo, string eventName, string jsonInfo);
        public abstract void SetLoginId(string loginId);
        public abstract void SetUploadShenceSwitch([MarshalAs(UnmanagedType.U1)] bool isUpload);
        internal unsafe static IDataReportService FromCppOpt(DataReportServiceHandle* cpp)
        {
            if (*(long*)cpp == 0L)
            {
                return null;
            }
            return Module1.CreateDataReportServiceProxy(cpp);
        }
        internal unsafe static IDataReportService FromCpp(DataReportServiceHandle* cpp)
        {
            return FromCppOpt(cpp);
        }
    }

    /// <summary>
    /// Proxy over the native data-report service, disposed through its ref handle.
    /// </summary>
    internal class IDataReportServiceCppProxy : IDataReportService, IDisposable
    {
        private readonly DataReportServiceCppRefHandle _cppRefHandle;
        internal unsafe IDataReportServiceCppProxy(djinni.uu.DataReportServiceObjectHandle* cpp)
        {
            _cppRefHandle = new DataReportServiceCppRefHandle(cpp);
        }

        private unsafe nt.DataReportService Native()
        {
            return Module1.Native<nt.DataReportService>(_cppRefHandle.Get());
        }
        public override void SendEventInfo(UserInfoForDataReport userInfo, string eventName, string jsonInfo)
        {
            Native().SendEventInfo(userInfo, eventName, jsonInfo);
        }
        public override void SetLoginId(string loginId)
        {
            Native().SetLoginId(loginId);
        }
        public override void SetUploadShenceSwitch(bool isUpload)
        {
            Native().SetUploadShenceSwitch(isUpload);
        }

        public void Dispose()
        {
            _cppRefHandle.Dispose();
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Implemented by the app; the engine hands it the text it would print on its console.
    /// </summary>
    public abstract class IGlobalAdapter
    {
        public abstract void OnConsoleOutput(string log);
        /// <summary>
        /// The native handle holds the managed adapter itself; an empty handle gives null.
        /// </summary>
        internal unsafe static IGlobalAdapter FromCppOpt(GlobalAdapterHandleRaw* cpp)
        {
            return (IGlobalAdapter)Module1.Managed(cpp);
        }
        internal unsafe static IGlobalAdapter FromCpp(GlobalAdapterHandleRaw* cpp)
        {
            return FromCppOpt(cpp);
        }
    }

    public abstract class IGetMiscCallback
    {
        public abstract void OnResult(int result, string errMsg, string value);
        internal unsafe static IGetMiscCallback FromCppOpt(MiscHandleRaw* cpp)
        {
            return (IGetMiscCallback)Module1.Managed(cpp);
        }
        internal unsafe static IGetMiscCallback FromCpp(MiscHandleRaw* cpp)
        {
            return FromCppOpt(cpp);
        }
    }

    // The callbacks below are implemented by the app and handed to the engine; the native handle
    // holds the managed object, and an empty handle gives null.
    public abstract partial class ISetMiscCallback
    {
        internal unsafe static ISetMiscCallback FromCppOpt(SetMiscCallbackHandle* cpp)
        {
            return (ISetMiscCallback)Module1.Managed(cpp);
        }
    }

    public abstract partial class INetworkListener
    {
        internal unsafe static INetworkListener FromCppOpt(NetworkListenerHandle* cpp)
        {
            return (INetworkListener)Module1.Managed(cpp);
        }
    }

    public abstract partial class IGetHostCallback
    {
        internal unsafe static IGetHostCallback FromCppOpt(CallbackHandleAno* cpp)
        {
            return (IGetHostCallback)Module1.Managed(cpp);
        }
    }

    public abstract partial class IRequestCallback
    {
        internal unsafe static IRequestCallback FromCppOpt(RequestCallbackHolder* cpp)
        {
            return (IRequestCallback)Module1.Managed(cpp);
        }
    }

    public abstract partial class IStartUpdateCallback
    {
        internal unsafe static IStartUpdateCallback FromCppOpt(StartUpdateCallbackHandle* cpp)
        {
            return (IStartUpdateCallback)Module1.Managed(cpp);
        }
    }
}

/// <summary>
/// Owns the native data-report-service reference inside a 32-byte holder, like the other ref
/// handles of clw.cs.
/// </summary>
internal class DataReportServiceCppRefHandle : IDisposable
{
    private unsafe djinni.uu.DataReportServiceObjectHandle* _ptr;
    public unsafe DataReportServiceCppRefHandle(djinni.uu.DataReportServiceObjectHandle* ptr)
    {
        this._ptr = ptr;
    }

    internal unsafe djinni.uu.DataReportServiceObjectHandle* Get()
    {
        return _ptr;
    }

    public unsafe void Dispose()
    {
        if (_ptr != null)
        {
            Module1.Release(_ptr);
            Module1.delete(_ptr, 32u);
        }
        _ptr = null;
    }
}
