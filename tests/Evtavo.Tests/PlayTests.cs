/*
 * Exercises the playback helpers: renaming and ordering tracks from network-config rules, cutting
 * track names, matching external subtitles, crop and volume arithmetic, seek-time text, resolution
 * switching on MediaViewModel, queue lookup through messenger replies, and seek-bar thresholds.
 * Most tests call plain methods on services built with a small rules object or a null dependency.
 * The queue test registers handlers on the process-wide default messenger and removes them in
 * finally, so no later test receives its replies.
 */
using Evtavo.Contracts.Services;
using Evtavo.Helpers;
using Evtavo.Messages;
using Evtavo.Playback;
using Evtavo.Services;
using Evtavo.ViewModels;
using Xunit;
using static Evtavo.Helpers.NtHelperRecord.Get_Config_RES;

namespace Evtavo.Tests;

/// <summary>
/// xUnit never runs tests of the same collection in parallel, which keeps the shared messenger and
/// environment settings from being used by two tests at once.
/// </summary>
[Collection(ProcessStateCollection.Name)]
public class PlayTests
{
    /// <summary>The network configuration's track rules, as the engine's service would give them.</summary>
    private sealed class Rules : INetConfigsService
    {
        /// <summary>
        /// Both lists start empty. The service reads them through the getters each time it sorts,
        /// so a rule removed between two sorts takes effect on the next one.
        /// </summary>
        public List<Subtitle_translate_rules> Subtitle { get; } = [];
        public List<Audio_track_translate_rules> Audio { get; } = [];
        public Task Initialized => Task.CompletedTask;
        public Task InitNetConfigsSettings() => Task.CompletedTask;
        public IList<Audio_track_translate_rules> Get_Audio_track_translate_rules() => Audio;
        public IList<Subtitle_translate_rules> Get_Subtitle_track_translate_rules() => Subtitle;
        /// <summary>
        /// Returns null; no test here asks for download info.
        /// </summary>
        public SkillsDownloadInfo GetSkillsDownloadInfo() => null!;
        public IList<string> GetSupportedAgents() => [];
        public bool IsBmhCliDisabled => false;
    }

    private static MediaSubtitleTrack External(string path)
    {
        // The language comes from the file name without its extension, for example Video.eng for
        // /subs/Video.eng.srt. The track is then marked as an external file at that path.
        var track = new MediaSubtitleTrack(Path.GetFileNameWithoutExtension(path));
        track.SetAsExternalFile(path);
        return track;
    }

    [Fact]
    public void SubtitleRulesRenameReorderAndPickTheDefaultTrack()
    {
        var rules = new Rules();
        // Each regex is matched against the raw language name with case ignored. A matching track
        // is renamed to the rule's display text, and the rule marked Default decides the default
        // track.
        rules.Subtitle.Add(new Subtitle_translate_rules { regex = "(?i)^chs", display = "简体中文", Default = true });
        rules.Subtitle.Add(new Subtitle_translate_rules { regex = "(?i)^eng", display = "English" });
        var service = new MediaTrackService(rules);
        var tracks = new List<MediaSubtitleTrack> { new("jpn"), new("eng"), new("chs") };

        // Matched tracks are placed in rule order, chs first and then eng, and unmatched ones such
        // as jpn come after them.
        service.SortSubtitleTracksByNetConfig(tracks);

        Assert.Equal(["简体中文", "English", "jpn"], tracks.Select(t => t.Language));
        // Index 0 is the renamed chs track, the one the Default rule matched.
        Assert.Equal(0, service.FindDefaultSubtitleTrackIndex(tracks));

        // Sorting again with other rules starts from the raw names and clears the old default.
        rules.Subtitle.RemoveAt(0);
        // Only the English rule is left now, so chs gets its raw name back and no track is
        // default, which gives -1.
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
        // A 30-character name is cut to 20 characters including the ellipsis: 17 kept characters
        // plus three dots. Names within the limit come back unchanged.
        var cut = service.TruncateTrackName(new string('x', 30));
        Assert.Equal(20, cut.Length);
        Assert.EndsWith("...", cut);
        // The display name is the URI's file name with only the last extension removed:
        // Movie.chs.srt gives Movie.chs.
        Assert.Equal("Movie.chs", service.GenerateSubtitleDisplayName(new Uri("http://127.0.0.1/subs/Movie.chs.srt")));
    }

    [Fact]
    public void ExternalSubtitlesAreFoundBySuffixAndName()
    {
        // Subtitle extensions are stripped whatever their case before the last dotted part is
        // taken. So Video.srt gives an empty suffix, while Video.eng, which has no subtitle
        // extension, gives eng.
        Assert.Equal("chs", MediaTrackService.ExtractSubtitleSuffix("Video.chs.srt"));
        Assert.Equal("cht", MediaTrackService.ExtractSubtitleSuffix("Video.cht.ASS"));
        Assert.Equal(string.Empty, MediaTrackService.ExtractSubtitleSuffix("Video.srt"));
        Assert.Equal("eng", MediaTrackService.ExtractSubtitleSuffix("Video.eng"));

        var tracks = new List<MediaSubtitleTrack> { External("/subs/Video.eng.srt"), External("/subs/Video.chs.srt") };
        // Suffix matching ignores case: CHS finds the chs track at index 1, and a suffix no track
        // has gives -1.
        Assert.Equal(1, MediaTrackService.FindSubtitleBySuffix(tracks, "CHS"));
        Assert.Equal(-1, MediaTrackService.FindSubtitleBySuffix(tracks, "jpn"));
        // The track named Video.eng matches the base name "video" with case ignored.
        Assert.True(MediaTrackService.IsSameNameSubtitle(tracks[0], "video"));
    }

    [Fact]
    public void RememberedTrackKeysJoinTheKnownParts()
    {
        // The known parts are joined with a pipe. Null or empty parts are dropped, and if none is
        // left the result is null.
        Assert.Equal("2|eng", MediaTrackService.BuildTrackIdentifier("2", "eng"));
        Assert.Equal("eng", MediaTrackService.BuildTrackIdentifier(null, "eng"));
        Assert.Null(MediaTrackService.BuildTrackIdentifier("", null));
        // The full embedded identifier joins the given parts among index, title and language, in
        // that order, and skips the null one.
        Assert.Equal("2|Commentary", MediaTrackService.BuildFullEmbeddedIdentifier("2", "Commentary", null));
        Assert.Equal("Commentary|eng", MediaTrackService.BuildFullEmbeddedIdentifier(null, "Commentary", "eng"));
    }

    [Fact]
    public void CropKeepsTheAspectRatioCentredAndVolumeDragsStayInRange()
    {
        // Null is passed as the dependency; the calculations tested here run without it.
        var service = new PlayerElementService(null!);
        var view = new Windows.Foundation.Size(1280, 720);
        // A zero-sized aspect ratio means no crop, so the result is the full unit rectangle.
        Assert.Equal(new Windows.Foundation.Rect(0, 0, 1, 1), service.CalculateCropGeometry(view, new Windows.Foundation.Size(0, 0), 1920, 1080));
        // Cropping 1920x1080 to 4:3 keeps a width of 1080 × 4/3 = 1440, which is 1440 / 1920 =
        // 0.75 of the frame. It is centred, so X = (1 − 0.75) / 2 = 0.125, at full height.
        var crop = service.CalculateCropGeometry(view, new Windows.Foundation.Size(4, 3), 1920, 1080);
        Assert.Equal(0.125, crop.X, 6);
        Assert.Equal(0.75, crop.Width, 6);
        Assert.Equal(1, crop.Height, 6);

        // A negative drag raises the volume and a positive one lowers it. The result is clamped to
        // 0 through 100, so the large drags stop at 100 and 0.
        Assert.Equal(100, service.CalculateVolumeChange(-10_000, 90));
        Assert.Equal(0, service.CalculateVolumeChange(10_000, 10));
        Assert.True(service.CalculateVolumeChange(-100, 50) > 50);
        // The display is kept awake while buffering but not while paused.
        Assert.True(service.ShouldActivateDisplayRequest(Windows.Media.Playback.MediaPlaybackState.Buffering));
        Assert.False(service.ShouldActivateDisplayRequest(Windows.Media.Playback.MediaPlaybackState.Paused));
    }

    [Fact]
    public void SeekTimeShowsABackwardOffsetWithAMinus()
    {
        var service = new PlayerElementService(null!);
        // The target time comes first and the offset from the current position is in brackets. A
        // target 30 s before the current position shows -00:30, and an offset of an hour or more
        // switches to hh:mm:ss.
        Assert.Equal("00:10 [-00:30]", service.FormatSeekTime(TimeSpan.FromSeconds(10), TimeSpan.FromSeconds(40)));
        Assert.Equal("10:00 [-01:00:00]", service.FormatSeekTime(TimeSpan.FromMinutes(10), TimeSpan.FromMinutes(70)));
    }

    /// <summary>
    /// The file id is given both as the file's id and as the later id argument, so queue lookups
    /// can match it together with the collection id.
    /// </summary>
    private static PlayRelatedInfo Info(string fileId, string collectionId) =>
        new(EmMediaType.EmMediaType_TVEPISODE, new NtHelperRecord.Base_File_Info { id = fileId }, null, "title", "tmdb", collectionId, fileId, 1, 1, false);

    [Fact]
    public void ResolutionSwitchTakesTheChosenSourceAndResumePosition()
    {
        // The entries are the original, a 1080P entry with a resolution id, and an entry with no
        // address, used to show that such an entry is refused.
        var list = new List<ResolutionsInfo>
        {
            new("原画", new Uri("http://127.0.0.1/orig.mkv"), null),
            new("1080P", new Uri("http://127.0.0.1/1080.m3u8"), null) { resolutionID = EmResolutionID.Em_1080P_RES },
            new("none", (Uri?)null, null),
        };
        var vm = new MediaViewModel(list[0].mediaUri!) { ResolutionsList = list, CurSelectResolution = list[0] };

        // A successful switch returns true and takes the chosen entry's id, address and the
        // position to resume at after reloading.
        Assert.True(vm.ChangeResolution(1, TimeSpan.FromSeconds(42)));
        Assert.Equal(EmResolutionID.Em_1080P_RES, vm.CurrentResolutionIndex);
        Assert.Same(list[1], vm.CurSelectResolution);
        Assert.Equal(list[1].mediaUri, vm.Source);
        Assert.Equal(TimeSpan.FromSeconds(42), vm.SeekToPosition);

        // The current index, an entry without an address and an index out of range change nothing.
        Assert.False(vm.ChangeResolution(1, TimeSpan.Zero));
        Assert.False(vm.ChangeResolution(2, TimeSpan.Zero));
        Assert.False(vm.ChangeResolution(3, TimeSpan.Zero));
        Assert.Same(list[1], vm.CurSelectResolution);
        Assert.Equal(TimeSpan.FromSeconds(42), vm.SeekToPosition);
    }

    [Fact]
    public void QueueFindsItsItemsAndResumesOnlyAPausedCurrentItem()
    {
        var messenger = CommunityToolkit.Mvvm.Messaging.WeakReferenceMessenger.Default;
        var first = new MediaViewModel(new Uri("http://127.0.0.1/1.mkv")) { PlayRelatedInfo = Info("f1", "c1") };
        var second = new MediaViewModel(new Uri("http://127.0.0.1/2.mkv")) { PlayRelatedInfo = Info("f2", "c1") };
        var toggles = 0;
        var recipient = new object();
        // The queue request is answered with both items, first as the current one. The toggle
        // handler only counts how many toggles arrive.
        CommunityToolkit.Mvvm.Messaging.IMessengerExtensions.Register<PlaylistQueueRequestMessage>(messenger, recipient, (_, m) => m.Reply(new Evtavo.Models.PlaylistQueueInfo([first, second], first)));
        CommunityToolkit.Mvvm.Messaging.IMessengerExtensions.Register<TogglePausePlayMessage>(messenger, recipient, (_, _) => toggles++);
        try
        {
            var playback = new global::App.Callbacks.PlaybackMessenger();
            // The lookup matches the file id and, when one is given, the collection id. A null
            // collection id matches on the file id alone.
            Assert.Same(second, playback.FindQueuedItem("f2", "c1"));
            Assert.Same(second, playback.FindQueuedItem("f2", null));
            Assert.Null(playback.FindQueuedItem("f2", "c2"));
            Assert.Null(playback.FindQueuedItem("f3", "c1"));

            // f1 is current but not playing, so a single toggle message resumes it and the call
            // returns true.
            Assert.True(playback.TryTogglePlayback("f1", true));
            Assert.Equal(1, toggles);
            first.IsPlaying = true;
            // When the current item is already playing, the call still returns true but sends no
            // toggle.
            Assert.True(playback.TryTogglePlayback("f1", true));
            Assert.Equal(1, toggles);
            // f2 is queued but not current, so nothing is toggled and the call returns false.
            Assert.False(playback.TryTogglePlayback("f2", true));
        }
        finally
        {
            // Unregistering in finally, even after a failed assertion, stops these handlers from
            // replying to other tests through the default messenger.
            messenger.UnregisterAll(recipient);
        }
    }

    [Fact]
    public void SeekBarPushesOnlyRealJumpsToThePlayer()
    {
        var service = new SeekBarService();
        var playing = Windows.Media.Playback.MediaPlaybackState.Playing;
        // While playing, a 400 ms difference counts as normal progress and isn't pushed, but 15 s
        // counts as a jump. While paused, even the small difference is pushed.
        Assert.False(service.ShouldUpdatePlayerPosition(60_000, 60_400, playing, false));
        Assert.True(service.ShouldUpdatePlayerPosition(60_000, 75_000, playing, false));
        Assert.True(service.ShouldUpdatePlayerPosition(60_000, 60_400, Windows.Media.Playback.MediaPlaybackState.Paused, false));

        // Close to the end means shortly before the duration but not at it: 500 ms before counts,
        // while exactly at the end and halfway through do not.
        Assert.True(service.IsCloseToEnd(599_500, 600_000));
        Assert.False(service.IsCloseToEnd(600_000, 600_000));
        Assert.False(service.IsCloseToEnd(300_000, 600_000));

        // The preview time is the fraction times the duration, with negative fractions clamped to
        // 0: 0.25 × 600000 = 150000.
        Assert.Equal(0, service.CalculatePreviewTime(-0.2, 600_000));
        Assert.Equal(150_000, service.CalculatePreviewTime(0.25, 600_000));
        Assert.Equal(0.5, service.CalculateNormalizedPosition(100, 200, 20), 6);

        // Moving from 60 s to 75 s gives a +15 s offset written with Humanizer. When a label is
        // given, it replaces the offset inside the brackets.
        var status = service.FormatSeekStatus(TimeSpan.FromSeconds(75), TimeSpan.FromSeconds(60), TimeSpan.FromMinutes(10));
        Assert.EndsWith($"[+{Humanizer.ToDuration(TimeSpan.FromSeconds(15))}]", status);
        Assert.EndsWith("[end]", service.FormatSeekStatus(TimeSpan.FromSeconds(75), TimeSpan.FromSeconds(60), TimeSpan.FromMinutes(10), "end"));
    }
}
