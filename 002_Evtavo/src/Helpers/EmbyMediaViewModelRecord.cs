/*
 * Pairs a display name and a set of Emby credentials with either a media library entry or a single
 * item, so one object carries what is needed to act on that entry. All fields are readonly and set
 * once from the primary constructor.
 */
namespace Evtavo.Helpers
{
    public class EmbyMediaViewModelRecord(string name, NtHelperRecord.GetDriveAllTokens_RES.Emby_credentials embyCredentials, EmbyRecord.MediaLibraryInfo item)
    {
        public readonly string Name = name;
        public readonly NtHelperRecord.GetDriveAllTokens_RES.Emby_credentials EmbyCredentials = embyCredentials;
        public readonly EmbyRecord.MediaLibraryInfo Item = item;
    }

    public class EmbyItemViewModelRecord(string name, NtHelperRecord.GetDriveAllTokens_RES.Emby_credentials embyCredentials, EmbyRecord.Item item)
    {
        public readonly string Name = name;
        public readonly NtHelperRecord.GetDriveAllTokens_RES.Emby_credentials EmbyCredentials = embyCredentials;
        public readonly EmbyRecord.Item Item = item;
    }
}
