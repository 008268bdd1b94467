using Microsoft.UI.Xaml;

namespace Evtavo.ViewModels;

/// <summary>
/// Paddings and item margins of the Home sections; the code does not show their sizes, so they
/// are zero.
/// </summary>
internal static class HomePageResources
{
    public static readonly Thickness CategoryGridViewPadding = new(0);
    public static readonly Thickness DefaultItemHorizonMargin = new(0);
    public static readonly Thickness DefaultOthersItemHorizonMargin = new(0);
    public static readonly Thickness EmbyGridViewPadding = new(0);
    public static readonly Thickness EmbyMediaGridViewPadding = new(0);
    public static readonly Thickness FnosGridViewPadding = new(0);
    public static readonly Thickness FnosMediaGridViewPadding = new(0);
    public static readonly Thickness JellyfinGridViewPadding = new(0);
    public static readonly Thickness JellyfinMediaGridViewPadding = new(0);
    public static readonly Thickness OthersGridViewPadding = new(0);
    public static readonly Thickness RecentPlayGridViewPadding = new(0);
    public static readonly Thickness VideoGridViewPadding = new(0);
}
