using Microsoft.Windows.ApplicationModel.Resources;

namespace Evtavo.Helpers;

/// <summary>
/// Looks up the app's strings (Strings/*/Resources.resw). A key without a string is given back as
/// it is, so a key that is itself the text, such as "第 {0} 季", needs no entry.
/// </summary>
public static class ResourceExtensions
{
    private static readonly ResourceLoader? Loader = CreateLoader();

    private static ResourceLoader? CreateLoader()
    {
        try
        {
            return new ResourceLoader();
        }
        catch (Exception)
        {
            return null;
        }
    }

    public static string GetLocalized(this string resourceKey)
    {
        var value = Loader?.GetString(resourceKey);
        return string.IsNullOrEmpty(value) ? resourceKey : value;
    }
}
