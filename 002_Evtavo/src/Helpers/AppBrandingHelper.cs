namespace Evtavo.Helpers;

/// <summary>The app's name as one word, for folder names.</summary>
public static class AppBrandingHelper
{
    public static string BrandTightName() => nameof(Evtavo);
}
