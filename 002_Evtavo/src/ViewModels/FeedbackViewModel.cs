using CommunityToolkit.Mvvm.ComponentModel;

using Evtavo.Contracts.Services;

namespace Evtavo.ViewModels;

/// <summary>
/// View model of the feedback page, which shows the feedback site in a WebView2.
/// </summary>
public partial class FeedbackViewModel : ObservableRecipient
{
    /// <summary>Address of the feedback site; the code names no host, so it is empty.</summary>
    public const string FeedbackPageUrl = "";

    [ObservableProperty]
    private bool isLoading = true;

    public IWebViewService WebViewService { get; }

    public FeedbackViewModel(IWebViewService webViewService)
    {
        WebViewService = webViewService;
        WebViewService.NavigationCompleted += (_, _) => IsLoading = false;
    }
}
