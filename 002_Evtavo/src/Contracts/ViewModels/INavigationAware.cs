/*
 * View model hooks for arriving with a navigation parameter and for leaving.
 */
namespace Evtavo.Contracts.ViewModels;

public interface INavigationAware
{
    void OnNavigatedTo(object parameter);

    void OnNavigatedFrom();
}
