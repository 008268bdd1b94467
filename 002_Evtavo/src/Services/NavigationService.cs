/*
 * Drives page navigation on whichever frame is assigned. The Frame setter moves the Navigated
 * subscription, and NavigateTo and GoBack move the frame and then tell the previous page's view
 * model that it was left. OnNavigated is raised by the frame and hands the parameter to the new
 * view model. The _clearNavigation flag carries a request from NavigateTo to the next OnNavigated,
 * and _lastParameterUsed lets NavigateTo skip repeats.
 */
using Evtavo.Contracts.Services;
using Evtavo.Contracts.ViewModels;
using Evtavo.Helpers;

using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;

namespace Evtavo.Services;

/// <summary>
/// Navigates the frame it is given (ShellPage switches it between its two frames) to the page that
/// IPageService maps a view-model key to.
/// </summary>
public class NavigationService : INavigationService
{
    private readonly IPageService _pageService;
    private object? _lastParameterUsed;
    private Frame? _frame;
    /// <summary>
    /// Set by NavigateTo, then consumed and reset by the next OnNavigated, which clears the back
    /// stack once.
    /// </summary>
    private bool _clearNavigation;

    public event NavigatedEventHandler? Navigated;

    public Frame Frame
    {
        get => _frame!;
        // Unsubscribing first keeps the old frame from calling OnNavigated after it stops being
        // the navigation target.
        set
        {
            UnregisterFrameEvents();
            _frame = value;
            RegisterFrameEvents();
        }
    }

    public bool CanGoBack => _frame != null && _frame.CanGoBack;

    public NavigationService(IPageService pageService)
    {
        _pageService = pageService;
    }

    private void RegisterFrameEvents()
    {
        if (_frame != null)
        {
            _frame.Navigated += OnNavigated;
        }
    }

    private void UnregisterFrameEvents()
    {
        if (_frame != null)
        {
            _frame.Navigated -= OnNavigated;
        }
    }

    public Task<bool> GoBack()
    {
        if (!CanGoBack)
        {
            return Task.FromResult(false);
        }

        // Read before GoBack, because afterwards the frame holds the previous page and its view
        // model.
        var vmBeforeNavigation = _frame!.GetPageViewModel();
        _frame.GoBack();
        if (vmBeforeNavigation is INavigationAware navigationAware)
        {
            navigationAware.OnNavigatedFrom();
        }

        return Task.FromResult(true);
    }

    /// <summary>
    /// Navigates unless the frame already shows that page with the same parameter; an unknown key
    /// does not navigate.
    /// </summary>
    public Task<bool> NavigateTo(string pageKey, object? parameter = null, bool clearNavigation = false)
    {
        var pageType = _pageService.GetPageType(pageKey);
        // Example: the frame shows page P, last opened with "a"; NavigateTo for P with "a" or with
        // null returns false, while "b" navigates.
        if (_frame == null || pageType == null
            || (_frame.Content?.GetType() == pageType && (parameter == null || parameter.Equals(_lastParameterUsed))))
        {
            return Task.FromResult(false);
        }

        _clearNavigation = clearNavigation;
        var vmBeforeNavigation = _frame.GetPageViewModel();
        var navigated = _frame.Navigate(pageType, parameter);
        if (navigated)
        {
            _lastParameterUsed = parameter;
            if (vmBeforeNavigation is INavigationAware navigationAware)
            {
                navigationAware.OnNavigatedFrom();
            }
        }

        return Task.FromResult(navigated);
    }

    private void OnNavigated(object sender, NavigationEventArgs e)
    {
        if (sender is Frame frame)
        {
            if (_clearNavigation)
            {
                // Runs after the new page is in place, so only the earlier entries are removed and
                // CanGoBack becomes false.
                frame.BackStack.Clear();
                _clearNavigation = false;
            }

            if (frame.GetPageViewModel() is INavigationAware navigationAware)
            {
                navigationAware.OnNavigatedTo(e.Parameter);
            }

            Navigated?.Invoke(sender, e);
        }
    }
}
