using Evtavo.Helpers;
using Evtavo.ViewModels;

using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;

namespace Evtavo.Views;

/// <summary>
/// Feedback page, shown in Settings' feedback window and inline frame: the feedback site, opened
/// with the user's feedback authorization.
/// </summary>
public sealed partial class FeedbackPage : Page
{
    public FeedbackViewModel ViewModel { get; }

    public FeedbackPage()
    {
        ViewModel = App.GetService<FeedbackViewModel>();
        InitializeComponent();
        ViewModel.WebViewService.Initialize(WebView);
        Unloaded += (_, _) => ViewModel.WebViewService.UnregisterEvents();
    }

    protected override async void OnNavigatedTo(NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);
        // The feedback window passes its theme; the inline frame passes a time stamp.
        if (e.Parameter is ElementTheme theme)
        {
            RequestedTheme = theme;
        }

        if (!Uri.TryCreate(FeedbackViewModel.FeedbackPageUrl, UriKind.Absolute, out var uri))
        {
            ViewModel.IsLoading = false;
            return;
        }

        await WebView.EnsureCoreWebView2Async();
        var token = await FeedbackHelper.GetFeedbackTokenAsync();
        var request = WebView.CoreWebView2.Environment.CreateWebResourceRequest(uri.AbsoluteUri, "GET", null,
            string.IsNullOrEmpty(token) ? string.Empty : "Authorization: " + token);
        WebView.CoreWebView2.NavigateWithWebResourceRequest(request);
    }
}
