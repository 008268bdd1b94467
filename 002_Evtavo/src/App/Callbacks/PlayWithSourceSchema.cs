/*
 * Defines the JSON shapes, mapped with Newtonsoft.Json property names, for media requests, a show
 * tree, health status and paged search results, plus a success-or-error envelope around replies.
 * ShowInfo holds SeasonInfo entries, each of which holds EpisodeInfo entries. ResponseFactory
 * builds the envelope so that exactly one of Data or Error is set. Properties marked
 * NullValueHandling.Ignore are left out of the JSON when null, and JSON nulls for them are skipped
 * when reading.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Resources;

namespace App.Callbacks;

/// <summary>
/// If the JSON lacks the numeric or bool fields, they stay 0 or false, so season 0 and episode 0
/// cannot be told apart from a missing value.
/// </summary>
sealed class MediaRequest
{
    [JsonProperty("tmdb_id")] public string TmdbId { get; set; } = StringPool.GetString5();
    [JsonProperty("accepted")] public bool Accepted { get; set; }
    [JsonProperty("media_type")] public int MediaType { get; set; }
    [JsonProperty("season")] public int Season { get; set; }
    [JsonProperty("episode")] public int Episode { get; set; }
}

sealed class EpisodeInfo
{
    [JsonProperty("index")] public int Index { get; set; }
    [JsonProperty("name")] public string Name { get; set; } = StringPool.GetString5();
    /// <summary>
    /// A null MediaId is left out of the written JSON, so readers must treat a missing key as
    /// having no id.
    /// </summary>
    [JsonProperty("media_id", NullValueHandling = NullValueHandling.Ignore)] public string? MediaId { get; set; }
    [JsonProperty("has_source")] public bool HasSource { get; set; }
};

sealed class SeasonInfo
{
    [JsonProperty("index")] public int Index { get; set; }
    [JsonProperty("name")] public string Name { get; set; } = StringPool.GetString5();
    [JsonProperty("short_name")] public string ShortName { get; set; } = StringPool.GetString5();
    [JsonProperty("total_episodes")] public int TotalEpisodes { get; set; }
    /// <summary>
    /// These counts are plain values that nothing here ties to Episodes.Count; whoever fills them
    /// must keep them consistent.
    /// </summary>
    [JsonProperty("available_episodes")] public int AvailableEpisodes { get; set; }
    [JsonProperty("episodes")] public List<EpisodeInfo> Episodes { get; set; } = [];
};

sealed class ShowInfo
{
    /// <summary>
    /// Source, MediaId and TmdbId are all optional and are left out of the JSON when null.
    /// </summary>
    [JsonProperty("source", NullValueHandling = NullValueHandling.Ignore)]
    public string? Source { get; set; }

    [JsonProperty("media_id", NullValueHandling = NullValueHandling.Ignore)]
    public string? MediaId { get; set; }

    [JsonProperty("tmdb_id", NullValueHandling = NullValueHandling.Ignore)]
    public string? TmdbId { get; set; }

    [JsonProperty("name")] public string Name { get; set; } = StringPool.GetString5();
    [JsonProperty("total_seasons")] public int TotalSeasons { get; set; }

    /// <summary>
    /// This flag is stored on its own and is not derived from TotalSeasons or Seasons.
    /// </summary>
    [JsonProperty("only_one_season")] public bool OnlyOneSeason { get; set; } = false;

    /// <summary>
    /// It stays null, so the key is left out, unless a caller supplies the list.
    /// </summary>
    [JsonProperty("season_index_list", NullValueHandling = NullValueHandling.Ignore)]
    public IList<int>? SeasonIndexList { get; set; } = null;

    [JsonProperty("seasons")] public List<SeasonInfo> Seasons { get; set; } = [];
};

/// <summary>
/// Envelope of every bridge reply: Success with Data, or an Error.
/// </summary>
sealed class ApiResponse
{
    [JsonProperty("success")] public bool Success { get; set; }
    /// <summary>
    /// Data is typed object, so any payload such as a MediaPage is written by its runtime type. On
    /// reading, Newtonsoft turns it into a JToken rather than a schema class.
    /// </summary>
    [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)] public object? Data { get; set; }
    [JsonProperty("error", NullValueHandling = NullValueHandling.Ignore)] public ApiError? Error { get; set; }
}

sealed class ApiError
{
    [JsonProperty("code")] public string Code { get; set; } = StringPool.GetString5();
    [JsonProperty("message")] public string Message { get; set; } = StringPool.GetString5();
}

/// <summary>
/// Reply of /api/health.
/// </summary>
sealed class ServerStatus
{
    [JsonProperty("status")] public string Status { get; set; } = StringPool.GetString5();
    [JsonProperty("version")] public string Version { get; set; } = StringPool.GetString5();
    [JsonProperty("port")] public int Port { get; set; }
}

/// <summary>
/// One search hit of /api/search, from the backend or a media server.
/// </summary>
sealed class MediaItem
{
    [JsonProperty("media_id")] public string MediaId { get; set; } = StringPool.GetString5();
    [JsonProperty("title")] public string Title { get; set; } = StringPool.GetString5();
    [JsonProperty("media_type")] public int MediaType { get; set; }
    [JsonProperty("year")] public string Year { get; set; } = StringPool.GetString5();
    [JsonProperty("poster_url")] public string PosterUrl { get; set; } = StringPool.GetString5();
    [JsonProperty("source")] public int Source { get; set; }
    [JsonProperty("source_name")] public string SourceName { get; set; } = StringPool.GetString5();
    [JsonProperty("tmdb_id")] public string TmdbId { get; set; } = StringPool.GetString5();
}

/// <summary>
/// One page of /api/search results.
/// </summary>
sealed class MediaPage
{
    [JsonProperty("total_count")] public int TotalCount { get; set; }
    [JsonProperty("count")] public int Count { get; set; }
    [JsonProperty("has_more")] public bool HasMore { get; set; }
    [JsonProperty("next_page")] public int NextPage { get; set; }
    [JsonProperty("items")] public List<MediaItem> Items { get; set; } = [];
}

static class ResponseFactory
{
    /// <summary>
    /// Error is left null and so is left out of the JSON. A null data argument also leaves out the
    /// data key, giving a bare success reply.
    /// </summary>
    public static ApiResponse Ok(object? data = null)
    {
        return new ApiResponse { Success = true, Data = data };
    }

    /// <summary>
    /// Data stays null and is left out, so a failed reply carries only success false and the code
    /// and message pair.
    /// </summary>
    public static ApiResponse Error(string errCode, string errMsg)
    {
        return new ApiResponse { Success = false, Error = new ApiError { Code = errCode, Message = errMsg } };
    }
}
