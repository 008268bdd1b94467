/*
 * Wraps one Emby item for display. The constructor turns the base file info's watched and total
 * seconds into a whole percentage and a readable time-span text, and copies the caller's Emby
 * details. Only when the related info carries a credential does it build the headers sent with the
 * image request. An empty or null image URI reaches the base as a null Uri, and the base always
 * gets the Emby source type and an update time of 0.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Evtavo.Helpers;

public partial class EmbyImageFileInfo : ImageFileInfo
{
    public EmbyImageFileInfo(string imageTitle, string? imageUri, NtHelperRecord.Base_File_Info baseFileInfo,
        string tmdbId, EmMediaType mediaType, string embySubtitle, string? playterTitle = null,
        string? embyUserName = null, EmbyRelatedInfo? embyRelatedInfo = null, string? sessionTitle = null,
        string? sessionSubtitle = null) : base(imageTitle, String.IsNullOrEmpty(imageUri) ? null : new Uri(imageUri),
        tmdbId, ImageFileSrcType.EmEmby, baseFileInfo, 0)
    {
        imageFileType = ImageFileSrcType.EmEmby;

        // Takes the floor of watched*100/total in decimal arithmetic, so 90 of 3600 seconds gives
        // 2.5 and shows 2; a zero total yields 0 instead of a division by zero.
        VideoPlayProgress = baseFileInfo.total_duration == 0
            ? 0
            : (int)Math.Floor(baseFileInfo.watched_duration * 100m / baseFileInfo.total_duration);
        VideoTimeSpan = Humanizer.GetVideoTimeSpanText(TimeSpan.FromSeconds(baseFileInfo.watched_duration),
            TimeSpan.FromSeconds(baseFileInfo.total_duration));

        EmbySubtitle = embySubtitle;
        EmbyScore = embyRelatedInfo?.Item?.CommunityRating?.ToString(BsConst.F2);
        MediaType = mediaType;
        PlayerTitle = playterTitle;
        SessionTitle = sessionTitle;
        SessionSubtitle = sessionSubtitle;
        imageFileType = ImageFileSrcType.EmEmby;
        EmbyUserName = embyUserName;
        EmbyRelatedInfo = embyRelatedInfo;
        // With no credential, ExtraHeaders keeps whatever the base set. With one, the token goes
        // under the authorization key, and the user id, wrapped on both sides in the same quote
        // constant, goes under the second key.
        var embyCredential = embyRelatedInfo?.Credential;
        if (embyCredential is not null)
        {
            ExtraHeaders = new Dictionary<string, string>
            {
                [BsConst.authorization] = embyCredential.token,
                [BsConst.embyauthorization] = BsConst.mediabrowserQuote + embyCredential.emby_user_id + BsConst.mediabrowserQuote
            };
        }
    }

    [ObservableProperty] int _VideoPlayProgress;

    [ObservableProperty] string? _VideoTimeSpan;

    public string? EmbySubtitle { get; set; }

    public EmMediaType MediaType { get; set; }

    public string? PlayerTitle { get; set; }

    public string? SessionTitle { get; set; }

    public string? SessionSubtitle { get; set; }

    public string? EmbyUserName { get; set; }

    public EmbyRelatedInfo? EmbyRelatedInfo { get; set; }

    public string? EmbyScore { get; set; }

    [ObservableProperty] double _ItemSizeWidth;
    [ObservableProperty] double _ItemSizeHeight;
}
