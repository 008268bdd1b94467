/*
 * Exposes two loading flags for the music page and passes refresh requests to any subscriber of
 * RefreshPageHandler.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Evtavo.Contracts.ViewModels;

namespace Evtavo.ViewModels;

public partial class MusicViewModel : ObservableRecipient,INavigationApiCall
{
    public MusicViewModel()
    {
    }

    /// <summary>
    /// The toolkit generates change-notifying properties from these fields.
    /// </summary>
    [ObservableProperty] public bool isShowLoadingProgress;
    [ObservableProperty] public bool isLoadingNextPageProgress;

    public event INavigationApiCall.RefreshPageEventHandler RefreshPageHandler;

    public void RefreshPageData()
    {
        // Skips raising when nobody has subscribed.
        if (RefreshPageHandler != null)
        {
            RefreshPageHandler();
        }
    }
}
