using CommunityToolkit.Mvvm.ComponentModel;

namespace Evtavo.ViewModels;

/// <summary>
/// State of the QR-code sign-in (UnLoggedPage and QRLoginDialog): exactly one of the four panels
/// is shown for the current state.
/// </summary>
public partial class UnLoggedViewModel : ObservableRecipient
{
    [ObservableProperty]
    private bool isCurrQRScanStateLoading = true;

    [ObservableProperty]
    private bool isCurrQRScanStateReady;

    [ObservableProperty]
    private bool isCurrQRScanStateSuccess;

    [ObservableProperty]
    private bool isCurrQRScanStateFailed;

    public void SetCurrQRScanState(QRSCANSTATE state)
    {
        IsCurrQRScanStateLoading = state == QRSCANSTATE.EM_QRSCAN_LOADING_STATE;
        IsCurrQRScanStateReady = state == QRSCANSTATE.EM_QRSCAN_READY_STATE;
        IsCurrQRScanStateSuccess = state == QRSCANSTATE.EM_QRSCAN_SUCCESS_STATE;
        IsCurrQRScanStateFailed = state == QRSCANSTATE.EM_QRSCAN_FAILED_STATE;
    }
}
