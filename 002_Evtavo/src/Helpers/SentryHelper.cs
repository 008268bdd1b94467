/*
 * Sets up Sentry error reporting for the process and sends crash reports that carry a minidump of
 * the running process, the current page name and recent log and error-report files. InitSentry
 * configures the SDK and user scope, then sets the static flag that the process-exit handler
 * checks before closing the SDK. SendSentryCrash relies on that setup. It writes the dump to a
 * timestamped file under local application data and attaches it, along with the other files,
 * inside the capture scope callback. It then flushes for up to three seconds and, when a fail-fast
 * is expected, calls NtHelper.DisableSentryNativeForNextCrash.
 */
using System.Diagnostics;
using clr.wrapper;
using Evtavo.Contracts.Services;
using Evtavo.Services;
using Sentry;
using XamlBindings;

namespace Evtavo.Helpers;

public static class SentryHelper
{
    /// <summary>
    /// Set only at the end of InitSentry; read by the ProcessExit handler so Close runs only after
    /// the SDK was initialised.
    /// </summary>
    private static bool _isSentryEnabled;

    /// <summary>
    /// Initializes Sentry with user information and release version.
    /// </summary>
    /// <param name="username">The username.</param>
    /// <param name="userid">The user ID.</param>
    public static async void InitSentry(string username, string userid)
    {
        // Computed once and applied to both the options and the scope so the two always agree.
        var environment = AppInfo.GetServerType() == ServerType.Product ? Constant.SentryEnvironmentRelease : Constant.SentryEnvironmentDebug;

        SentrySdk.Init(options =>
        {
            options.Dsn = Constant.SentryDSN;
            options.Environment = environment;
            options.IsGlobalModeEnabled = true;
            options.AutoSessionTracking = true;
            // 设置合理的采样率
            options.TracesSampleRate = 1.0;
            options.AttachStacktrace = true;
            options.SendDefaultPii = true;

            options.Release = AppInfo.AppVersionToString(out var version);
            // 60L * 1024 * 1024 = 62,914,560 bytes; the long literal keeps the product 64-bit, and
            // the limit must exceed the minidump size or Sentry drops that attachment.
            options.MaxAttachmentSize = 60L * 1024 * 1024;

            // With these three integrations off, the SDK does not capture AppDomain,
            // unobserved-task or WinUI unhandled exceptions by itself; they are reported only
            // through explicit calls such as SendSentryCrash.
            options.DisableAppDomainUnhandledExceptionCapture();
            options.DisableUnobservedTaskExceptionCapture();
            options.DisableWinUiUnhandledExceptionIntegration();

            options.CaptureFailedRequests = false;
        });

        SentrySdk.ConfigureScope(scope =>
        {
            scope.User = new SentryUser
            {
                Id = userid,
                Username = username,
                IpAddress = Constant.UserIpAddress,
            };
            scope.Environment = environment;

            scope.Release = AppInfo.AppVersionToString(out var version);
        });

        _isSentryEnabled = true;

        // Close flushes queued events before the process ends.
        AppDomain.CurrentDomain.ProcessExit += (s, e) =>
        {
            if (_isSentryEnabled)
            {
                SentrySdk.Close();
            }
        };
    }

    /// <summary>
    /// Sends a crash report to Sentry including the exception, WER logs, page source, and minidump.
    /// </summary>
    /// <param name="exception">The exception that occurred.</param>
    public static void SendSentryCrash(Exception? exception, bool willFailFast = true)
    {
        // Marks the exception object in its Data dictionary so the same instance passed in twice
        // is reported once; a failure while marking is swallowed so the report still goes out.
        try
        {
            if (exception != null && exception.Data.Contains(Constant.HasReportedFlag))
            {
                LogService.Log($"Sentry 异常已处理，跳过重复上报: {exception.GetType().Name}: {exception.Message}", Constant.HelpersTag, "SendSentryCrash", 124);
                return;
            }

            if (exception != null)
            {
                exception.Data[Constant.HasReportedFlag] = true;
            }
        }
        catch
        {
            // 忽略去重标记失败，不影响崩溃上报主流程
        }

        var logDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Constant.SentryTempDumpFileName);
        // The timestamp in the file name gives each crash its own dump file inside logDir.
        var dumpPath = Path.Combine(logDir, Constant.SentryTempDumpFileNamePrefix + DateTime.Now.ToString(Constant.SentryFileNameDateFormat) + Constant.SentryTempDumpFileNameSuffix);

        var dumpAttached = false;
        // A failure creating the folder or writing the dump leaves dumpAttached false, and the
        // report continues with only the stack trace.
        try
        {
            Directory.CreateDirectory(logDir);
            dumpAttached = WriteCustomDump(dumpPath);
            if (dumpAttached)
            {
                var dumpInfo = new FileInfo(dumpPath);
                LogService.Log($"自定义 minidump 生成成功: {dumpInfo.Length / 1024.0 / 1024.0:F2} MB ({dumpInfo.Length} bytes)", Constant.HelpersTag, "SendSentryCrash", 147);
            }
        }
        catch (Exception ex)
        {
            LogService.Log($"自定义 minidump 生成失败, 改用堆栈文本: {ex.Message}", Constant.HelpersTag, "SendSentryCrash", 153);
        }
        LogService.Log($"dumpAttached={dumpAttached}, dump={dumpPath}", Constant.HelpersTag, "SendSentryCrash", 155);

        try
        {
            SentrySdk.CaptureException(
                exception,
                scope =>
                {
                    // Each step in the scope callback has its own try so one failure does not stop
                    // the remaining attachments.
                    try
                    {
                        var pageName = App.GetService<INavigationService>()?.Frame?.SourcePageType?.FullName;
                        if (!string.IsNullOrEmpty(pageName))
                        {
                            scope.SetTag(Constant.SentryCrashTagSourcePage, pageName);
                        }
                    }
                    catch {}

                    try
                    {
                        var fileExists = File.Exists(dumpPath);
                        // Both checks are needed: the native write must have succeeded and the
                        // file must still be on disk.
                        if (dumpAttached && fileExists)
                        {
                            scope.AddAttachment(dumpPath, AttachmentType.Default);
                            LogService.Log($"已成功附加 minidump, 路径: {dumpPath}", Constant.HelpersTag, "SendSentryCrash", 195);
                        }
                        else
                        {
                            LogService.Log($"未附加 minidump, occurred: {dumpAttached}, 应为 存在? {fileExists}, 路径: {dumpPath}", Constant.HelpersTag, "SendSentryCrash", 199);
                        }
                    }
                    catch (Exception ex) { LogService.Log($"附加dump失败: {ex.Message}, 路径: {dumpPath}", Constant.HelpersTag, "SendSentryCrash", 205); }

                    // Called before the log directory is read below.
                    NtHelper.CloseLog();

                    var logDirPath = NtHelper.GetLogDirPath();
                    if (Directory.Exists(logDirPath))
                    {
                        // Keeps files matching the pattern that end in either suffix, groups them
                        // by GetBaseFileName and takes the five newest per group; e.g. seven files
                        // sharing one known prefix form one group, so only five are attached,
                        // while a name with no known prefix forms its own group and is kept.
                        var files = Directory.GetFiles(logDirPath, Constant.SentryMatchedFilePatternWer, SearchOption.TopDirectoryOnly).Where(x => x.EndsWith(Constant.SentryMatchedFileSuffixLog) || x.EndsWith(Constant.SentryMatchedFileSuffixWer)).Select(x => new FileInfo(x)).GroupBy(info => GetBaseFileName(info.Name)).SelectMany(group => group.OrderByDescending(info => info.LastWriteTime).Take(5));
                        foreach (var file in files)
                        {
                            try
                            {
                                // Empty or deleted files are skipped.
                                if (file is { Exists: true, Length: > 0 })
                                {
                                    scope.AddAttachment(file.FullName, AttachmentType.Default);
                                }
                            }
                            catch {}
                        }
                    }
                }
            );

            // Blocks for at most three seconds so the event and its attachments can be sent before
            // a fail-fast ends the process.
            SentrySdk.FlushAsync(TimeSpan.FromSeconds(3)).GetAwaiter().GetResult();

            if (willFailFast)
            {
                try
                {
                    NtHelper.DisableSentryNativeForNextCrash();
                }
                catch {}
            }
        }
        catch (Exception eph)
        {
            try
            {
                LogService.Log($"上报Sentry时发生异常: {eph.GetType().Name}: {eph.Message}", Constant.HelpersTag, "SendSentryCrash", 259);
            }
            catch {}
        }
    }

    /// <summary>
    /// 获取去日期和时间部分
    /// </summary>
    private static string GetBaseFileName(string fileName)
    {
        // Prefix checks ignore case and collapse every name with a known prefix into one grouping
        // key; any other name stays its own key.
        if (fileName.StartsWith(Constant.SentryFileNameMatchPatternPid, StringComparison.OrdinalIgnoreCase))
            return Constant.SentryFileNameMatchPatternPid;
        if (fileName.StartsWith(Constant.SentryFileNameMatchPatternErrorreport, StringComparison.OrdinalIgnoreCase))
            return Constant.SentryFileNameMatchPatternErrorreport;

        return fileName;
    }

    /// <summary>
    /// Writes a MiniDumpNormal dump of the current process into path, overwriting any existing
    /// file; returns false if the native call fails, while errors opening the file propagate to the
    /// caller's catch.
    /// </summary>
    private static bool WriteCustomDump(string path)
    {
        using var process = Process.GetCurrentProcess();
        using var fs = new FileStream(
            path,
            FileMode.Create,
            FileAccess.Write,
            FileShare.None
        );

        var success = NativeMethods.MiniDumpWriteDump(
            process.Handle,
            process.Id,
            fs.SafeFileHandle.DangerousGetHandle(),
            NativeMethods.MiniDumpOptions.MiniDumpNormal,
            IntPtr.Zero,
            IntPtr.Zero,
            IntPtr.Zero
        );

        if (!success)
        {
            LogService.Log($"生成 minidump 失败: {path}", Constant.SentryTagName, "WriteCustomDump", 291);
            return false;
        }

        // Flushes before the stream is disposed so the dump is complete when it is attached.
        fs.Flush();
        LogService.Log($"自定义 minidump 生成成功: {path}", Constant.SentryTagName, "WriteCustomDump", 299);
        return true;
    }
}
