/*
 * Pairs a display name and Jellyfin credentials with an EmbyRecord library entry or item, reusing
 * the Emby model types for Jellyfin content. Fields are readonly, and no argument is checked, so
 * whatever is passed in, null included, is stored as is.
 */
namespace Evtavo.Helpers
{
    public class JellyfinMediaViewModelRecord(string name, NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials jellyfinCredentials, EmbyRecord.MediaLibraryInfo item)
    {
        public readonly string Name = name;
        public readonly NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials JellyfinCredentials = jellyfinCredentials;
        public readonly EmbyRecord.MediaLibraryInfo Item = item;
    }

    public class JellyfinItemViewModelRecord(string name, NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials jellyfinCredentials, EmbyRecord.Item item)
    {
        public readonly string Name = name;
        public readonly NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials JellyfinCredentials = jellyfinCredentials;
        public readonly EmbyRecord.Item Item = item;
    }
}
