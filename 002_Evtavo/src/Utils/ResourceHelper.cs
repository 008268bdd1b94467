using Evtavo.Enums;
using Evtavo.Helpers;

namespace Evtavo.Utils;

/// <summary>The player's status strings, looked up by key and formatted.</summary>
public static class ResourceHelper
{
    public static string GetString(string key) => key.GetLocalized();

    public static string GetFormateString(this StringResourceType type, params object[] args) => string.Format(GetString(type.ToString()), args);
}
