/*
 * QR scan states numbered from loading at 0 through the null state at 4.
 */
namespace Evtavo.ViewModels;

public enum QRSCANSTATE
{
    EM_QRSCAN_LOADING_STATE = 0,
    EM_QRSCAN_READY_STATE,
    EM_QRSCAN_SUCCESS_STATE,
    EM_QRSCAN_FAILED_STATE,
    EM_QRSCAN_NULL_STATE,
}
