/*
 * Wraps a WebView2 passed to Initialize. It exposes the source and the back and forward state,
 * back, forward and reload commands, and a completion event that carries the web error status.
 */
using Microsoft.UI.Xaml.Controls;
using Microsoft.Web.WebView2.Core;

namespace Evtavo.Contracts.Services;

public interface IWebViewService
{
    Uri Source
    {
        get;
    }

    bool CanGoBack
    {
        get;
    }

    bool CanGoForward
    {
        get;
    }

    event EventHandler<CoreWebView2WebErrorStatus> NavigationCompleted;

    void Initialize(WebView2 webView);

    void GoBack();

    void GoForward();

    void Reload();

    void UnregisterEvents();
}
