/*
 * Holds constant texts and names for the logging of the Emby detail page. The three METHOD_ values
 * equal the names of the methods they tag, and EMBY is the provider name in lower case. Being
 * const, each value is copied into every place that uses it when that code is compiled.
 */
namespace Evtavo.Helpers;

/// <summary>Log texts and names of the Emby detail page. A text that the code does not show is empty.</summary>
internal static class LogTexts
{
    public const string ARCHIEVE_NAME_EMPTY = "";
    /// <summary>
    /// A Chinese full stop followed by one space, used where two log sentences are joined.
    /// </summary>
    public const string CHINESE_PERIOD_SPACE = "。 ";
    public const string CURRENT_SEASON_NULL_ERROR = "";
    /// <summary>
    /// Lower case, so any exact comparison against it must match that case.
    /// </summary>
    public const string EMBY = "emby";
    public const string EMBY_MEDIA_INFO_NOT_FOUND = "";
    public const string EMBY_RELATED_INFO_NULL_ERROR = "";
    public const string EMBY_SELECTED_EPISODE_NULL_ERROR = "";
    public const string EPISODE_LIST_COUNT_CHECK = "";
    public const string EPISODE_LIST_LENGTH_CHECK = "";
    public const string EPISODES_LIST_VALUE_NULL = "";
    public const string EPISODES_LIST_VALUE_NULL_SEPARATOR = "";
    public const string FOUND_EXISTING_MEDIA_VIEWMODEL_FOR_ENTRY = "";
    public const string INDEX_OUT_OF_RANGE_ERROR = "";
    public const string METHOD_LOAD_DATA_ASYNC = "LoadDataAsync";
    public const string METHOD_LOAD_SEASON_ASYNC = "LoadSeasonAsync";
    public const string METHOD_SET_EMBY_PLAYLIST_QUEUE_TO_PLAYER = "SetEmbyPlaylistQueueToPlayer";
    public const string NET_DISK_HELPER_CREATE_MEDIA_VIEWMODEL_NULL = "";
    public const string ORIGINAL_URI_MATCH_REMOVE = "";
    public const string ORIGINAL_URI_MATCH_SUCCESS = "";
    public const string SEASON_LAYOUT_UPDATE_ERROR = "";
    public const string SEASON_LIST_LENGTH_CHECK = "";
    public const string SELECTED_EPISODE_NULL_CHECK = "";
    public const string SHORTCUT_KEY_EMBY_CREDENTIAL_NULL_SYSTEM_ERROR = "";
    public const string UNSUPPORTED_MEDIA_TYPE_ERROR = "";
}
