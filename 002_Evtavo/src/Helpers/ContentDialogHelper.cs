/*
 * Shows WinUI content dialogs one at a time. A single-slot semaphore guards the display. ShowAsync
 * acquires it according to ConflictBehavior and records the dialog in currentDialog, then clears
 * the reference and releases the slot in finally. HideCurrentDialog and IsDialogOpen therefore see
 * the dialog only while it is shown. A missing XamlRoot is filled from the main window's content
 * before display.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace Evtavo.Helpers
{
    public static class ContentDialogHelper
    {
        // 跟踪当前正在显示的对话框
        private static ContentDialog currentDialog;
        // 信号量确保对话框按顺序显示
        private static readonly SemaphoreSlim _dialogSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// 显示对话框，防止重复显示
        /// </summary>
        /// <param name="dialog">对话框实例</param>
        /// <param name="behavior">冲突处理行为</param>
        /// <param name="placement">对话框位置</param>
        /// <returns>对话框结果</returns>
        public static async Task<ContentDialogResult> ShowAsync(
            ContentDialog dialog,
            ConflictBehavior behavior = ConflictBehavior.WaitInQueue,
            ContentDialogPlacement placement = ContentDialogPlacement.Popup)
        {
            // 最早时机设置XamlRoot，在测量前确保绑定
            SetDialogXamlRoot(dialog);

            // 处理冲突行为
            switch (behavior)
            {
                case ConflictBehavior.ReturnNone:
                    // A zero timeout only tests the slot. If another dialog holds it, this call
                    // returns None at once without waiting, and nothing is released because
                    // nothing was taken.
                    if (!await _dialogSemaphore.WaitAsync(0))
                    {
                        // 如果获取信号量失败，记录日志并返回
                        Services.LogService.Log(
                            $"中断对话框显示: 已有对话框正在显示.",
                            "ContentShowDialogError",
                            "ContentDialogHelper",
                            71);
                        return ContentDialogResult.None;
                    }
                    break;
                case ConflictBehavior.CloseCurrent:
                    // Hiding the open dialog lets its ShowAsync finish, and that call's finally
                    // releases the slot this call then waits for.
                    HideCurrentDialog();
                    await _dialogSemaphore.WaitAsync();
                    break;
                case ConflictBehavior.WaitInQueue:
                default:
                    await _dialogSemaphore.WaitAsync();
                    break;
            }

            // Everything after the slot is taken sits in this try. The finally then releases the
            // slot on success, on the filtered COM error and on any other exception, which still
            // propagates.
            try
            {
                // 记录当前对话框
                currentDialog = dialog;
                // 再次确保XamlRoot已设置，防止中间过程丢失
                SetDialogXamlRoot(dialog);
                // 显示对话框 - 这个方法捕获0x80000019异常
                return await dialog.ShowAsync(placement);
            }
            catch (COMException ex) when (ex.HResult == unchecked((int)0x80000019))
            {
                // 捕获特定COM异常并安全返回
                Services.LogService.Log(
                    $"中断对话框显示.异常信息: {ex.Message}",
                    "ContentShowDialogError",
                    "ContentDialogHelper",
                    103);

                // Only this one HRESULT is turned into a None result; other COM errors pass
                // through.
                return ContentDialogResult.None;
            }
            finally
            {
                // 清除对话框引用
                currentDialog = null;
                _dialogSemaphore.Release();
            }
        }

        /// <summary>
        /// 隐藏当前正在显示的对话框
        /// </summary>
        public static void HideCurrentDialog()
        {
            try
            {
                // With no dialog showing, the call does nothing; errors from Hide are logged and
                // swallowed.
                currentDialog?.Hide();
            }
            catch (Exception ex)
            {
                Services.LogService.Log(
                    $"中断对话框隐藏.异常信息: {ex.Message}",
                    "HideCurrentDialogError",
                    "ContentDialogHelper",
                    124);
            }
        }

        /// <summary>
        /// 检查是否有对话框正在显示
        /// </summary>
        public static bool IsDialogOpen => currentDialog != null;

        // 在对话框显示前确保XamlRoot已设置
        private static void SetDialogXamlRoot(ContentDialog dialog)
        {
            // A XamlRoot that is already set, including one set by the earlier call in ShowAsync,
            // is kept and nothing is logged.
            if (dialog.XamlRoot != null)
                return;

            // Failures reading the main window are swallowed. The code after this block only logs,
            // and the dialog is still shown without a XamlRoot.
            try
            {
                // 使用App.MainWindow获取当前活动窗口的XamlRoot
                var window = App.MainWindow;
                var content = window?.Content as FrameworkElement;
                if (content != null && content.XamlRoot != null)
                {
                    dialog.XamlRoot = content.XamlRoot;
                    return;
                }
            }
            catch
            {
                // 如果无法获取窗口XamlRoot，忽略异常并记录日志
            }

            // 如果上述方法都失败，记录日志
            Services.LogService.Log(
                $"中断对话框显示.XamlRoot未设置",
                "AsyncShowDialog",
                "ContentDialogHelper",
                152);
        }

        /// <summary>
        /// 对话框冲突处理行为
        /// </summary>
        public enum ConflictBehavior
        {
            /// <summary>
            /// Default; waits until the current dialog closes.
            /// </summary>
            WaitInQueue = 0,//等待队列处理
            ReturnNone = 1,//返回None
            CloseCurrent = 2,//关闭当前对话框
        }
    }
}
