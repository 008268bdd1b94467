/*
 * Holds the current ElementTheme and offers async initialize, set and apply operations for it.
 */
using System.Threading.Tasks;

using Microsoft.UI.Xaml;

namespace Evtavo.Contracts.Services;

public interface IThemeSelectorService
{
    ElementTheme Theme
    {
        get;
    }

    Task InitializeAsync();

    Task SetThemeAsync(ElementTheme theme);

    Task SetRequestedThemeAsync();
}
