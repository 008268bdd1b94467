using System.Text.RegularExpressions;
using CommunityToolkit.Mvvm.ComponentModel;
using Evtavo.Helpers;
using Evtavo.Playback;

namespace Evtavo.ViewModels;

/// <summary>
/// One playlist item: what to play (source, player options, resolutions, URL refresher), what it
/// is (PlayRelatedInfo) and where to resume. The player takes it through PlaybackItem.
/// </summary>
public sealed partial class MediaViewModel : ObservableObject
{
    private const string UserAgentOption = ":http-user-agent=";

    private readonly List<string> _options = [];
    private bool _isFromChangeResolution;

    [ObservableProperty] private string _name = string.Empty;

    [ObservableProperty] private bool _isPlaying;

    public MediaViewModel()
    {
        PlaybackItem = new Lazy<PlaybackItem>(CreatePlaybackItem);
    }

    public MediaViewModel(Uri source) : this()
    {
        Source = source;
    }

    public MediaViewModel(string name, string source, string coverImagePath) : this()
    {
        Name = name;
        Source = source;
        CoverImagePath = coverImagePath;
    }

    public string Title
    {
        get => Name;
        set => Name = value;
    }

    /// <summary>A Uri or a string.</summary>
    public object? Source { get; private set; }

    public string? CoverImagePath { get; set; }

    public PlayRelatedInfo PlayRelatedInfo { get; set; }

    /// <summary>A queue placeholder: PlaySingle builds the real item from PlayRelatedInfo first.</summary>
    public bool IsEmptyMediaViewModel { get; set; }

    public bool IsEncounterFatalError { get; set; }

    public TimeSpan SeekToPosition { get; set; }

    public List<ResolutionsInfo> ResolutionsList { get; set; } = [];

    /// <summary>The id of the chosen resolution (CurSelectResolution.resolutionID).</summary>
    public EmResolutionID CurrentResolutionIndex { get; set; }

    public ResolutionsInfo? CurSelectResolution { get; set; }

    /// <summary>Gives a fresh URL when the stream fails; the player asks it.</summary>
    public Func<string>? UrlRefresher { get; set; }

    public bool UseHttpStreamPool { get; set; }

    public Func<Task<string>>? GetRealVideoAddressFunc { get; set; }

    public Func<Task<(bool, string, string?)>>? GetRealVideoAddressForReadHistoryFunc { get; set; }

    public int SourcePlatformType { get; set; }

    public long? CurrentResumeTicks { get; set; }

    public long? TotalDurationTicks { get; set; }

    public object? SubtitleNetworkMode { get; set; }

    public object? DriveMediaType { get; set; }

    public object? PlaybackFailAlternativeUrls { get; set; }

    public Action<object>? ReportMediaPosition { get; set; }

    public object? ShareDataPackage { get; set; }

    public object? ParentViewModel { get; set; }

    /// <summary>Built on first use from the source and options; a new source gives a new item.</summary>
    public Lazy<PlaybackItem> PlaybackItem { get; private set; }

    /// <summary>Replaces the player options with the ':option=value' entries of the text.</summary>
    public void SetOptions(string options) =>
        SetVlcOptions(Regex.Split(options ?? string.Empty, @"\s+(?=:)").Where(o => o.Length > 0).ToArray());

    public void SetVlcOptions(string[] options)
    {
        _options.Clear();
        _options.AddRange(options.Where(o => !string.IsNullOrEmpty(o)));
        RefreshPlaybackItem();
    }

    public void SetSource(object? source)
    {
        Source = source;
        RefreshPlaybackItem();
    }

    /// <summary>
    /// Switches to the resolution at the list index and resumes there from the given position.
    /// False when the index is out of range, is the current one or has no address.
    /// </summary>
    public bool ChangeResolution(int index, TimeSpan position)
    {
        if (index < 0 || index >= ResolutionsList.Count)
            return false;
        var resolution = ResolutionsList[index];
        if (resolution?.mediaUri is null || ReferenceEquals(resolution, CurSelectResolution))
            return false;

        CurrentResolutionIndex = resolution.resolutionID;
        CurSelectResolution = resolution;
        SeekToPosition = position;
        _isFromChangeResolution = true;
        SetSource(resolution.mediaUri);
        return true;
    }

    /// <summary>Drops the built item, so the next use builds a fresh one.</summary>
    public void RefreshPlaybackItem()
    {
        if (PlaybackItem is { IsValueCreated: true } old)
            old.Value.Dispose();
        PlaybackItem = new Lazy<PlaybackItem>(CreatePlaybackItem);
    }

    public void Clean()
    {
        IsPlaying = false;
        if (PlaybackItem.IsValueCreated)
            PlaybackItem.Value.Dispose();
    }

    private PlaybackItem CreatePlaybackItem()
    {
        string? mrl = Source switch
        {
            Uri uri => uri.OriginalString,
            string text => text,
            _ => null
        };
        var item = new PlaybackItem(mrl)
        {
            UrlRefresher = UrlRefresher,
            UseHttpStreamPool = UseHttpStreamPool,
            IsFromChangeResolution = _isFromChangeResolution,
            StartPosition = SeekToPosition,
            HttpUserAgent = _options.LastOrDefault(o => o.StartsWith(UserAgentOption, StringComparison.Ordinal))?[UserAgentOption.Length..],
            // The other options travel one a line; the player adds each as a media option.
            HttpHeaders = string.Join("\r\n", _options.Where(o => !o.StartsWith(UserAgentOption, StringComparison.Ordinal)))
        };
        // The subtitles that the drive found next to the video go to the player; the subtitle
        // manager chooses among them.
        foreach (var subtitle in PlayRelatedInfo?.ExternalSubtitles ?? [])
        {
            item.AddExternalSubtitle(subtitle.Url?.OriginalString ?? string.Empty, subtitle.Name, false, subtitle.LocalPath);
        }
        _isFromChangeResolution = false;
        return item;
    }
}
