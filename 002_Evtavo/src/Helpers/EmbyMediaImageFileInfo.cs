/*
 * Pairs an Emby library item with the credential used to reach it. The image URI becomes null when
 * empty, and request headers are always built from the credential's token and user id.
 */
namespace Evtavo.Helpers;

public class EmbyMediaImageFileInfo : ImageFileInfo
{
    public EmbyMediaImageFileInfo(string imageTitle, string imageUri,
        NtHelperRecord.GetDriveAllTokens_RES.Emby_credentials credential, EmbyRecord.Item item) : base(imageTitle,
        String.IsNullOrEmpty(imageUri) ? null : new Uri(imageUri), BsConst.empty, ImageFileSrcType.EmEmby,
        new NtHelperRecord.Base_File_Info(), 0)
    {
        imageFileType = ImageFileSrcType.EmEmby;
        Credential = credential;
        Item = item;
        // Credential must not be null, since its token and user id are read here without a check.
        ExtraHeaders = new Dictionary<string, string>
        {
            [BsConst.authorization] = credential.token,
            [BsConst.embyauthorization] = BsConst.mediabrowserQuote + credential.emby_user_id + BsConst.mediabrowserQuote
        };
    }

    public NtHelperRecord.GetDriveAllTokens_RES.Emby_credentials Credential { get; set; }
    
    public EmbyRecord.Item Item { get; set; }

    public double ItemSizeHeight
    {
        get;
        // Setting the height through SetProperty with its name notifies bindings, unlike the plain
        // Credential and Item setters.
        set => SetProperty(ref field, value,nameof(ItemSizeHeight));
    }
}
