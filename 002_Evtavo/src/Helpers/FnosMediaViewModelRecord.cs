/*
 * Bundles a display name and Fnos credentials with an Emby-shaped media library entry or item, so
 * the same EmbyRecord types describe Fnos content. Each field is readonly and assigned once from
 * its constructor parameter.
 */
namespace Evtavo.Helpers
{
    public class FnosMediaViewModelRecord(string name, NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials fnosCredentials, EmbyRecord.MediaLibraryInfo item)
    {
        public readonly string Name = name;
        public readonly NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials FnosCredentials = fnosCredentials;
        public readonly EmbyRecord.MediaLibraryInfo Item = item;
    }

    public class FnosItemViewModelRecord(string name, NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials fnosCredentials, EmbyRecord.Item item)
    {
        public readonly string Name = name;
        public readonly NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials FnosCredentials = fnosCredentials;
        public readonly EmbyRecord.Item Item = item;
    }
}
