/*
 * Resolution ids numbered from Em_ORIGIN_RES at 0 up to Em_MAX_RES at 9, in declaration order.
 */
using Windows.UI.Input;

namespace Evtavo.Helpers;



public enum EmResolutionID
{
    Em_ORIGIN_RES = 0,
    Em_360P_RES,
    Em_480P_RES,
    Em_720P_RES,
    Em_1080P_RES,
    Em_1440P_RES,
    Em_2160P_RES,
    Em_4K_RES,
    Em_OTHER_RES,
    Em_MAX_RES,
}
