namespace Evtavo.Helpers;

/// <summary>
/// Names that ImageFileInfo uses. The code does not show the default picture files, their folders
/// or the drive name, so those are empty.
/// </summary>
public static class StaticString
{
    public const string ImageUri = "ImageUri";
    public const string imageFile_jpg = ".jpg";
    public const string imageFile_png = ".png";
    public const string imageFile_jpeg = ".jpeg";
    public const string recentPlayDefaultImageLocalFile = "";
    public const string ItemDefaultImageLocalFile = "";
    public const string homeDefaultImageLocalFile = "";
    public const string searchDefaultImageLocalFile = "";
    public const string categoryDefaultImageLocalFile = "";
    public const string resourceFile_RecentPlayDefaultImages = "";
    public const string resourceFile_DefaultImages = "";
    public const string resourceFile_SearchineDefaultImages = "";
    public const string resourceFile_CategoryDefaultImages = "";
    public const string systemDriveName = "";
}
