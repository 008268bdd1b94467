/*
 * Connects to a remote network share through the Windows networking API. EstablishInner drops any
 * existing connection to the path, adds it again with the given credentials and logs both
 * statuses. Connect runs that call on a worker thread with a five-second limit per attempt and
 * tries up to three times for some error codes. It then turns the last status into a success flag
 * and a user-facing message. NetResource, ResourceType and ERROR_ID describe the native structure
 * and the codes it reads.
 */
using Evtavo.Services;


namespace Evtavo.Helpers;

public class NativeWin32APIHelper
{
    /// <summary>
    /// 网络连接工具类
    /// </summary>
    public class NetworkConnection
    {
        #region P/Invoke 声明

        /// <summary>
        /// 添加网络连接
        /// </summary>
        /// <param name="netResource">网络资源结构</param>
        /// <param name="password">连接密码</param>
        /// <param name="username">用户名</param>
        /// <param name="flags">连接标志</param>
        /// <returns>操作结果代码</returns>
        [System.Runtime.InteropServices.DllImport("mpr.dll", EntryPoint = "WNetAddConnection2A")]
        private static extern int WNetAddConnection2A(
            [System.Runtime.InteropServices.In] NetResource[] netResource,
            [System.Runtime.InteropServices.MarshalAs(
              System.Runtime.InteropServices.UnmanagedType.LPStr)]
                                                     string? password,
            [System.Runtime.InteropServices.MarshalAs(
              System.Runtime.InteropServices.UnmanagedType.LPStr)]
                                                     string username,
            int flags);

        /// <summary>
        /// 断开网络连接
        /// </summary>
        /// <param name="shareName">共享名称</param>
        /// <param name="dwFlags">断开标志</param>
        /// <param name="fForce">是否强制断开</param>
        /// <returns>操作结果代码</returns>
        [System.Runtime.InteropServices.DllImport("mpr.dll", EntryPoint = "WNetCancelConnection2A")]
        public static extern int WNetCancelConnection2A(
            [System.Runtime.InteropServices.MarshalAs(
              System.Runtime.InteropServices.UnmanagedType.LPStr)]
                                                        string shareName,
            int dwFlags,
            int fForce);

        #endregion

        /// <summary>
        /// 建立网络连接
        /// </summary>
        /// <param name="remotePath">远程路径</param>
        /// <param name="password">连接密码</param>
        /// <param name="username">用户名</param>
        /// <returns>操作结果代码</returns>
        private static int EstablishInner(string remotePath, string? username, string? password)
        {
            // Empty credentials become null, so the API receives NULL instead of empty strings;
            // for WNetAddConnection2, NULL means the current context's defaults rather than a
            // blank value.
            if (string.IsNullOrEmpty(username))
            {
                username = null;
            }
            if (string.IsNullOrEmpty(password))
            {
                password = null;
            }

            // The import takes an array, so a one-element array carries the single structure by
            // pointer. LocalName stays null, so no local drive letter is redirected.
            NetResource[] netResource = new NetResource[1];
            netResource[0].Scope = 2; // RESOURCE_GLOBALNET
            netResource[0].Type = ResourceType.Any;
            netResource[0].DisplayType = 3; // RESOURCEDISPLAYTYPE_SHARE
            netResource[0].Usage = 1; // RESOURCEUSAGE_CONNECTABLE
            netResource[0].RemoteName = remotePath;
            // A forced cancel removes any existing connection to the same path before it is added
            // again. Its status is only logged, so a failure here does not stop the add.
            int cancelStatus = WNetCancelConnection2A(remotePath, 0, 1);
            // Flag 1 is CONNECT_UPDATE_PROFILE, which asks Windows to remember the connection.
            int connectStatus = WNetAddConnection2A(netResource, password, username, 1);

            // The password is masked as ****** in the log; the user name is written as given.
            LogService.Log($"路径:【{remotePath}】, 用户名:【{username}】 " +
                $"密码:【{(string.IsNullOrEmpty(password) ? string.Empty : "******")}】 连接状态: {cancelStatus},{connectStatus}",
                "挂载");

            // Only the add status is returned; 0 means success.
            return connectStatus;
        }

        /// <summary>
        /// 异步建立网络连接，添加超时与重试以规避部分 NAS 的首次验证被遮盖问题。
        /// （使用 CancelAfter + Task.Run 方式实现超时）
        /// </summary>
        /// <param name="remotePath">远程路径</param>
        /// <param name="password">连接密码</param>
        /// <param name="username">用户名</param>
        /// <param name="showName">显示名称</param>
        /// <returns>是否连接成功及错误信息</returns>
        public static async Task<(bool success, string status)> Connect(string remotePath, string? username, string? password, string showName)
        {
            // Starting at -1 keeps success false when every attempt times out before any status
            // arrives.
            int status = -1;
            string error = string.Empty;
            int attempt = 0;

            for (; attempt < 3; attempt++)
            {
                // Each attempt gets its own token source and five-second limit, disposed at the
                // end of that iteration.
                using var cts = new CancellationTokenSource();
                cts.CancelAfter(TimeSpan.FromSeconds(5));

                try
                {
                    // Wrap WNetAddConnection2A in Task.Run so CancelAfter has a chance to trigger
                    status = await Task.Run(() => EstablishInner(remotePath, username, password)).WaitAsync(cts.Token).ConfigureAwait(false);
                    LogService.Log($"尝试挂载路径: {attempt} , 连接状态: {status} {status.ToString()}", "挂载");
                    if (status == 0) break; // success

                    // 1219 goes straight to the next attempt, and the final check also counts it
                    // as success, so three 1219 results still report true.
                    if (status == (int)ERROR_ID.ERROR_SESSION_CREDENTIAL_CONFLICT /*1219*/)
                    {
                        // Already have a network connection to the server; retry
                        continue;
                    }

                    // If specific errors that typically require retry as in SMB, break to evaluate
                    if (status == (int)ERROR_ID.ERROR_INVALID_PASSWORD /*86*/)
                    {
                        // A wrong password is not retried; the loop stops with this message naming
                        // showName.
                        error = showName + "的用户名或密码不正确，请检查用户名和密码是否正确";
                        break;
                    }

                    // These three codes are retried. Only on the third attempt with no user name
                    // does the loop stop with a prompt for credentials. With a user name the loop
                    // just runs out, and error stays empty unless an earlier timeout set it.
                    if (status == (int)ERROR_ID.ERROR_SMB_GUEST_LOGON_BLOCKED
                        || status == (int)ERROR_ID.ERROR_NTLM_BLOCKED
                        || status == (int)ERROR_ID.ERROR_ACCESS_DENIED)
                    {
                        // Retry for these potentially transient auth issues
                        if (attempt == 2 && string.IsNullOrEmpty(username))
                        {
                            error = "服务器拒绝匿名或受限访问，请在下一步输入用户名和密码";
                            break;
                        }
                        // will loop again (continue) to retry
                    }
                    else
                    {
                        // Other statuses — break and final evaluation after loop
                        break;
                    }
                }
                catch (OperationCanceledException)
                {
                    // Canceled due to timeout from CancelAfter
                    error = "连接超时";
                    // After a timeout the loop moves to the next attempt and status keeps its
                    // previous value. WaitAsync ends only the waiting, so the native call may
                    // still finish on its worker thread.
                    LogService.Log("连接尝试因超时而被取消", "挂载");
                }
            }

            // Success means 0 or 1219. For example, attempts returning 5, 5, 0 give true with an
            // empty error, while 86 on the first attempt gives false with the password message.
            bool success = (status == 0 || status == (int)ERROR_ID.ERROR_SESSION_CREDENTIAL_CONFLICT);
            // attempt is the index of the iteration that broke out, or 3 when all three ran.
            LogService.Log($"最终连接状态: {attempt} , 成功: {success} , 连接状态: {status} {status.ToString()} , 错误: {error}", "挂载");
            return (success, error);
        }
        /// <summary>
        /// 网络资源结构
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential,
                                                     CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private struct NetResource
        {
            /// <summary>
            /// Sequential fields mirror NETRESOURCE, and each string is marshaled as an ANSI LPStr
            /// to match the A entry points, overriding CharSet.Auto.
            /// </summary>
            public int Scope;
            public ResourceType Type;
            public int DisplayType;
            public int Usage;
            [System.Runtime.InteropServices.MarshalAs(
              System.Runtime.InteropServices.UnmanagedType.LPStr)]
            public string? LocalName;
            [System.Runtime.InteropServices.MarshalAs(
              System.Runtime.InteropServices.UnmanagedType.LPStr)]
            public string? RemoteName;
            [System.Runtime.InteropServices.MarshalAs(
              System.Runtime.InteropServices.UnmanagedType.LPStr)]
            public string? Comment;
            [System.Runtime.InteropServices.MarshalAs(
              System.Runtime.InteropServices.UnmanagedType.LPStr)]
            public string? Provider;
        }
        /// <summary>
        /// 网络资源类型
        /// </summary>
        private enum ResourceType : int
        {
            /// <summary>
            /// Any, Disk and Print take 0, 1 and 2 by implicit numbering.
            /// </summary>
            Any = 0,
            Disk,
            Print,
            Reserved = 0x00000008
        }
        /// <summary>
        /// 错误代码枚举
        /// </summary>
        public enum ERROR_ID : int
        {
            /// <summary>
            /// These are Win32 error codes from the mpr calls; Connect reads 0, 5, 86, 1219, 1272
            /// and 1937.
            /// </summary>
            ERROR_SUCCESS = 0,
            ERROR_BUSY = 170,
            ERROR_MORE_DATA = 234,
            ERROR_NO_BROWSER_SERVERS_FOUND = 6118,
            ERROR_INVALID_LEVEL = 124,
            ERROR_ACCESS_DENIED = 5,
            ERROR_INVALID_PASSWORD = 86,
            ERROR_INVALID_PARAMETER = 87,
            ERROR_BAD_DEV_TYPE = 66,
            ERROR_NOT_ENOUGH_MEMORY = 8,
            ERROR_NETWORK_BUSY = 54,            ERROR_BAD_NETPATH = 53,
            ERROR_NO_NETWORK = 1222,
            ERROR_INVALID_HANDLE_STATE = 1609,
            ERROR_EXTENDED_ERROR = 1208,
            ERROR_DEVICE_ALREADY_REMEMBERED = 1202,
            ERROR_NO_NET_OR_BAD_PATH = 1203,
            ERROR_SESSION_CREDENTIAL_CONFLICT = 1219,
            ERROR_SMB_GUEST_LOGON_BLOCKED = 1272,
            ERROR_NTLM_BLOCKED = 1937
        }

    }
}
