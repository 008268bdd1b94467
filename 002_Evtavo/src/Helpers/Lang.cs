namespace Evtavo.Helpers;

/// <summary>
/// Texts of notifications and home-page log lines. The code does not show them, so they are empty.
/// </summary>
public static class Lang
{
    public const string AppNotificationService_LocalNotificationClick = "";
    public const string AppNotificationService_NotificationAccept = "";
    public const string Common_From = "";
    public const string Common_UserId = "";
    public const string HomePage_UnknownCredentialIdException = "";
    public const string HomeSection_MediaLibraryListIsNull = "";
    public const string Zspace_ItemId = "";
    public const string Zspace_MediaLibraryId = "";
}
