/*
 * Builds the three MediaTitles strings for local movies, series episodes, other files and Emby
 * items, and builds detail-page header strings. Local builders prefer preset titles and fall back
 * to names. Episode parts come from localized patterns and are joined with single spaces. Headers
 * get spaces inserted where CJK ideographs meet ASCII letters or digits.
 */
using System.Text;

namespace Evtavo.Helpers;

/// <summary>
/// 统一的媒体标题拼装器。
/// 替代各个调用处分散的硬编码字符串拼接，
/// 确保 <see cref="ImageFileInfo.PlayerTitle"/>、
/// <see cref="ImageFileInfo.SessionTitle"/>、
/// <see cref="ImageFileInfo.SessionSubtitle"/> 三个字段的构建规则统一。
/// </summary>
public static class MediaTitleBuilder
{
    #region 本地媒体标题构建

    /// <summary>
    /// A null detail gives an empty player title and null session fields; otherwise player_title
    /// wins over name and is reused as the session title.
    /// </summary>
    public static MediaTitles BuildLocalMovieTitles(NtHelperRecord.Movies_Detail_RES.Data detail)
    {
        if (detail == null)
        {
            return new MediaTitles(string.Empty, null, null);
        }
        string name = detail.name ?? string.Empty;
        string playerTitle = Coalesce(detail.player_title, name);
        return new MediaTitles(playerTitle, playerTitle, null);
    }

    /// <summary>
    /// Preset player_title, session_title and session_subtitle on the episode each take priority;
    /// only the empty ones are rebuilt from the series name, episode index and episode name.
    /// </summary>
    public static MediaTitles BuildLocalSeriesTitles(
        string seriesName,
        NtHelperRecord.TVSeries_Detail_RES.Episodes episode)
    {
        // 无 episode 时退回剧集名
        if (episode == null)
        {
            string fallback = seriesName ?? string.Empty;
            return new MediaTitles(fallback, fallback, null);
        }

        string series = seriesName ?? string.Empty;
        string episodeName = episode.name ?? string.Empty;

        // The series name leads the episode part; Trim drops padding when a part is empty.
        string playerTitle = !string.IsNullOrEmpty(episode.player_title)
            ? episode.player_title
            : (series + " " + string.Format(ResourceExtensions.GetLocalized("第 {0} 集 - {1}"), episode.index, episodeName)).Trim();

        // An empty session_title falls back to the series name alone, with no episode details.
        string sessionTitle = Coalesce(episode.session_title, series);

        // Unlike the player title, the fallback subtitle leaves out the series name.
        string sessionSubtitle = !string.IsNullOrEmpty(episode.session_subtitle)
            ? episode.session_subtitle
            : string.Format(ResourceExtensions.GetLocalized("第 {0} 集 - {1}"), episode.index, episodeName).Trim();

        return new MediaTitles(playerTitle, sessionTitle, sessionSubtitle);
    }

    public static MediaTitles BuildLocalOtherVideoTitles(string fileName)
    {
        string name = fileName ?? string.Empty;
        return new MediaTitles(name, name, null);
    }

    #endregion

    #region Emby 媒体标题构建

    public static MediaTitles BuildEmbyMovieTitles(string itemName)
    {
        string name = itemName ?? string.Empty;
        return new MediaTitles(name, name, null);
    }

    /// <summary>从已解析的各段构建剧集标题</summary>
    public static MediaTitles BuildEmbyEpisodeTitles(
        string seriesName,
        int seasonIndex,
        int episodeIndex,
        string episodeName,
        int seasonCount)
    {
        // The season is shown only for more than one season and a positive index. For example,
        // seriesName Show, season 2, episode 5, name Finale and seasonCount 2 join as Show, season
        // text, episode text, Finale; with seasonCount 1 the season text drops out.
        string? seasonPart = seasonCount > 1 && seasonIndex > 0
            ? string.Format(ResourceExtensions.GetLocalized("第 {0} 季"), seasonIndex)
            : null;
        // An episode index of zero or below leaves out the episode part.
        string? episodePart = episodeIndex > 0
            ? string.Format(ResourceExtensions.GetLocalized("第 {0} 集"), episodeIndex)
            : null;

        // playerTitle: 剧集名 + 第X季 + 第X集 + 集名
        string playerTitle = JoinNonEmpty(seriesName, seasonPart, episodePart, episodeName);
        string sessionTitle = string.IsNullOrEmpty(seriesName) ? string.Empty : seriesName;
        // The subtitle is the same sequence without the series name, and it becomes null rather
        // than empty when every part is empty.
        string subtitle = JoinNonEmpty(seasonPart, episodePart, episodeName);
        return new MediaTitles(playerTitle, sessionTitle, string.IsNullOrEmpty(subtitle) ? null : subtitle);
    }

    /// <summary>从 Emby Item 数据构建剧集标题（分 seasonCount &gt; 1 只在多季时显示季号）</summary>
    public static MediaTitles BuildEmbyEpisodeTitles(EmbyRecord.Item episodeItem, int seasonCount)
    {
        // A null item gives an empty player title and null session fields.
        if (episodeItem == null)
        {
            return new MediaTitles(string.Empty, null, null);
        }
        // ParentIndexNumber supplies the season index and IndexNumber the episode index.
        return BuildEmbyEpisodeTitles(
            episodeItem.SeriesName,
            episodeItem.ParentIndexNumber,
            episodeItem.IndexNumber,
            episodeItem.Name,
            seasonCount);
    }

    #endregion

    #region 内部工具

    /// <summary>按顺序拼接非空字段，使用空格分隔</summary>
    private static string JoinNonEmpty(params string[] parts)
    {
        if (parts == null || parts.Length == 0)
        {
            return string.Empty;
        }
        bool first = true;
        var sb = new StringBuilder();
        foreach (var p in parts)
        {
            // Null and empty parts are skipped, so no double spaces appear; for example (Show,
            // null, ep, Finale) joins as Show ep Finale.
            if (string.IsNullOrEmpty(p))
            {
                continue;
            }
            if (!first)
            {
                sb.Append(' ');
            }
            sb.Append(p);
            first = false;
        }
        return sb.ToString();
    }

    /// <summary>在中日韩文字与英文字母、数字相接处插入空格；null 原样返回</summary>
    private static string AddSpaces(this string text)
    {
        // Null or empty input comes back unchanged, which is why the header methods add ??
        // string.Empty.
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }
        var sb = new StringBuilder(text.Length + 8);
        for (int i = 0; i < text.Length; i++)
        {
            // A space goes in at each boundary between an ideograph and an ASCII letter or digit,
            // in either direction; for example 第2季 becomes 第 2 季.
            if (i > 0 && (IsCjk(text[i - 1]) && char.IsAsciiLetterOrDigit(text[i]) || char.IsAsciiLetterOrDigit(text[i - 1]) && IsCjk(text[i])))
            {
                sb.Append(' ');
            }
            sb.Append(text[i]);
        }
        return sb.ToString();
    }

    /// <summary>
    /// Covers only the basic CJK Unified Ideographs block, U+4E00 to U+9FFF; kana, Hangul and
    /// full-width forms do not count.
    /// </summary>
    private static bool IsCjk(char c) => c >= '\u4e00' && c <= '\u9fff';

    /// <summary>优先取 primary，为空时回退到 fallback</summary>
    private static string Coalesce(string primary, string fallback)
    {
        return string.IsNullOrEmpty(primary) ? fallback : primary;
    }

    #endregion

    #region Header 构建

    /// <summary>生成详情页顶部标题</summary>
    public static string BuildLocalMovieHeader(string name)
    {
        // AddSpaces is a static extension, so it can be called on a null name; it returns null,
        // which becomes an empty string here.
        return name.AddSpaces() ?? string.Empty;
    }

    public static string BuildLocalSeriesHeader(string showName)
    {
        return showName.AddSpaces() ?? string.Empty;
    }

    public static string BuildLocalOtherHeader(string fileName)
    {
        return fileName.AddSpaces() ?? string.Empty;
    }

    /// <summary>生成 Emby 详情页顶部标题</summary>
    public static string BuildEmbyDetailHeader(string itemName)
    {
        return itemName.AddSpaces() ?? string.Empty;
    }

    public static string BuildEmbySeasonHeader(string seriesName, string seasonName, int seasonCount)
    {
        string show = seriesName.AddSpaces() ?? string.Empty;
        // The season name is added only for multi-season series. For example, Show with 第2季 and
        // seasonCount 2 gives Show·第 2 季, while seasonCount 1 gives just Show. An empty series
        // name returns the season alone.
        if (seasonCount > 1 && !string.IsNullOrEmpty(seasonName))
        {
            string season = seasonName.AddSpaces() ?? string.Empty;
            return string.IsNullOrEmpty(show) ? season : show + "·" + season;
        }
        return show;
    }
    #endregion
}
