/*
 * Shows a QR-code login dialog and drives it with two background polling chains. Opening the
 * dialog fetches a QR code once, renders it on the UI thread, and starts a state poll. That poll
 * starts itself again as a new task each round until the scan is confirmed, the code expires
 * (which fetches a new code) or its cancellation source is cancelled. The fetched code and the
 * last state response live in shared fields read by both chains, and UI changes from those chains
 * go through a dispatcher to the view model. Closing the dialog cancels both chains and, if the
 * account is now marked logged in, navigates the shell page.
 */
using Evtavo.Contracts.Services;
using Evtavo.Helpers;
using Evtavo.Services;
using Evtavo.ViewModels;
using Evtavo.Views;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media.Imaging;
using QRCoder;
using System.Threading;
using static Evtavo.Helpers.NtHelperRecord;
using System.IO;
using static Evtavo.Helpers.NetDiskHelper;
using System.Threading.Tasks;

namespace Evtavo.Controls;

public sealed partial class QRLoginDialog : UserControl
{
    /// <summary>
    /// Last successful QR fetch: its token is what the state poll sends and its URL is what gets
    /// rendered.
    /// </summary>
    QRCode_Png_RES? _currQRCodePng = null;
    
    /// <summary>
    /// Most recent state response, read before each poll to detect the move into scanning and by
    /// HandleLoginSucceeded for the account id and mobile.
    /// </summary>
    QRCode_State_RES? _currQRCode_State = null;
    
    Task? queryqrjob_t = null;
    Task? querycodestatejob_t = null;
    
    /// <summary>
    /// Each chain reads its source from these fields when a round starts, so cancelling or
    /// replacing the field is how a running chain is stopped or superseded.
    /// </summary>
    CancellationTokenSource? queryqrjob_cts = null!;
    CancellationTokenSource? querycodestatejob_cts = null!;

    /// <summary>
    /// Set only while the dialog is showing and nulled after it closes, which is why Hide is always
    /// called null-conditionally.
    /// </summary>
    ContentDialog _qrDlg;
    
    public UnLoggedViewModel ViewModel => _unLoggedViewModel;
    private readonly UnLoggedViewModel _unLoggedViewModel = new UnLoggedViewModel();

    public QRLoginDialog()
    {
        InitializeComponent();
    }

    public async Task ShowQRScanDialogAsync(XamlRoot xamlRoot)
    {
        // Prevents stacking a second dialog while the helper reports one open.
        if (ContentDialogHelper.IsDialogOpen)
        {
            return;
        }
        
        UpdateQRScanState(QRSCANSTATE.EM_QRSCAN_LOADING_STATE);
        queryqrjob_cts?.Cancel();
        queryqrjob_cts = new CancellationTokenSource();
        // The fetch starts before the dialog is shown, so the loading state is set first and the
        // code can arrive while the dialog opens.
        queryqrjob_t = Task.Factory.StartNew(LooperToQueryQRCode, queryqrjob_cts.Token);

        _qrDlg = new ContentDialog()
        {
            Content = this,
            XamlRoot = xamlRoot,
            BackgroundSizing = BackgroundSizing.InnerBorderEdge,
        };

        // Returns when the dialog closes, whether through the cancel link, HandleLoginSucceeded
        // calling Hide, or any other close.
        await ContentDialogHelper.ShowAsync(_qrDlg);

        // A state round still in flight stops at its next check of its captured source instead of
        // scheduling another round.
        queryqrjob_cts?.Cancel();
        querycodestatejob_cts?.Cancel();
        
        // Detaching the content lets this control be hosted by a new dialog on the next call,
        // since an element can have only one parent.
        _qrDlg.Content = null;
        _qrDlg = null!;

        // HandleLoginSucceeded sets this flag before hiding the dialog, so navigation follows a
        // confirmed scan or an account already logged in.
        if (App.GetService<ILocalSettingsService>().IsUerAccountLogged)
        {
            var shellPage = App.MainWindow.Content as ShellPage;
            if (shellPage != null)
            {
                
                   shellPage.NavigateToSelectItem();
                   
                
            }   
        }
        
    }

    /// <summary>
    /// Every path through the loop body returns, so each task does one fetch; a retry needs a new
    /// task from the refresh button or from expiry. As an async void Action, the Task from StartNew
    /// completes at the first await, so exceptions are handled by the catch here.
    /// </summary>
    private async void LooperToQueryQRCode()
    {
        try
        {
            // Captured once so that a refresh, which cancels the old source before replacing the
            // field, still stops this round.
            var cts = queryqrjob_cts;
            while (cts is { IsCancellationRequested: false })
            {
                var qrCodePng = await Evtavo.Helpers.NtHelper.Query_QRCode_PNG();
                // Checked again after the network await because the dialog may have closed or been
                // refreshed meanwhile.
                if (cts is not { IsCancellationRequested: false })
                {
                    return;
                }

                // A null response or any non-zero code ends the fetch on the failed panel until a
                // refresh starts a new fetch.
                if (qrCodePng is null || qrCodePng.code != 0)
                {
                    DataReportHelper.SendShenceEvent("QRLoginDialog",
                        new Dictionary<string, object>()
                        {
                            { "error_type", "request_qr_code_error" }
                        });
                    
                    UIDispatcher.TryEnqueue(DispatcherQueuePriority.Normal,
                        () =>
                        {
                            UpdateQRScanState(QRSCANSTATE.EM_QRSCAN_FAILED_STATE);
                        });
                    return;
                    
                }
                else
                {
                    DataReportHelper.SendShenceEvent("QRLoginDialog",
                        new Dictionary<string, object>()
                        {
                            { "error_type", "request_qr_code_success" }
                        });
                }

                // Stored before the dispatch so both the UI callback and the state poll read this
                // response.
                _currQRCodePng = qrCodePng;

                UIDispatcher.TryEnqueue(DispatcherQueuePriority.Normal, () =>
                {
                    UpdateQRScanState(QRSCANSTATE.EM_QRSCAN_READY_STATE);
                    if (_currQRCodePng?.data?.qrcode_url != null)
                    {
                        // If generation fails it returns null, leaving the image empty while the
                        // panel still shows ready.
                        QRImage.Source = GetQRCodeBitmapImage(_currQRCodePng?.data?.qrcode_url);
                    }

                    // 监听二维码状态
                    if (cts != null)
                    {
                        // Checked on the UI thread with the fetch's source, so a close or refresh
                        // between fetch and dispatch starts no state poll. An older state chain is
                        // cancelled first so only one polls.
                        if (!cts.Token.IsCancellationRequested)
                        {
                            querycodestatejob_cts?.Cancel();
                            querycodestatejob_cts = new CancellationTokenSource();
                            querycodestatejob_t = Task.Factory.StartNew(LooperToQueryQRState, querycodestatejob_cts.Token);
                        }
                    }
                });

                return;
            }
        }
        catch (Exception ex)
        {
            // The failed state reaches the UI through the main window's dispatcher here rather
            // than UIDispatcher.
            LogService.Log($"LooperToQueryQRCode error = {ex}", "QRLoginDialog.LooperToQueryQRCode");

            App.MainWindow?.DispatcherQueue?.TryEnqueue(DispatcherQueuePriority.Normal,
                () =>
                {
                    UpdateQRScanState(QRSCANSTATE.EM_QRSCAN_FAILED_STATE);
                });
        }
    }

    /// <summary>
    /// Each task runs one round: query, update the UI, wait, then start the next round as a new
    /// task whose new source is stored in the field. ShowQRScanDialogAsync or the refresh handler
    /// cancels that field to end the chain.
    /// </summary>
    private async void LooperToQueryQRState()
    {
        try
        {
            var cts = querycodestatejob_cts;
            if (cts is not { IsCancellationRequested: false })
            {
                return;
            }

            // The previous state is captured before the field is overwritten, so the scanning event
            // below fires only on the transition into scanning and not on every poll.
            string? prev_qrstate = _currQRCode_State?.data?.state ?? "";
            // Without a fetched token there is nothing to poll and the chain ends.
            if (_currQRCodePng?.data?.token is null)
            {
                return;
            }

            // query qr state
            _currQRCode_State = await Evtavo.Helpers.NtHelper.Query_QRCode_State(_currQRCodePng.data.token);

            
            if (cts is not { IsCancellationRequested: false })
            {
                return;
            }

            // A missing response or data shows the failed panel but polls again after one second,
            // so a later wait_scan or scanning answer restores the panel.
            if (_currQRCode_State is null || _currQRCode_State.data is null)
            {
                UIDispatcher.TryEnqueue(DispatcherQueuePriority.Normal, () =>
                {
                    UpdateQRScanState(QRSCANSTATE.EM_QRSCAN_FAILED_STATE);
                });

                await Task.Delay(1000);
                if (cts != null)
                {
                    if (!cts.Token.IsCancellationRequested)
                    {
                        querycodestatejob_cts = new CancellationTokenSource();
                        querycodestatejob_t = Task.Factory.StartNew(LooperToQueryQRState, querycodestatejob_cts.Token);
                    }
                }

                return;
            }

            // With a non-zero code no UI change is made; the chain only waits and polls again.
            if (_currQRCode_State?.code == 0)
            {
                // Confirmation ends the chain: no further round is scheduled.
                if (_currQRCode_State?.data?.state == QRCodeState.confirm)
                {
                    if (_currQRCode_State?.data?.user != null)
                    {
                        DataReportHelper.SetUserInfo(_currQRCode_State.data.user.id,
                            _currQRCode_State.data.user.mobile,
                            _currQRCode_State.data.user.type);
                    }

                    DataReportHelper.SendShenceEvent("NetDiskPage",
                        new Dictionary<string, object>()
                        {
                            { "error_type", "request_qr_login_success" }
                        });

                    UIDispatcher.TryEnqueue(DispatcherQueuePriority.Normal, HandleLoginSucceeded);

                    return;
                }
                else
                {
                    // Any state other than wait_scan, scanning or expired falls through to the
                    // failed panel.
                    QRSCANSTATE targetState = QRSCANSTATE.EM_QRSCAN_FAILED_STATE;
                    var currState = _currQRCode_State?.data?.state;
                    if (QRCodeState.waitscan == currState)
                    {
                        targetState = QRSCANSTATE.EM_QRSCAN_READY_STATE;
                    }
                    else if (QRCodeState.scanning == currState)
                    {
                        if (prev_qrstate != currState)
                        {
                            DataReportHelper.SendShenceEvent("NetDiskPage",
                                new Dictionary<string, object>()
                                {
                                    { "error_type", "request_qr_code_auth_success" }
                                });
                        }
                        
                        targetState = QRSCANSTATE.EM_QRSCAN_SUCCESS_STATE;
                    }
                    else if (QRCodeState.expired == currState )
                    {
                        // On expired a fresh QR code is requested; that fetch starts its own state
                        // loop, so this round returns without scheduling another poll.
                        targetState = QRSCANSTATE.EM_QRSCAN_LOADING_STATE;
                        // 超时 重新请求二维码
                        queryqrjob_cts = new CancellationTokenSource();
                        queryqrjob_t = Task.Factory.StartNew(LooperToQueryQRCode, queryqrjob_cts.Token);

                        return;
                    }

                    // 通知UI 切换状态 
                    UIDispatcher.TryEnqueue(DispatcherQueuePriority.Normal, () =>
                    {
                        UpdateQRScanState(targetState);
                    });
                }
            }

            // The server's wait is used only when above one second: 5 gives 5000 ms, while 1, 0 or
            // null give 3000 ms, because a lifted comparison with null is false.
            int? queryAfterSecond = _currQRCode_State?.data?.query_after_second;
            await Task.Delay(queryAfterSecond > 1
                ? queryAfterSecond.Value * 1000
                : 3000);

            if (cts != null)
            {
                // Uses the captured source: if the dialog closed or was refreshed during the
                // delay, that source is cancelled and the chain stops here.
                if (!cts.Token.IsCancellationRequested)
                {
                    querycodestatejob_cts = new CancellationTokenSource();
                    querycodestatejob_t = Task.Factory.StartNew(LooperToQueryQRState, querycodestatejob_cts.Token);
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception ends the chain on the failed panel; polling resumes only after a new
            // fetch.
            LogService.Log($"LooperToQueryQRState error = {ex}", "QRLoginDialog.LooperToQueryQRState");
            App.MainWindow?.DispatcherQueue?.TryEnqueue(DispatcherQueuePriority.Normal,
                () =>
                {
                    UpdateQRScanState(QRSCANSTATE.EM_QRSCAN_FAILED_STATE);
                });
        }
    }

    /// <summary>
    /// Runs on the UI thread via the dispatcher. Hiding the dialog last completes the awaited
    /// ShowAsync, whose continuation then sees the logged flag set and navigates.
    /// </summary>
    private void HandleLoginSucceeded()
    {
        // local settings store account info and logged 
        App.GetService<ILocalSettingsService>().UserAccountId =
            _currQRCode_State?.data?.user?.id;
        App.GetService<ILocalSettingsService>().UserAccountName =
            _currQRCode_State?.data?.user?.mobile;
        App.GetService<ILocalSettingsService>().IsUerAccountLogged = true;

        // get the shell page from root MainWindow of inner content
        var shellPage = App.MainWindow.Content as ShellPage;
        if (shellPage != null)
        {
            // Tells the shell's view model about the login alongside the persisted flag.
            shellPage.ViewModel.IsUserLoggedIn = true;
        }

        ClearAllCredentialsInfo();

        _qrDlg?.Hide();
    }

    private void UpdateQRScanState(QRSCANSTATE state)
    {
        // The background chains always reach this through a dispatcher enqueue, keeping view model
        // updates on the UI thread.
        ViewModel.SetCurrQRScanState(state);
    }

    private void MainViewRefreshButton_OnClick(object sender, RoutedEventArgs e)
    {
        // Cancels both chains before a fresh fetch, which starts a new state chain once the new
        // code is shown.
        UpdateQRScanState(QRSCANSTATE.EM_QRSCAN_LOADING_STATE);
        queryqrjob_cts?.Cancel();
        querycodestatejob_cts?.Cancel();
        queryqrjob_cts = new CancellationTokenSource();
        queryqrjob_t = Task.Factory.StartNew(LooperToQueryQRCode, queryqrjob_cts.Token);
    }

    private void LinkCancel_OnClick(object sender, RoutedEventArgs e)
    {
        // Closing returns control to ShowQRScanDialogAsync, which cancels both chains.
        _qrDlg?.Hide();
    }

    private BitmapImage? GetQRCodeBitmapImage(string? QRCodeTxt)
    {
        // Null or empty text yields no image rather than an exception.
        if (string.IsNullOrEmpty(QRCodeTxt))
        {
            return null;
        }

        try
        {
            QRCodeGenerator qrGenerator = new QRCodeGenerator();
            // Error correction level Q lets a code still scan with roughly a quarter of it
            // damaged.
            QRCodeData qrCodeData = qrGenerator.CreateQrCode(QRCodeTxt, QRCodeGenerator.ECCLevel.Q);
            PngByteQRCode qrCode = new PngByteQRCode(qrCodeData);
            // Each module is drawn 20 pixels wide, so the image width is 20 times the module
            // count.
            byte[] qrCodeImage = qrCode.GetGraphic(20);
            BitmapImage bitmapImage = new BitmapImage();
            using (MemoryStream ms = new MemoryStream(qrCodeImage))
            {
                ms.Position = 0;
                // SetSource reads the stream before the using block disposes it.
                bitmapImage.SetSource(ms.AsRandomAccessStream());
            }

            return bitmapImage;
        }
        catch (Exception ex)
        {
            // Only the message is logged; the caller receives null and shows no image.
            LogService.Log($"GetQRCodeBitmapImage error = {ex.Message}", "QRLoginDialog.GetQRCodeBitmapImage");
        }

        return null;
    }
}
