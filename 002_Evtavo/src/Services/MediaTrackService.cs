/*
 * Prepares audio and subtitle track lists for display and selection: it turns language codes into
 * display names, shortens long names, and reorders tracks so those matching regex rules from
 * INetConfigsService come first, tagged with the rule's display name and, for subtitles, a default
 * flag. Lookup helpers then find tracks by player ID, default flag or file-name suffix, returning
 * -1 when nothing matches. Other static helpers build pipe-joined identifiers and classify tracks
 * as AI, Chinese or same-name external subtitles, or media as a TV episode.
 * FindDefaultSubtitleTrackIndex reads flags that SortSubtitleTracksByNetConfig sets, so sorting
 * comes first.
 */
using Evtavo.Playback;

namespace Evtavo.Services;

public class MediaTrackService
{
    #region 服务
    private readonly Contracts.Services.INetConfigsService _netConfigsService;
    #endregion

    #region 构造函数
    public MediaTrackService(Contracts.Services.INetConfigsService netConfigsService)
    {
        _netConfigsService = netConfigsService;
    }
    #endregion

    #region 语言代码转换
    /// <summary>
    /// 将语言代码转换为本地化显示名称
    /// </summary>
    /// <param name="languageCode">语言代码</param>
    /// <returns>本地化显示名称</returns>
    public static string GetLanguageDisplayName(string languageCode)
    {
        if (string.IsNullOrEmpty(languageCode))
            return string.Empty;

        try
        {
            // Codes that are not well formed skip construction and fall through to returning the
            // input unchanged, as does any exception thrown by Language; a valid tag such as
            // "en-US" yields its localized display name.
            if (Windows.Globalization.Language.IsWellFormed(languageCode))
            {
                var language = new Windows.Globalization.Language(languageCode);
                return language.DisplayName;
            }
        }
        catch
        {
            // 如果转换失败，返回原始代码
        }

        return languageCode;
    }
    #endregion

    #region 轨道名称截断
    /// <summary>
    /// 截断文本，使其适合UI显示
    /// </summary>
    /// <param name="name">要截断的文本</param>
    /// <returns>截断后的文本，如果超出最大长度则添加省略号</returns>
    public string TruncateTrackName(string name)
    {
        if (string.IsNullOrEmpty(name))
            return string.Empty;

        // Example with limit N: a name of N characters is returned as is; a longer one keeps its
        // first N - 3 characters and appends "...", so the result is exactly N characters long.
        // GenerateSubtitleDisplayName uses the same rule for subtitle names.
        if (name.Length <= Configuration.MediaTrackConfiguration.MaxTrackNameLength)
            return name;

        return name[..(Configuration.MediaTrackConfiguration.MaxTrackNameLength - 3)] + "...";
    }
    #endregion

    #region 轨道重排序
    /// <summary>
    /// 根据NetConfig规则对音频轨道进行重排序（优先级高的移到最前）
    /// </summary>
    /// <typeparam name="T">轨道类型</typeparam>
    /// <param name="tracks">轨道集合</param>
    public void SortAudioTracksByNetConfig<T>(IList<T> tracks) where T : MediaAudioTrack
    {
        // An empty list returns before rules are fetched, leaving every property as it was.
        if (tracks.Count <= 0)
            return;

        // Clearing RegexMatched first matters: ApplyRulesAndReorderTracks skips tracks already
        // marked, so flags left from an earlier sort would stop tracks being moved or renamed.
        ResetTrackProperties(tracks);

        // The rules are fetched from the service on every call rather than kept in this class.
        IList<Evtavo.Helpers.NtHelperRecord.Get_Config_RES.Audio_track_translate_rules> rules = _netConfigsService.Get_Audio_track_translate_rules();

        ApplyRulesAndReorderTracks(tracks, rules, (track, rule) =>
        {
            // The rule regex is searched anywhere in LanguageStr, not anchored. Because rules are
            // tried last to first and a marked track is skipped, a track matching several rules
            // takes the display name of the one latest in the list.
            if (System.Text.RegularExpressions.Regex.Match(track.LanguageStr, rule.regex).Success)
            {
                track.RegexMatched = true;
                track.displayName = rule.display;
                return true;
            }

            return false;
        });
    }

    /// <summary>
    /// 根据NetConfig规则对字幕轨道进行重排序（优先级高的移到最前）
    /// </summary>
    /// <typeparam name="T">轨道类型</typeparam>
    /// <param name="tracks">轨道集合</param>
    public void SortSubtitleTracksByNetConfig<T>(IList<T> tracks) where T : MediaSubtitleTrack
    {
        if (tracks.Count <= 0)
            return;

        ResetTrackProperties(tracks);

        IList<Evtavo.Helpers.NtHelperRecord.Get_Config_RES.Subtitle_translate_rules> rules = _netConfigsService.Get_Subtitle_track_translate_rules();

        ApplyRulesAndReorderTracks(tracks, rules, (track, rule) =>
        {
            if (System.Text.RegularExpressions.Regex.Match(track.LanguageStr, rule.regex).Success)
            {
                track.RegexMatched = true;
                track.displayName = rule.display;
                // DefaultSelect follows the matching rule's Default and is what
                // FindDefaultSubtitleTrackIndex later reads.
                track.DefaultSelect = rule.Default;
                return true;
            }
            return false;
        });
    }

    #region 公共辅助方法
    /// <summary>
    /// 重置轨道属性
    /// </summary>
    private void ResetTrackProperties<T>(IList<T> tracks) where T : MediaTrackBase
    {
        // displayName is reset to LanguageStr only when that is non-empty; otherwise the previous
        // value stays.
        foreach (T track in tracks)
        {
            track.RegexMatched = false;
            if (!string.IsNullOrEmpty(track.LanguageStr))
            {
                track.displayName = track.LanguageStr;
            }

            if (track is MediaSubtitleTrack subtitleTrack)
            {
                // Default flags are cleared so that only rules matched in this sort can set them.
                subtitleTrack.DefaultSelect = false;
            }
        }
    }

    /// <summary>
    /// 应用规则并重排序轨道
    /// </summary>
    private void ApplyRulesAndReorderTracks<T, TRule>(IList<T> tracks, IList<TRule> rules, Func<T, TRule, bool> matchFunc)
        where T : MediaTrackBase
    {
        // Rules run last to first and each hit moves to the front, so tracks of earlier rules end
        // up ahead of later ones. Example: rules [A, B], tracks [x matching B, y matching A, z]: B
        // leaves x at index 0, then A moves y in front, giving [y, x, z].
        foreach (var rule in rules.Reverse())
        {
            // Scanning from the end and moving each hit to the front keeps tracks matched by one
            // rule in their original order: [p, q] both matching becomes [q, p] and then [p, q].
            for (int i = tracks.Count - 1; i >= 0; i--)
            {
                if (!tracks[i].RegexMatched && matchFunc(tracks[i], rule))
                {
                    MoveTrackToFront(tracks, i);
                    // After the move, index i holds the track formerly at i - 1, which has not
                    // been checked yet; incrementing cancels the loop's decrement so it is
                    // examined next, while the moved track is skipped later through RegexMatched.
                    i++;
                }
            }
        }
    }

    /// <summary>
    /// 将指定索引的轨道移到最前
    /// </summary>
    private void MoveTrackToFront<T>(IList<T> tracks, int sourceIndex)
    {
        // Index 0 is already at the front, so nothing moves.
        if (sourceIndex <= 0)
            return;

        T trackToMove = tracks[sourceIndex];

        // Shifts items 0 to sourceIndex - 1 up one slot in place, so the count is unchanged and
        // indices above sourceIndex still point at the same tracks.
        for (int i = sourceIndex; i > 0; i--)
        {
            tracks[i] = tracks[i - 1];
        }

        tracks[0] = trackToMove;
    }
    #endregion

    #endregion

    #region 外挂字幕识别
    /// <summary>
    /// 判断文件是否为支持的字幕文件
    /// </summary>
    public bool IsSupportedSubtitleFile(string filePath)
    {
        if (string.IsNullOrEmpty(filePath))
            return false;

        // GetExtension keeps the dot and lowercasing makes the test case-insensitive: "Movie.SRT"
        // is looked up as ".srt", and a path without an extension looks up an empty string.
        string extension = Path.GetExtension(filePath).ToLowerInvariant();
        return Configuration.MediaTrackConfiguration.SupportedSubtitleExtensions.Contains(extension);
    }

    /// <summary>
    /// 从文件路径生成字幕轨道显示名称
    /// </summary>
    public string GenerateSubtitleDisplayName(string filePath)
    {
        // A null or empty path gets UnknownSubtitleLanguage rather than an empty name.
        if (string.IsNullOrEmpty(filePath))
            return Configuration.MediaTrackConfiguration.UnknownSubtitleLanguage;

        string fileName = Path.GetFileNameWithoutExtension(filePath);
        // 使用 TruncateTrackName 确保字幕名称与音轨名称相同的处理逻辑
        return TruncateTrackName(fileName);
    }

    /// <summary>
    /// 从URI生成字幕轨道显示名称
    /// </summary>
    public string GenerateSubtitleDisplayName(Uri uri)
    {
        if (uri == null)
            return Configuration.MediaTrackConfiguration.UnknownSubtitleLanguage;

        // File URIs go through the path overload; other URIs use their last segment, so a path
        // ending in /subs/movie.srt gives "movie" before truncation.
        if (uri.IsFile)
        {
            return GenerateSubtitleDisplayName(uri.LocalPath);
        }

        var segments = uri.Segments;
        if (segments.Length > 0)
        {
            var fileName = Path.GetFileNameWithoutExtension(segments[^1]);
            return TruncateTrackName(fileName);
        }

        return Configuration.MediaTrackConfiguration.UnknownSubtitleLanguage;
    }

    #endregion

    #region VLC ID 查找
    /// <summary>
    /// 根据VLC ID查找轨道索引
    /// </summary>
    public int FindTrackIndexByVlcId<T>(IList<T> tracks, int vlcId) where T : MediaTrackBase
    {
        // Returns the first track whose own ID kind matches: audio tracks compare AudioTrackId and
        // subtitle tracks VlcSpu, so one list can mix both; other track types never match.
        for (int i = 0; i < tracks.Count; i++)
        {
            // 直接处理音频和字幕类型
            if (tracks[i] is MediaAudioTrack audioTrack && audioTrack.AudioTrackId == vlcId)
                return i;
            if (tracks[i] is MediaSubtitleTrack subtitleTrack && subtitleTrack.VlcSpu == vlcId)
                return i;
        }
        return -1;
    }
    #endregion

    #region 默认字幕选择
    /// <summary>
    /// 查找默认选择的字幕轨道索引
    /// </summary>
    public int FindDefaultSubtitleTrackIndex<T>(IList<T> tracks) where T : MediaSubtitleTrack
    {
        for (int i = 0; i < tracks.Count; i++)
        {
            // Both flags are needed, so nothing is found until SortSubtitleTracksByNetConfig has
            // matched a rule with Default set; the first such track in sorted order wins.
            if (tracks[i].RegexMatched && tracks[i].DefaultSelect)
                return i;
        }
        return -1;
    }
    #endregion

    #region 验证方法
    /// <summary>
    /// 验证轨道索引是否有效
    /// </summary>
    public bool IsValidTrackIndex<T>(IList<T> tracks, int index)
    {
        // Accepts 0 through Count - 1, so the -1 returned by the Find methods is rejected, and on
        // an empty list every index is invalid.
        return index >= 0 && index < tracks.Count;
    }
    #endregion

    #region 字幕轨道ID构建相关方法
    /// <summary>
    /// 构建唯一的轨道标识符（VLC格式）
    /// </summary>
    /// <param name="id">轨道ID</param>
    /// <param name="language">语言</param>
    /// <returns>唯一的轨道标识符</returns>
    public static string? BuildTrackIdentifier(string? id, string? language)
    {
        bool hasId = !string.IsNullOrEmpty(id);
        bool hasLanguage = !string.IsNullOrEmpty(language);

        // Example: id "2" and language "eng" give "2|eng"; with only one of them that value is
        // returned alone, and with neither the result is null.
        if (hasId && hasLanguage)
        {
            return id + "|" + language;
        }

        return hasId ? id : hasLanguage ? language : null;
    }

    /// <summary>
    /// 构建字幕轨道的唯一标识符（基于Label和Language）
    /// </summary>
    /// <param name="label">轨道标签</param>
    /// <param name="language">语言</param>
    /// <returns>唯一的轨道标识符</returns>
    public static string? BuildLabelBasedIdentifier(string? label, string? language)
    {
        // Same joining as BuildTrackIdentifier with the label in place of the id.
        bool hasLabel = !string.IsNullOrEmpty(label);
        bool hasLanguage = !string.IsNullOrEmpty(language);

        if (hasLabel && hasLanguage)
        {
            return label + "|" + language;
        }

        return hasLabel ? label : hasLanguage ? language : null;
    }

    /// <summary>
    /// 构建字幕轨道的完整唯一标识符（包含ID、Label和Language）
    /// </summary>
    /// <param name="id">轨道ID</param>
    /// <param name="label">轨道标签</param>
    /// <param name="language">语言</param>
    /// <returns>完整的唯一标识符</returns>
    public static string? BuildFullEmbeddedIdentifier(string? id, string? label, string? language)
    {
        // Joins every non-empty part in the order id, label, language with "|": id "1", an empty
        // label and language "chi" give "1|chi"; all three empty give null.
        bool hasId = !string.IsNullOrEmpty(id);
        bool hasLabel = !string.IsNullOrEmpty(label);
        bool hasLanguage = !string.IsNullOrEmpty(language);

        // 优先级：ID > Label > Language
        if (hasId && hasLabel && hasLanguage)
            return $"{id}|{label}|{language}";

        if (hasId && hasLabel)
            return id + "|" + label;

        if (hasId && hasLanguage)
            return id + "|" + language;

        if (hasLabel && hasLanguage)
            return label + "|" + language;

        if (hasId)
            return id;

        if (hasLabel)
            return label;

        if (hasLanguage)
            return language;

        return null;
    }

    /// <summary>
    /// 检查是否为AI字幕
    /// </summary>
    public static bool IsAISubtitle(MediaSubtitleTrack track)
    {
        if (track == null)
            return false;

        // Keywords are matched as case-insensitive substrings of the fields below, so an external
        // path such as "Movie.AI.srt" matches "ai".
        var aiKeywords = new[]
        {
                "ai".True(),
                "ai简繁".True(),
                "ass双语".True(),
                "ass中英".True(),
                "中英".True(),
                "AINA".True()
            };

        // Null or empty fields are dropped first; Any stops at the first field containing a
        // keyword.
        return new[] { track.displayName, track.Language, track.Label, track.ExternalFilePath }
            .Where(field => !string.IsNullOrEmpty(field))
            .Any(field => aiKeywords.Any(keyword => field.Contains(keyword, StringComparison.OrdinalIgnoreCase)));
    }

    /// <summary>
    /// 检查语言是否为中文
    /// </summary>
    public static bool IsChineseLanguage(string language)
    {
        if (string.IsNullOrEmpty(language))
            return false;

        // Each check is a plain substring test on the lowercased text, not a parse of the tag:
        // "zh-Hans" matches on "zh" and "Chinese" on "chinese", and any text holding one of the
        // listed fragments counts.
        var lowerLanguage = language.ToLowerInvariant();

        return lowerLanguage.Contains("zh") ||
               lowerLanguage.Contains("chinese") ||
               lowerLanguage.Contains("中文") ||
               lowerLanguage.Contains("简体") ||
               lowerLanguage.Contains("繁體") ||
               lowerLanguage.Contains("cn") ||
               lowerLanguage.Contains("tw") ||
               lowerLanguage.Contains("hk") ||
               lowerLanguage.Contains("mo") ||
               lowerLanguage.Contains("sg") ||
               lowerLanguage.Contains("my");
    }

    /// <summary>
    /// 检查字幕轨道是否为同名外部字幕
    /// </summary>
    public static bool IsSameNameSubtitle(MediaSubtitleTrack track, string videoFileName)
    {
        if (track == null || string.IsNullOrEmpty(videoFileName))
            return false;

        // 只检查外部字幕
        if (!track.IsExternal)
            return false;

        // 获取字幕文件名
        string subtitleFileName = null;
        // The name comes from ExternalFilePath without its extension, falling back to displayName
        // when no path is set.
        if (!string.IsNullOrEmpty(track.ExternalFilePath))
        {
            subtitleFileName = Path.GetFileNameWithoutExtension(track.ExternalFilePath);
        }
        else if (!string.IsNullOrEmpty(track.displayName))
        {
            subtitleFileName = track.displayName;
        }

        // Example: video "Movie" and subtitle "Movie.chs.srt" compare "Movie.chs", which starts
        // with "Movie", so the result is true; a video name given as "Movie.mkv" would not be a
        // prefix of it.
        if (string.IsNullOrEmpty(subtitleFileName))
            return false;

        // 检查字幕文件名是否以视频文件名开头（忽略大小写）
        return subtitleFileName.StartsWith(videoFileName, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// 提取字幕文件名中的后缀部分（用于区分 AI 和中文字幕）
    /// 例如："Video.AI.srt" -> "AI"，"Video.chs.srt" -> "chs"
    /// </summary>
    /// <param name="subtitleName">字幕文件名或显示名称</param>
    /// <returns>提取的后缀，如果没有后缀则返回空字符串</returns>
    public static string ExtractSubtitleSuffix(string subtitleName)
    {
        if (string.IsNullOrEmpty(subtitleName))
            return string.Empty;

        // 按点号分段
        var segments = subtitleName.Split('.');

        // 至少需要两段：基础名.后缀 或 基础名.后缀.扩展名
        if (segments.Length >= 2)
        {
            // 最后一段可能是扩展名或后缀
            var lastSegment = segments[^1];

            // 如果最后一段是已知扩展名，则取倒数第二段作为后缀
            string[] knownExtensions = [
                ".AI".True(),
                ".srt".True(),
                ".ass".True(),
                ".ssa".True(),
                ".sub".True(),
                ".vtt".True(),
            ];

            // The dot is prefixed so lastSegment can be looked up in the list. Traces:
            // "Video.AI.srt" gives "AI"; "Video.chs" gives "chs"; "Video.srt" and "Video.AI" give
            // an empty string because a known extension needs a third segment; a name without a
            // dot also gives an empty string.
            bool isKnownExtension = knownExtensions.Contains("." + lastSegment, StringComparer.OrdinalIgnoreCase);
            if (isKnownExtension && segments.Length >= 3)
            {
                return segments[^2]; // 返回倒数第二段作为后缀
            }
            else if (!isKnownExtension)
            {
                return lastSegment; // 最后一段就是后缀
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// 在字幕列表中按后缀查找匹配的字幕索引
    /// </summary>
    /// <param name = "tracks" >字幕轨道列表</param>
    /// <param name = "suffix" >要匹配的后缀</param>
    /// <returns>匹配的字幕索引，未找到返回 -1</returns>
    public static int FindSubtitleBySuffix(IList<MediaSubtitleTrack> tracks, string suffix)
    {
        if (tracks == null || tracks.Count == 0 || string.IsNullOrEmpty(suffix))
            return -1;

        for (int i = 0; i < tracks.Count; i++)
        {
            var track = tracks[i];

            // 只检查外部字幕
            if (!track.IsExternal)
                continue;

            // 从文件名或显示名称中提取后缀
            var trackSuffix = string.Empty;
            if (!string.IsNullOrEmpty(track.ExternalFilePath))
            {
                // The file name keeps its extension, so ExtractSubtitleSuffix sees, for example,
                // "Movie.chs.srt" and returns "chs"; a displayName is passed as it stands.
                trackSuffix = ExtractSubtitleSuffix(Path.GetFileName(track.ExternalFilePath));
            }
            else if (!string.IsNullOrEmpty(track.displayName))
            {
                trackSuffix = ExtractSubtitleSuffix(track.displayName);
            }

            // 比较后缀（忽略大小写）
            if (string.Equals(trackSuffix, suffix, StringComparison.OrdinalIgnoreCase))
            {
                // The first external track whose suffix matches wins; an empty trackSuffix never
                // matches because suffix was checked non-empty on entry.
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// 确定媒体是否为电视节目
    /// </summary>
    public static bool IsTVEpisode(Evtavo.Helpers.PlayRelatedInfo playRelatedInfo)
    {
        // 如果预先指定了媒体类型，则直接使用
        if (playRelatedInfo.MediaType == Helpers.EmMediaType.EmMediaType_TVEPISODE)
        {
            return true;
        }

        // 通过检查各种服务的相关信息来识别电视节目

        // Emby - 通过SeriesId判断
        if (playRelatedInfo.EmbyRelatedInfo?.Item?.SeriesId != null &&
            !string.IsNullOrEmpty(playRelatedInfo.EmbyRelatedInfo.Item.SeriesId))
        {
            return true;
        }

        // 飞牛 - 通过类型判断
        if (playRelatedInfo.FnosRelatedInfo?.Item?.Type == "tv_show" ||
            playRelatedInfo.FnosRelatedInfo?.Item?.Type == "season")
        {
            return true;
        }

        // Jellyfin - 通过类型判断
        if (playRelatedInfo.JellyfinRelatedInfo?.Item?.Type == "tv_show" ||
            playRelatedInfo.JellyfinRelatedInfo?.Item?.Type == "season")
        {
            return true;
        }

        // 极影视 - 通过类型判断
        if (playRelatedInfo.ZspaceRelatedInfo?.Item?.Type == "tv_show" ||
            playRelatedInfo.ZspaceRelatedInfo?.Item?.Type == "season")
        {
            return true;
        }

        // Reached when MediaType is not a TV episode and no service info marks a series; the
        // null-conditional chains above make missing related info or Item count as no match, and
        // Type values are compared exactly and case-sensitively.
        return false;
    }
    #endregion
}

internal static class MediaTrackTextExtensions
{
    /// <summary>The literal as written; the keyword lists compare it case-insensitively.</summary>
    internal static string True(this string text) => text;
}
