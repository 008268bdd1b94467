/*
 * Holds two loading flags for view binding, and RefreshPageData raises RefreshPageHandler so that
 * subscribers reload the page; if nothing is subscribed, the call does nothing.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Evtavo.Contracts.ViewModels;

namespace Evtavo.ViewModels;

public partial class AnineViewModel : ObservableRecipient, INavigationApiCall
{
    [ObservableProperty]
    public bool isShowLoadingProgress;

    [ObservableProperty]
    public bool isLoadingNextPageProgress;

    /// <summary>
    /// 刷新页面数据
    /// </summary>
    public void RefreshPageData()
    {
        RefreshPageHandler?.Invoke();
    }
    public event INavigationApiCall.RefreshPageEventHandler? RefreshPageHandler;
}
