using System.Reflection;
using Evtavo.Helpers;
using Windows.ApplicationModel;

namespace XamlBindings;

/// <summary>
/// The app's name, version and the identity strings that the clients send. The version is the
/// package's when the app runs packaged, else the assembly's.
/// </summary>
internal static class AppInfo
{
    public const string AppName = BaseConstants.APP_NAME;

    public static string NetDiskUserAgent => GetUserAgent();

    public static string EmbyForwardUserAgent => GetUserAgent();

    public static string GetVersion(out Version version)
    {
        if (RuntimeHelper.IsMSIX)
        {
            var packageVersion = Package.Current.Id.Version;
            version = new Version(packageVersion.Major, packageVersion.Minor, packageVersion.Build, packageVersion.Revision);
        }
        else
        {
            version = Assembly.GetExecutingAssembly().GetName().Version!;
        }
        return version.ToString();
    }

    public static string AppVersionToString(out Version version) => GetVersion(out version);

    public static string GetVersionDescription(out Version version) => $"{AppName} - {GetVersion(out version)}";

    /// <summary>
    /// The inner version number that the update service compares, in the backend's form: the four
    /// parts of the version as digits, so 1.0.0.0 gives 1000.
    /// </summary>
    public static int GetVersionCode()
    {
        GetVersion(out var version);
        return version.Major * 1000 + version.Minor * 100 + version.Build * 10 + version.Revision;
    }

    public static string GetUserAgent() => $"{AppName}/{GetVersion(out _)}";

    public static string GetClientInfo() => GetVersion(out _);

    /// <summary>The client key that the media-server clients send; the code does not show it.</summary>
    public static string A() => string.Empty;

    /// <summary>Whether the player window is maximized.</summary>
    public static bool CheckMaxState() => Evtavo.App.GetService<Evtavo.Services.IWindowPresenterService>().IsMaximized;

    public static clr.wrapper.ServerType GetServerType() => clr.wrapper.ServerType.Product;
}
