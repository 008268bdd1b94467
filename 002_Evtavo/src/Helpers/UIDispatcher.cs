using System;
using System.Runtime.InteropServices;
using CommunityToolkit.WinUI;
using Microsoft.UI.Dispatching;
using Evtavo.Services;

namespace Evtavo.Helpers
{
    /// <summary>
    /// 提供给 ViewModel 层与其他类库使用的 UI 线程调度入口。
    /// 将操作派发回主窗口所在的 UI 线程。
    /// </summary>
    public static class UIDispatcher
    {
        /// <summary>
        /// 指示 UI Dispatcher 是否当前有效且可用。
        /// 应用正在关闭时返回 false。
        /// </summary>
        public static bool IsAvailable
        {
            // The shutdown flag is checked before the window is touched, so no COM-backed property
            // is read once the app has begun to exit.
            get
            {
                if (App.IsShuttingDown)
                {
                    return false;
                }

                // Reading DispatcherQueue from a window being torn down can throw; any failure
                // counts as unavailable.
                try
                {
                    return App.MainWindow?.DispatcherQueue != null;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// 安全地将任务移交到 UI 线程执行。
        /// 隔离了包括底层系统 COM 组件或是 WinUI 资源丢失等潜在运行时崩溃风险。
        /// </summary>
        /// <param name="callback">希望在 UI 线程上执行的动作</param>
        /// <returns>如果成功派发任务为 true，否则为 false</returns>
        public static bool TryEnqueue(DispatcherQueueHandler callback)
        {
            // A null callback is rejected here rather than handed to the queue, so callers always
            // get a plain false.
            if (callback == null) return false;
            
            var dq = GetDispatcherQueue();
            if (dq == null) return false;

            // Only a failed handoff is caught here; an exception thrown later by the callback on
            // the UI thread is not.
            try
            {
                return dq.TryEnqueue(callback);
            }
            catch (COMException) { return false; }
            catch (InvalidComObjectException) { return false; }
            catch (ObjectDisposedException) { return false; }
            catch (Exception ex)
            {
                LogService.Log($"[UIDispatcher] 调度基础事件异常拦截 : {ex}");
                return false;
            }
        }

        /// <summary>
        /// 按指定优先级将任务移交到 UI 线程执行
        /// </summary>
        /// <param name="priority">调度优先级</param>
        /// <param name="callback">期望在 UI 线程被执行的行为</param>
        /// <returns>如果成功派发任务为 true，否则为 false</returns>
        public static bool TryEnqueue(DispatcherQueuePriority priority, DispatcherQueueHandler callback)
        {
            if (callback == null) return false;
            
            var dq = GetDispatcherQueue();
            if (dq == null) return false;

            try
            {
                return dq.TryEnqueue(priority, callback);
            }
            catch (COMException) { return false; }
            catch (InvalidComObjectException) { return false; }
            catch (ObjectDisposedException) { return false; }
            catch (Exception ex)
            {
                LogService.Log($"[UIDispatcher] 含有优先级 {priority} 的基础事件异常拦截 : {ex}");
                return false;
            }
        }

        /// <summary>
        /// Runs the callback on the UI thread and completes once it has run (or thrown); completes
        /// at once without running it when the UI dispatcher is gone.
        /// </summary>
        public static Task EnqueueAsync(Action callback, DispatcherQueuePriority priority = DispatcherQueuePriority.Normal)
        {
            var dq = GetDispatcherQueue();
            return dq == null ? Task.CompletedTask : dq.EnqueueAsync(callback, priority);
        }

        /// <summary>
        /// Returns null when the app is shutting down, when there is no main window or when reading
        /// the queue throws; both TryEnqueue overloads treat null as "not dispatched".
        /// </summary>
        private static DispatcherQueue GetDispatcherQueue()
        {
            if (App.IsShuttingDown)
            {
                return null;
            }

            try
            {
                return App.MainWindow?.DispatcherQueue;
            }
            catch
            {
                return null;
            }
        }
    }
}
