using System.Collections.ObjectModel;

using CommunityToolkit.Mvvm.ComponentModel;

using Evtavo.Contracts.Services;
using Evtavo.Views;

using Microsoft.UI.Xaml.Navigation;

namespace Evtavo.ViewModels;

/// <summary>
/// State of ShellPage: the selected menu item, the back button, the sign-in state, the search box
/// and its history, and the update notice.
/// </summary>
public partial class ShellViewModel : ObservableRecipient
{
    [ObservableProperty]
    private bool isBackEnabled;

    [ObservableProperty]
    private bool isBackButtonVisible;

    [ObservableProperty]
    private bool isUserLoggedIn;

    [ObservableProperty]
    private bool isShowAnnouncementNoticeTips;

    [ObservableProperty]
    private string searchQuery = string.Empty;

    [ObservableProperty]
    private string upgradeContent = string.Empty;

    /// <summary>The selected menu item; ShellPage reads the field when it re-navigates to it.</summary>
    [ObservableProperty]
    internal object? selected;

    public INavigationService NavigationService { get; }

    public INavigationViewService NavigationViewService { get; }

    /// <summary>The page the navigation frame shows now.</summary>
    public object? CurrNavigatePage { get; private set; }

    /// <summary>Suggestions shown under the search box.</summary>
    public ObservableCollection<string> SearchSuggestions { get; } = new();

    /// <summary>The queries searched in this session, newest last.</summary>
    public List<string> SearchItems { get; } = new();

    public ShellViewModel(INavigationService navigationService, INavigationViewService navigationViewService)
    {
        NavigationService = navigationService;
        NavigationService.Navigated += OnNavigated;
        NavigationViewService = navigationViewService;
    }

    /// <summary>
    /// Follows the page with the menu selection; a page that no menu item shows keeps the current
    /// selection.
    /// </summary>
    private void OnNavigated(object sender, NavigationEventArgs e)
    {
        CurrNavigatePage = e.Content;
        if (e.SourcePageType == typeof(SettingsPage))
        {
            Selected = NavigationViewService.SettingsItem;
            return;
        }

        var selectedItem = NavigationViewService.GetSelectedItem(e.SourcePageType);
        if (selectedItem != null)
        {
            Selected = selectedItem;
        }
    }
}
