namespace Evtavo.Services;

/// <summary>
/// Log texts of the update check; each value is its name.
/// </summary>
internal static class Tags
{
    public const string UpgradeHelper = "UpgradeHelper";
    public const string DataManager = "DataManager";
    public const string DateInterface = "DateInterface";
    public const string Fail = "Fail";
    public const string Current = "Current";
    public const string Data = "Data";
    public const string True = "True";
    public const string test = "test";
    public const string UpdateType = "UpdateType";
}
