/*
 * Wraps one WebView2 so callers can go back, go forward and reload without holding the control. It
 * re-raises the control's navigation-completed event carrying only the error status. Until
 * Initialize is called, the navigation calls do nothing and CanGoBack and CanGoForward are false.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.UI.Xaml.Controls;
using Evtavo.Contracts.Services;
using Microsoft.Web.WebView2.Core;
namespace Evtavo.Services;

public class WebViewService : IWebViewService
{
    private WebView2? _webView;

    public Uri? Source => _webView?.Source;

    [MemberNotNullWhen(true, nameof(_webView))]
    public bool CanGoBack => _webView != null && _webView.CanGoBack;

    [MemberNotNullWhen(true, nameof(_webView))]
    public bool CanGoForward => _webView != null && _webView.CanGoForward;

    public event EventHandler<CoreWebView2WebErrorStatus>? NavigationCompleted;
    [MemberNotNull(nameof(_webView))]
    public void Initialize(WebView2 webView)
    {
        _webView = webView;
        _webView.NavigationCompleted += WebView_NavigationCompleted;
    }

    public void GoBack()
    {
        _webView?.GoBack();
    }

    public void GoForward()
    {
        _webView?.GoForward();
    }

    public void Reload()
    {
        _webView?.Reload();
    }

    /// <summary>
    /// This only detaches the handler; _webView stays set, so navigation calls still reach the
    /// control.
    /// </summary>
    public void UnregisterEvents()
    {
        if (_webView != null)
        {
            _webView.NavigationCompleted -= WebView_NavigationCompleted;
        }
    }

    private void WebView_NavigationCompleted(WebView2 sender, CoreWebView2NavigationCompletedEventArgs args)
    {
        // Subscribers receive this service as the sender and only the WebErrorStatus, not the full
        // event args.
        NavigationCompleted?.Invoke(this, args.WebErrorStatus);
    }
}
