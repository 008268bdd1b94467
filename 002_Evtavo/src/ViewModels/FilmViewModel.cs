/*
 * Holds the film page's two loading flags as bindable properties and forwards refresh requests to
 * subscribers of RefreshPageHandler.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media.Animation;
using CommunityToolkit.Mvvm.ComponentModel;
using Evtavo.Contracts.ViewModels;

namespace Evtavo.ViewModels;

public partial class FilmViewModel : ObservableRecipient, INavigationApiCall
{
    public const string ksLogServiceTag = nameof(FilmViewModel);

    public event INavigationApiCall.RefreshPageEventHandler RefreshPageHandler;

    [ObservableProperty]
    public bool isShowLoadingProgress;

    [ObservableProperty]
    public bool isLoadingNextPageProgress;

    public FilmViewModel()
    {
    }

    public void RefreshPageData()
    {
        // Skipping the call when nobody has subscribed avoids invoking a null delegate.
        if (this.RefreshPageHandler != null)
        {
            this.RefreshPageHandler();
        }
    }
}
