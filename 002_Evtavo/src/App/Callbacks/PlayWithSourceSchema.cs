using System.Collections.Generic;
using Newtonsoft.Json;
using Resources;

namespace App.Callbacks;

/// <summary>
/// JSON request asking to play a film or episode from a source; property names are fixed by the
/// JsonProperty attributes, so renaming a C# property leaves the wire format unchanged.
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
    /// Omitted from the JSON when null, so clients must treat a missing key as no media id.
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
    [JsonProperty("available_episodes")] public int AvailableEpisodes { get; set; }
    [JsonProperty("episodes")] public List<EpisodeInfo> Episodes { get; set; } = [];
};

sealed class ShowInfo
{
    /// <summary>
    /// Source, MediaId and TmdbId are each dropped from the output when null rather than written as
    /// null.
    /// </summary>
    [JsonProperty("source", NullValueHandling = NullValueHandling.Ignore)]
    public string? Source { get; set; }

    [JsonProperty("media_id", NullValueHandling = NullValueHandling.Ignore)]
    public string? MediaId { get; set; }

    [JsonProperty("tmdb_id", NullValueHandling = NullValueHandling.Ignore)]
    public string? TmdbId { get; set; }

    [JsonProperty("name")] public string Name { get; set; } = StringPool.GetString5();
    [JsonProperty("total_seasons")] public int TotalSeasons { get; set; }

    [JsonProperty("only_one_season")] public bool OnlyOneSeason { get; set; } = false;

    /// <summary>
    /// Left null by default, so the key is absent unless a list is assigned; an empty list is still
    /// written.
    /// </summary>
    [JsonProperty("season_index_list", NullValueHandling = NullValueHandling.Ignore)]
    public IList<int>? SeasonIndexList { get; set; } = null;

    [JsonProperty("seasons")] public List<SeasonInfo> Seasons { get; set; } = [];
};

static class ResponseFactory
{
    /// <summary>
    /// Data defaults to null, so Ok() alone gives a success reply with no payload.
    /// </summary>
    public static ApiResponse Ok(object? data = null)
    {
        return new ApiResponse { Success = true, Data = data };
    }

    /// <summary>
    /// Every error reply carries both a code and a message.
    /// </summary>
    public static ApiResponse Error(string errCode, string errMsg)
    {
        return new ApiResponse { Success = false, Error = new ApiError { Code = errCode, Message = errMsg } };
    }
}
