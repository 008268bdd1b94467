/*
 * Page refresh contract with a nested parameterless refresh delegate type.
 */
namespace Evtavo.Contracts.ViewModels
{
    public interface INavigationApiCall
    {
        void RefreshPageData();

        delegate void RefreshPageEventHandler();
    }
}
