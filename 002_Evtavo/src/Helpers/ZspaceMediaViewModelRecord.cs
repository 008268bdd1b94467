/*
 * Pairs a display name and Zspace credentials with an EmbyRecord media library entry or item, so
 * the Emby model types are reused for Zspace content. The fields are readonly and take their
 * constructor arguments unchanged.
 */
namespace Evtavo.Helpers
{
    public class ZspaceMediaViewModelRecord(string name, NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials zspaceCredentials, EmbyRecord.MediaLibraryInfo item)
    {
        public readonly string Name = name;
        public readonly NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials ZspaceCredentials = zspaceCredentials;
        public readonly EmbyRecord.MediaLibraryInfo Item = item;
    }

    public class ZspaceItemViewModelRecord(string name, NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials zspaceCredentials, EmbyRecord.Item item)
    {
        public readonly string Name = name;
        public readonly NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials ZspaceCredentials = zspaceCredentials;
        public readonly EmbyRecord.Item Item = item;
    }
}
