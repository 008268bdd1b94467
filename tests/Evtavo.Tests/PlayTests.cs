using Evtavo.Contracts.Services;
using Evtavo.Helpers;
using Evtavo.Playback;
using Evtavo.Services;
using Xunit;
using static Evtavo.Helpers.NtHelperRecord.Get_Config_RES;

namespace Evtavo.Tests;

public class PlayTests
{
    /// <summary>The network configuration's track rules, as the engine's service would give them.</summary>
    private sealed class Rules : INetConfigsService
    {
        public List<Subtitle_translate_rules> Subtitle { get; } = [];
        public List<Audio_track_translate_rules> Audio { get; } = [];
        public Task Initialized => Task.CompletedTask;
        public Task InitNetConfigsSettings() => Task.CompletedTask;
        public IList<Audio_track_translate_rules> Get_Audio_track_translate_rules() => Audio;
        public IList<Subtitle_translate_rules> Get_Subtitle_track_translate_rules() => Subtitle;
        public SkillsDownloadInfo GetSkillsDownloadInfo() => null!;
        public IList<string> GetSupportedAgents() => [];
        public bool IsBmhCliDisabled => false;
    }

    private static MediaSubtitleTrack External(string path)
    {
        var track = new MediaSubtitleTrack(Path.GetFileNameWithoutExtension(path));
        track.SetAsExternalFile(path);
        return track;
    }

    [Fact]
    public void SubtitleRulesRenameReorderAndPickTheDefaultTrack()
    {
        var rules = new Rules();
        rules.Subtitle.Add(new Subtitle_translate_rules { regex = "(?i)^chs", display = "简体中文", Default = true });
        rules.Subtitle.Add(new Subtitle_translate_rules { regex = "(?i)^eng", display = "English" });
        var service = new MediaTrackService(rules);
        var tracks = new List<MediaSubtitleTrack> { new("jpn"), new("eng"), new("chs") };

        service.SortSubtitleTracksByNetConfig(tracks);

        Assert.Equal(["简体中文", "English", "jpn"], tracks.Select(t => t.Language));
        Assert.Equal(0, service.FindDefaultSubtitleTrackIndex(tracks));

        // Sorting again with other rules starts from the raw names and clears the old default.
        rules.Subtitle.RemoveAt(0);
        service.SortSubtitleTracksByNetConfig(tracks);
        Assert.Equal("English", tracks[0].Language);
        Assert.Equal("chs", tracks.Single(t => t.LanguageStr == "chs").Language);
        Assert.Equal(-1, service.FindDefaultSubtitleTrackIndex(tracks));
    }

    [Fact]
    public void TrackNamesAreCutToTheMaximumWithAnEllipsis()
    {
        var service = new MediaTrackService(new Rules());
        Assert.Equal("short", service.TruncateTrackName("short"));
        var cut = service.TruncateTrackName(new string('x', 30));
        Assert.Equal(20, cut.Length);
        Assert.EndsWith("...", cut);
        Assert.Equal("Movie.chs", service.GenerateSubtitleDisplayName(new Uri("http://127.0.0.1/subs/Movie.chs.srt")));
    }

    [Fact]
    public void ExternalSubtitlesAreFoundBySuffixAndName()
    {
        Assert.Equal("chs", MediaTrackService.ExtractSubtitleSuffix("Video.chs.srt"));
        Assert.Equal("cht", MediaTrackService.ExtractSubtitleSuffix("Video.cht.ASS"));
        Assert.Equal(string.Empty, MediaTrackService.ExtractSubtitleSuffix("Video.srt"));
        Assert.Equal("eng", MediaTrackService.ExtractSubtitleSuffix("Video.eng"));

        var tracks = new List<MediaSubtitleTrack> { External("/subs/Video.eng.srt"), External("/subs/Video.chs.srt") };
        Assert.Equal(1, MediaTrackService.FindSubtitleBySuffix(tracks, "CHS"));
        Assert.Equal(-1, MediaTrackService.FindSubtitleBySuffix(tracks, "jpn"));
        Assert.True(MediaTrackService.IsSameNameSubtitle(tracks[0], "video"));
    }

    [Fact]
    public void RememberedTrackKeysJoinTheKnownParts()
    {
        Assert.Equal("2|eng", MediaTrackService.BuildTrackIdentifier("2", "eng"));
        Assert.Equal("eng", MediaTrackService.BuildTrackIdentifier(null, "eng"));
        Assert.Null(MediaTrackService.BuildTrackIdentifier("", null));
        Assert.Equal("2|Commentary", MediaTrackService.BuildFullEmbeddedIdentifier("2", "Commentary", null));
        Assert.Equal("Commentary|eng", MediaTrackService.BuildFullEmbeddedIdentifier(null, "Commentary", "eng"));
    }

    [Fact]
    public void CropKeepsTheAspectRatioCentredAndVolumeDragsStayInRange()
    {
        var service = new PlayerElementService(null!);
        var view = new Windows.Foundation.Size(1280, 720);
        Assert.Equal(new Windows.Foundation.Rect(0, 0, 1, 1), service.CalculateCropGeometry(view, new Windows.Foundation.Size(0, 0), 1920, 1080));
        var crop = service.CalculateCropGeometry(view, new Windows.Foundation.Size(4, 3), 1920, 1080);
        Assert.Equal(0.125, crop.X, 6);
        Assert.Equal(0.75, crop.Width, 6);
        Assert.Equal(1, crop.Height, 6);

        Assert.Equal(100, service.CalculateVolumeChange(-10_000, 90));
        Assert.Equal(0, service.CalculateVolumeChange(10_000, 10));
        Assert.True(service.CalculateVolumeChange(-100, 50) > 50);
        Assert.True(service.ShouldActivateDisplayRequest(Windows.Media.Playback.MediaPlaybackState.Buffering));
        Assert.False(service.ShouldActivateDisplayRequest(Windows.Media.Playback.MediaPlaybackState.Paused));
    }
}
