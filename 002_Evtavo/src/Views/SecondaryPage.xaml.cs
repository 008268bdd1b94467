using Evtavo.Contracts.Services;
using Evtavo.Contracts.ViewModels;
using Evtavo.Helpers;
using Evtavo.ViewModels;

using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Navigation;

namespace Evtavo.Views;

/// <summary>
/// Wrapper that shows a list page opened from another page (Home's sections, a retry): it
/// navigates its own frame to the page that <see cref="SecondaryParam.PageKey"/> names, with a
/// transition, which is how the list pages tell that they were opened as a secondary page.
/// </summary>
public sealed partial class SecondaryPage : Page
{
    public SecondaryViewModel ViewModel { get; }

    public SecondaryPage()
    {
        ViewModel = App.GetService<SecondaryViewModel>();
        InitializeComponent();
        // F5 on the wrapper refreshes the page it shows.
        ViewModel.RefreshPageHandler += () =>
        {
            if (ContentFrame.GetPageViewModel() is INavigationApiCall inner)
            {
                inner.RefreshPageData();
            }
        };
    }

    protected override void OnNavigatedTo(NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);
        if (e.Parameter is SecondaryParam param && App.GetService<IPageService>().GetPageType(param.PageKey) is Type pageType)
        {
            ContentFrame.Navigate(pageType, param.Parameter, new DrillInNavigationTransitionInfo());
        }
    }
}
