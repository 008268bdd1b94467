/*
 * Pairs a library item with a Jellyfin credential, in the same shape as the Emby media class. The
 * image URI becomes null when empty, and the source type is Jellyfin.
 */
namespace Evtavo.Helpers;

public class JellyfinMediaImageFileInfo : ImageFileInfo
{
    public JellyfinMediaImageFileInfo(string imageTitle, string imageUri,
        NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials credential, EmbyRecord.Item item) : base(imageTitle,
        String.IsNullOrEmpty(imageUri) ? null : new Uri(imageUri), BsConst.empty, ImageFileSrcType.EmJellyfin,
        new NtHelperRecord.Base_File_Info(), 0)
    {
        imageFileType = ImageFileSrcType.EmJellyfin;
        Credential = credential;
        Item = item;
        // Credential must be non-null, since it is read unchecked here. The Jellyfin user id is
        // sent under the same embyauthorization key as the Emby variants.
        ExtraHeaders = new Dictionary<string, string> 
        {
            [BsConst.authorization] = credential.token,
            [BsConst.embyauthorization] = BsConst.mediabrowserQuote + credential.jellyfin_user_id + BsConst.mediabrowserQuote
        };
    }

    public NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials Credential { get; set; }


    public EmbyRecord.Item Item { get; set; }

    public double ItemSizeHeight
    {
        get;
        // SetProperty raises change notification, so a bound layout can react to height updates.
        set => SetProperty(ref field, value, nameof(ItemSizeHeight));
    }
}
