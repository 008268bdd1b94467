/*
 * Runs a QR-code login dialog: it fetches a login payload, draws it as a QR image, then polls the
 * scan state until the phone confirms, the code expires or the dialog closes.
 * ShowQRScanDialogAsync and RefreshQRClick start Code_Connect_qr on a background task. On success
 * it enqueues UI work that shows the image and starts Code_query_qrcode_state_task, which
 * schedules a new run of itself after each reply. Two cancellation token sources gate these
 * chains: each step checks its source before and after every await, and closing the dialog cancels
 * both. png_res and state_res carry the fetched token and the last reply between steps, and every
 * visual change goes through the view model.
 */
using QRCoder;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media.Imaging;
using System;
using System.IO;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using System.Threading;
using System.Drawing;
using System.Drawing.Imaging;
using Evtavo.ViewModels;
using Microsoft.UI.Xaml.Navigation;
using Microsoft.UI.Xaml.Controls.Primitives;
using Evtavo.Helpers;
using Evtavo.Services;
using Microsoft.UI.Dispatching;

namespace Evtavo.Views
{
    public sealed partial class UnLoggedPage : Page
    {
        /// <summary>
        /// Last successful QR fetch; its token is what each poll sends, so polling has nothing to
        /// send until this is set.
        /// </summary>
        private Helpers.NtHelperRecord.QRCode_Png_RES? png_res;
        /// <summary>
        /// Last poll reply; it supplies the previous state for change detection and the user data
        /// that LoginSuccessFul stores.
        /// </summary>
        private Helpers.NtHelperRecord.QRCode_State_RES? state_res;

        private Task? pngQueryTask = null;
        private Task? stateQueryTask = null;

        /// <summary>
        /// The steps read this field at each check rather than a captured token, so cancelling the
        /// current source stops whichever run checks it next.
        /// </summary>
        private CancellationTokenSource? pngQueryCts;
        /// <summary>
        /// Each poll round replaces this with a fresh source before scheduling the next round;
        /// cancelling it ends the chain at the next check.
        /// </summary>
        private CancellationTokenSource? stateQueryCts;

        public UnLoggedViewModel ViewModel { get; }

        public UnLoggedPage()
        {
            // The view model is resolved before InitializeComponent, so it is already set when the
            // markup loads.
            ViewModel = App.GetService<UnLoggedViewModel>();
            this.InitializeComponent();
        }

        /// <summary>
        /// Fetches the QR payload once. A failure is reported and shows the failed state; a success
        /// stores png_res and, on the UI thread, draws the image and starts polling.
        /// </summary>
        private async void Code_Connect_qr()
        {
            try
            {
                // Checked on both sides of the await because the dialog can close while the
                // request is pending; a cancelled run discards the result and leaves the UI alone.
                if (pngQueryCts == null || pngQueryCts.Token.IsCancellationRequested) return;
                var res = await Helpers.NtHelper.Query_QRCode_PNG();
                if (pngQueryCts == null || pngQueryCts.Token.IsCancellationRequested) return;

                // A null reply and a non-zero code are both treated as failure.
                if (res == null || res.code != 0)
                {
                    DataReportHelper.SendShenceEvent(DataReportHelper.UnFeachQrCodeFailed, new()
                    {
                        {DataReportHelper.EventModuleKey, DataReportHelper.EventModuleValue__Evtavo_Pull_New_User_QrCode_Failed},
                    });
                    Helpers.UIDispatcher.TryEnqueue(DispatcherQueuePriority.Normal, () => { SetCurrQRScanState(QRSCANSTATE.EM_QRSCAN_FAILED_STATE); });
                    return;
                }
                DataReportHelper.SendShenceEvent(DataReportHelper.UnFeachQrCodeFailed, new()
                {
                    {DataReportHelper.EventModuleKey, DataReportHelper.EventModuleValue__Evtavo_Pull_New_User_QrCode_Page},
                });
                // Stored before enqueueing so the UI callback and the polling it starts both read
                // this reply.
                this.png_res = res;
                Helpers.UIDispatcher.TryEnqueue(DispatcherQueuePriority.Normal, () =>
                {
                    SetCurrQRScanState(QRSCANSTATE.EM_QRSCAN_READY_STATE);
                    // With no URL the state still becomes ready, but the image is left unchanged.
                    if (png_res?.data?.qrcode_url != null)
                    {
                        QRImage!.Source = StrConvertToBitmap2(png_res?.data?.qrcode_url);
                    }
                    if (pngQueryCts != null)
                    {
                        // Polling starts only if the fetch was not cancelled while the callback
                        // waited in the queue.
                        if (!pngQueryCts.Token.IsCancellationRequested)
                        {
                            stateQueryCts = new CancellationTokenSource();
                            stateQueryTask = Task.Factory.StartNew(Code_query_qrcode_state_task, stateQueryCts.Token);
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                LogService.Log($"收到 get_QRCode_PNG_Exception: {ex}");
                App.MainWindow?.DispatcherQueue?.TryEnqueue(DispatcherQueuePriority.Normal, OnPngQueryFailed);
            }
        }

        /// <summary>
        /// One poll per run: query with the stored token, update the UI, then schedule the next run
        /// unless cancelled or finished.
        /// </summary>
        private async void Code_query_qrcode_state_task()
        {
            try
            {
                if (stateQueryCts == null || stateQueryCts.Token.IsCancellationRequested) return;

                // Captured before state_res is overwritten. For example, waitscan then scanning
                // sends the event once, while scanning then scanning does not.
                var oldState = state_res?.data?.state ?? DataReportHelper.DataReportEventState.None;
                // With no token the chain ends quietly, without a UI change or a new run.
                if (png_res?.data?.token == null) return;
                state_res = await Helpers.NtHelper.Query_QRCode_State(png_res.data.token);
                if (stateQueryCts == null || stateQueryCts.Token.IsCancellationRequested) return;

                // A missing reply shows the failed state and retries after a fixed 1 second, not
                // the server's interval.
                if (state_res == null || state_res.data == null)
                {
                    Helpers.UIDispatcher.TryEnqueue(DispatcherQueuePriority.Normal, SetCurrQRScanState_Query_Failed_UI);
                    await Task.Delay(1000);
                    if (stateQueryCts == null || stateQueryCts.Token.IsCancellationRequested) return;
                    stateQueryCts = new CancellationTokenSource();
                    stateQueryTask = Task.Factory.StartNew(Code_query_qrcode_state_task, stateQueryCts.Token);
                    return;
                }

                // A non-zero code changes no UI but still falls through to the delay and the next
                // poll.
                if (state_res?.code == 0)
                {
                    var state = state_res?.data?.state;

                    // Confirm ends polling: this path returns without scheduling another run.
                    if (state == Helpers.NtHelperRecord.QRCodeState.confirm)
                    {
                        if (state_res.data.user != null)
                        {
                            DataReportHelper.SetUserInfo(state_res.data.user.id, state_res.data.user.mobile, state_res.data.user.type);
                        }
                        DataReportHelper.SendShenceEvent(DataReportHelper.UnFeachQrCodeFailed, new()
                        {
                            {DataReportHelper.EventModuleKey, DataReportHelper.EventModuleValue__Evtavo_Pull_New_User_Login_Success},
                        });
                        Helpers.UIDispatcher.TryEnqueue(DispatcherQueuePriority.Normal, LoginSuccessFul);
                        return;
                    }

                    // Any state not matched below shows as failed.
                    var uiState = QRSCANSTATE.EM_QRSCAN_FAILED_STATE;
                    if (state == Helpers.NtHelperRecord.QRCodeState.waitscan)
                    {
                        uiState = QRSCANSTATE.EM_QRSCAN_READY_STATE;
                    }
                    else if (state == Helpers.NtHelperRecord.QRCodeState.scanning)
                    {
                        // Only the change into scanned (waiting for the phone's confirmation) is
                        // reported. A repeated reply just updates the UI.
                        if (oldState != state)
                        {
                            DataReportHelper.SendShenceEvent(DataReportHelper.UnFeachQrCodeFailed, new()
                            {
                                {DataReportHelper.EventModuleKey, DataReportHelper.EventState.Confirm },
                            });
                        }
                        uiState = QRSCANSTATE.EM_QRSCAN_SUCCESS_STATE;
                    }
                    else if (state == Helpers.NtHelperRecord.QRCodeState.expired)
                    {
                        // Expired returns before the UI update below and schedules no further
                        // poll; the new fetch starts its own polling once it succeeds.
                        uiState = QRSCANSTATE.EM_QRSCAN_LOADING_STATE;
                        pngQueryCts = new CancellationTokenSource();
                        pngQueryTask = Task.Factory.StartNew(Code_Connect_qr, pngQueryCts.Token);
                        return;
                    }
                    Helpers.UIDispatcher.TryEnqueue(DispatcherQueuePriority.Normal, () =>
                    {
                        SetCurrQRScanState(uiState);
                    });
                }

                // Wait time is the server's query_after_second if above 1, otherwise 3 seconds: 5
                // gives 5000 ms, while 1, 0 or null give 3000 ms.
                var query_after_second = state_res?.data?.query_after_second;
                await Task.Delay((query_after_second > 1 ? query_after_second!.Value : 3) * 1000);
                if (stateQueryCts == null || stateQueryCts.Token.IsCancellationRequested) return;
                stateQueryCts = new CancellationTokenSource();
                stateQueryTask = Task.Factory.StartNew(Code_query_qrcode_state_task, stateQueryCts.Token);
            }
            catch (Exception ex)
            {
                LogService.Log($"收到 get_QRCode_State_Exception: {ex}");
                // An exception ends the polling chain: the failed state is shown and no new run is
                // scheduled.
                App.MainWindow?.DispatcherQueue?.TryEnqueue(DispatcherQueuePriority.Normal, OnStateQueryFailed);
            }
        }

        /// <summary>
        /// Does nothing while another dialog is open. The fetch starts before the dialog is shown;
        /// the await holds until the dialog closes, after which both chains are cancelled.
        /// </summary>
        public async Task ShowQRScanDialogAsync(XamlRoot? xamlRoot = null)
        {
            if (!ContentDialogHelper.IsDialogOpen)
            {
                SetCurrQRScanState(QRSCANSTATE.EM_QRSCAN_LOADING_STATE);

                // Cancels any earlier fetch before its source is replaced.
                pngQueryCts?.Cancel();
                pngQueryCts = new CancellationTokenSource();
                pngQueryTask = Task.Factory.StartNew(Code_Connect_qr, pngQueryCts.Token);

                // 在显示对话框前设置 XamlRoot
                this.UnloginQRDialog.XamlRoot = xamlRoot ?? this.XamlRoot;
                await Helpers.ContentDialogHelper.ShowAsync(this.UnloginQRDialog);

                // Cancelling here stops any fetch or poll still in flight after the dialog closes.
                this.pngQueryCts?.Cancel();
                this.stateQueryCts?.Cancel();

                // LoginSuccessFul sets this flag before hiding the dialog, so navigation follows
                // only a completed login.
                if (App.GetService<Contracts.Services.ILocalSettingsService>().IsUerAccountLogged)
                {
                    ((ShellPage)App.MainWindow.Content).NavigateToSelectItem();
                }
            }
        }

        private async void OnLoginButtonClick(object sender, RoutedEventArgs e)
        {
            await ShowQRScanDialogAsync();
        }

        private void OnUnloginQRDialogHide(object sender, RoutedEventArgs e)
        {
            // Hiding the dialog lets the await in ShowQRScanDialogAsync complete.
            this.UnloginQRDialog.Hide();
        }

        /// <summary>
        /// This cancels the previous fetch and polling before replacing pngQueryCts.
        /// </summary>
        private void RefreshQRClick(object sender, RoutedEventArgs e)
        {
            SetCurrQRScanState(QRSCANSTATE.EM_QRSCAN_LOADING_STATE);
            pngQueryCts?.Cancel();
            stateQueryCts?.Cancel();
            pngQueryCts = new CancellationTokenSource();
            // The new fetch starts a fresh polling chain once it succeeds.
            pngQueryTask = Task.Factory.StartNew(Code_Connect_qr, pngQueryCts.Token);
        }

        #region 生成二维码

        /// <summary>
        /// Main renderer: PngByteQRCode writes PNG bytes directly at 20 pixels per module, with
        /// quiet zones. Null or empty input returns null, and any exception falls back to
        /// StrConvertToBitmap.
        /// </summary>
        private BitmapImage? StrConvertToBitmap2(string? strSource)
        {
            if (string.IsNullOrEmpty(strSource)) { return default; }

            try
            {
                var generator = new QRCodeGenerator();
                // Error-correction level Q is used by every renderer here.
                var data = generator.CreateQrCode(strSource, QRCodeGenerator.ECCLevel.Q);
                // 使用PngByteQRCode（不依赖GDI+）
                var pngCode = new PngByteQRCode(data);
                var bytes = pngCode.GetGraphic(20, true);
                
                var result = new BitmapImage();
                using (var stream = new MemoryStream(bytes))
                {
                    // The stream is rewound so SetSource reads from the first byte.
                    stream.Position = 0;
                    result.SetSource(stream.AsRandomAccessStream());
                }
                return result;
            }
            catch (Exception ex)
            {
                LogService.Log($"创建二维码异常2-1:{ex.Message}");
                // 降级到QRCode方法
                return StrConvertToBitmap(strSource);
            }
        }

        /// <summary>
        /// 备用方法：当PngByteQRCode失败时使用
        /// </summary>
        private BitmapImage? StrConvertToBitmap(string strSource)
        {
            // Fallback renderer: draws a System.Drawing bitmap at 10 pixels per module and saves
            // it as PNG in memory. It returns null on failure, which leaves the image source null.
            try
            {
                var generator = new QRCodeGenerator();
                var data = generator.CreateQrCode(strSource, QRCodeGenerator.ECCLevel.Q);
                var qrCode = new QRCode(data);
                //调用生成二维码的方法  首先要引用drawing
                Bitmap bmp = qrCode.GetGraphic(10);

                var result = new BitmapImage();
                using (var stream = new MemoryStream())
                {
                    bmp.Save(stream, ImageFormat.Png);
                    // Save leaves the position at the end of the stream, so it must be rewound
                    // before reading.
                    stream.Position = 0;
                    result.SetSource(stream.AsRandomAccessStream());
                }
                return result;
            }
            catch (Exception ex)
            {
                LogService.Log($"创建二维码异常2:{ex.Message}");
                return default;
            }
        }

        /// <summary>
        /// Same flow as the fallback, but it draws black on white and places a logo image over the
        /// code.
        /// </summary>
        [Obsolete("Use StrConvertToBitmap3 instead, which doesn't depend on GDI+")]
        private BitmapImage? StrConvertToBitmap3(string strSource)
        {
            try
            {
                QRCoder.QRCodeGenerator qrGenerator = new();
                QRCode? qrCode = new(qrGenerator.CreateQrCode(strSource, QRCodeGenerator.ECCLevel.Q));
                // The logo path is relative to the app's base directory; a missing file throws
                // here and the method returns null.
                System.Drawing.Bitmap logoBitmap = new(Path.Combine(AppContext.BaseDirectory, R.UI.nixfilm_transparent));
                Bitmap bmp = qrCode.GetGraphic(10, System.Drawing.Color.Black, System.Drawing.Color.White, logoBitmap);

                var result = new BitmapImage();
                using (var stream = new MemoryStream())
                {
                    bmp.Save(stream, ImageFormat.Png);
                    stream.Position = 0;
                    result.SetSource(stream.AsRandomAccessStream());
                }
                return result;
            }
            catch (Exception ex)
            {
                LogService.Log($"创建二维码异常3:{ex.Message}");
                return default;
            }
        }

        #endregion
         
        /// <summary>
        /// These three handlers all show the failed state; each is queued from a different failure
        /// path.
        /// </summary>
        private void OnPngQueryFailed()
        {
            SetCurrQRScanState(QRSCANSTATE.EM_QRSCAN_FAILED_STATE);
        }

        private void OnStateQueryFailed()
        {
            SetCurrQRScanState(QRSCANSTATE.EM_QRSCAN_FAILED_STATE);
        }

        private void SetCurrQRScanState_Query_Failed_UI()
        {
            SetCurrQRScanState(QRSCANSTATE.EM_QRSCAN_FAILED_STATE);
        }

        /// <summary>
        /// Runs on the UI thread. It stores the user id and mobile from the last reply, sets the
        /// logged-in flag, updates the shell view model, clears net-disk credentials, then hides
        /// the dialog. The flag must be set before the hide, because the hide resumes
        /// ShowQRScanDialogAsync, which reads it.
        /// </summary>
        private async void LoginSuccessFul()
        {
            App.GetService<Contracts.Services.ILocalSettingsService>().UserAccountId = state_res?.data?.user?.id;
            App.GetService<Contracts.Services.ILocalSettingsService>().UserAccountName = state_res?.data?.user?.mobile;
            App.GetService<Contracts.Services.ILocalSettingsService>().IsUerAccountLogged = true;
            // The shell view model is updated only when the window content is a ShellPage.
            if (App.MainWindow.Content is ShellPage shellPage) { shellPage.ViewModel.IsUserLoggedIn = true; }
            NetDiskHelper.ClearAllCredentialsInfo();
            OnUnloginQRDialogHide(this, null!);
        }

        /// <summary>
        /// Single route for scan-state changes; background steps reach it only through a dispatcher
        /// queue.
        /// </summary>
        private void SetCurrQRScanState(QRSCANSTATE state)
        {
            this.ViewModel.SetCurrQRScanState(state);
        }
    }
}
