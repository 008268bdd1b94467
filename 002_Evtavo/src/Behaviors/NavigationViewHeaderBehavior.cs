/*
 * Keeps a NavigationView's header in step with the page in its frame. The behaviour listens to the
 * navigation service's Navigated event and records the page shown. It recomputes Header and
 * AlwaysShowHeader on each navigation and whenever one of its three dependency properties changes.
 * Property callbacks reach a behaviour only through the static _current, so property changes
 * update only the most recently attached instance.
 */
using CommunityToolkit.WinUI;

using Evtavo.Contracts.Services;

using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using Microsoft.Xaml.Interactivity;

namespace Evtavo.Behaviors;

/// <summary>
/// Sets the NavigationView's header from the page shown: the page's HeaderContext when it has
/// one, otherwise DefaultHeader (the selected menu item's text); HeaderMode hides it.
/// </summary>
public class NavigationViewHeaderBehavior : Behavior<NavigationView>
{
    /// <summary>
    /// Set in OnAttached and read by the static property-changed callbacks, which have no instance
    /// of their own; while null, those callbacks do nothing.
    /// </summary>
    private static NavigationViewHeaderBehavior? _current;

    /// <summary>
    /// Null until the first navigation that lands on a Page; UpdateHeader returns early until then.
    /// </summary>
    private Page? _currentPage;

    public object DefaultHeader
    {
        get => GetValue(DefaultHeaderProperty);
        set => SetValue(DefaultHeaderProperty, value);
    }

    public static readonly DependencyProperty DefaultHeaderProperty =
        DependencyProperty.Register("DefaultHeader", typeof(object), typeof(NavigationViewHeaderBehavior), new PropertyMetadata(null, (d, e) => _current?.UpdateHeader()));

    public static NavigationViewHeaderMode GetHeaderMode(Page item) => (NavigationViewHeaderMode)item.GetValue(HeaderModeProperty);

    public static void SetHeaderMode(Page item, NavigationViewHeaderMode value) => item.SetValue(HeaderModeProperty, value);

    /// <summary>
    /// The default is Always, so a page without this attached value gets a header that stays
    /// visible even when it is empty.
    /// </summary>
    public static readonly DependencyProperty HeaderModeProperty =
        DependencyProperty.RegisterAttached("HeaderMode", typeof(NavigationViewHeaderMode), typeof(NavigationViewHeaderBehavior), new PropertyMetadata(NavigationViewHeaderMode.Always, (d, e) => _current?.UpdateHeader()));

    public static object GetHeaderContext(Page item) => item.GetValue(HeaderContextProperty);

    public static void SetHeaderContext(Page item, object value) => item.SetValue(HeaderContextProperty, value);

    public static readonly DependencyProperty HeaderContextProperty =
        DependencyProperty.RegisterAttached("HeaderContext", typeof(object), typeof(NavigationViewHeaderBehavior), new PropertyMetadata(null, (d, e) => _current?.UpdateHeader(d as Page)));

    protected override void OnAttached()
    {
        base.OnAttached();
        // Navigation events drive the header from here on; OnDetaching removes this same handler.
        App.GetService<INavigationService>().Navigated += OnNavigated;
        _current = this;
    }

    protected override void OnDetaching()
    {
        base.OnDetaching();
        App.GetService<INavigationService>().Navigated -= OnNavigated;
    }

    private void OnNavigated(object sender, NavigationEventArgs e)
    {
        // A navigation whose content is not a Page leaves the previous page and header in place.
        if (sender is Frame frame && frame.Content is Page page)
        {
            _currentPage = page;
            UpdateHeader();
        }
    }

    /// <summary>
    /// <paramref name="source"/> is the page whose HeaderContext changed: the page shown, or a page
    /// shown inside it (SecondaryPage's frame); a page that is not shown leaves the header as it is.
    /// </summary>
    private void UpdateHeader(Page? source = null)
    {
        if (_currentPage == null)
        {
            return;
        }

        var page = source ?? _currentPage;
        // Example: a HeaderContext change on an inner page passes when its frame's nearest
        // ancestor Page is the page shown; a change on any other page returns here.
        if (page != _currentPage && page.Frame?.FindAscendant<Page>() != _currentPage)
        {
            return;
        }

        // The mode is always read from the page shown, never from the inner source page.
        if (GetHeaderMode(_currentPage) == NavigationViewHeaderMode.Never)
        {
            AssociatedObject.Header = null;
            AssociatedObject.AlwaysShowHeader = false;
            return;
        }

        // The content comes from the source page, but visibility from the page shown; a null
        // context falls back to DefaultHeader.
        AssociatedObject.Header = GetHeaderContext(page) ?? DefaultHeader;
        AssociatedObject.AlwaysShowHeader = GetHeaderMode(_currentPage) == NavigationViewHeaderMode.Always;
    }
}
