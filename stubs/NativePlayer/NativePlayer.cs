// Stand-in for the native player kit that Playback/MediaPlayerKitPlayer.cs drives (VlcSession,
// VlcPlayerHandle, NativeTrackInfo, the state enum ObjectHandle, the track-kind enum InfoBlock,
// PlayerNative and the option record). The native library is not in the project; this stand-in
// hands the work on to LibVLCSharp (the served package), which opens, plays, seeks and reports the
// tracks. Rendering into the app's D3D11 swap-chain callbacks is not rebuilt: the video goes to the
// overlay window handle instead.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Evtavo.PlayerKit;
using LibVLCSharp.Shared;

namespace App.Callbacks
{
    /// <summary>Native player state.</summary>
    internal enum ObjectHandle
    {
        Idle,
        Opening,
        Buffering,
        Playing,
        Seeking,
        Paused,
        Stopped,
        Ended,
        Error
    }

    /// <summary>Native track kind.</summary>
    internal enum InfoBlock
    {
        Unknown = -1,
        Audio = 0,
        Video = 1,
        Text = 2
    }

    /// <summary>The option record that NativeMediaOptions.ToNativeStruct fills.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    internal struct NativeMediaRecord
    {
        public uint sE;
        public int se, sF, sf, sG, sg;
        public nint sH;
        public uint sh;
        public int sI;
        public nint si;
        public int sJ;
        public nint sj, sK;
        public int sk, sL, sl;
        public long sM;
        public uint sm;
        public nint sN, sn, sO, so, sP;
    }

    /// <summary>The native entry points: create a session from a record, and read error texts.</summary>
    internal static unsafe class PlayerNative
    {
        private static readonly Dictionary<int, nint> Messages = new();

        /// <summary>Creates a session from the record and returns its handle.</summary>
        internal static nint A(NativeMediaRecord* record)
        {
            var session = new VlcSession(*record);
            return GCHandle.ToIntPtr(session.Handle);
        }

        /// <summary>Returns the text of the last failure with this code.</summary>
        internal static nint a(int hr)
        {
            lock (Messages) return Messages.TryGetValue(hr, out var p) ? p : IntPtr.Zero;
        }

        internal static string? L(nint text) => text == IntPtr.Zero ? null : Marshal.PtrToStringUTF8(text);

        /// <summary>Records the failure text and throws it as a PlayerKitException.</summary>
        internal static void Fail(CodeKind code, Exception ex)
        {
            lock (Messages)
            {
                if (Messages.TryGetValue((int)code, out var old)) Marshal.FreeCoTaskMem(old);
                Messages[(int)code] = Marshal.StringToCoTaskMemUTF8(ex.Message);
            }
            PlayerKitException.ThrowIfFailed((int)code);
        }
    }

    /// <summary>One track of the opened media.</summary>
    internal sealed class NativeTrackInfo
    {
        private readonly MediaTrack _track;
        internal NativeTrackInfo(MediaTrack track) => _track = track;

        public int GetId() => _track.Id;
        public int GetTrackId() => _track.Id;
        public InfoBlock GetTrackType() => _track.TrackType switch
        {
            TrackType.Audio => InfoBlock.Audio,
            TrackType.Video => InfoBlock.Video,
            TrackType.Text => InfoBlock.Text,
            _ => InfoBlock.Unknown
        };
        public string GetLanguage() => _track.Language ?? string.Empty;
        public string GetDescription() => _track.Description ?? string.Empty;
        public string GetCodec()
        {
            var c = _track.Codec;
            return new string(new[] { (char)(c & 0xFF), (char)((c >> 8) & 0xFF), (char)((c >> 16) & 0xFF), (char)(c >> 24) }).TrimEnd('\0', ' ');
        }
        public int GetChannels() => _track.TrackType == TrackType.Audio ? (int)_track.Data.Audio.Channels : 0;
        public int GetRate() => _track.TrackType == TrackType.Audio ? (int)_track.Data.Audio.Rate : 0;
        public int GetWidth() => _track.TrackType == TrackType.Video ? (int)_track.Data.Video.Width : 0;
        public int GetHeight() => _track.TrackType == TrackType.Video ? (int)_track.Data.Video.Height : 0;
        public float GetFrameRate() => _track.TrackType == TrackType.Video && _track.Data.Video.FrameRateDen != 0
            ? (float)_track.Data.Video.FrameRateNum / _track.Data.Video.FrameRateDen : 0f;
    }

    /// <summary>Where the session draws. LibVLC draws into the overlay window.</summary>
    internal sealed class VlcPlayerHandle
    {
        private readonly MediaPlayer _player;
        internal VlcPlayerHandle(MediaPlayer player) => _player = player;

        // The swap-chain surface and the view size are the renderer's, which is not rebuilt.
        public void SetSurface(nint select, nint resume, nint suspend) { }
        public void SetOverlayHandle(nint wnd) => _player.Hwnd = wnd;
        public void SetViewSize(int width, int height) { }
        public void DetachSurface() => _player.Hwnd = IntPtr.Zero;
    }

    /// <summary>Track queries and selection of the session.</summary>
    internal sealed class VlcTracks
    {
        private readonly VlcSession _session;
        internal VlcTracks(VlcSession session) => _session = session;

        private IReadOnlyList<NativeTrackInfo> Of(TrackType type) =>
            (_session.Media?.Tracks ?? []).Where(t => t.TrackType == type).Select(t => new NativeTrackInfo(t)).ToList();

        public IReadOnlyList<NativeTrackInfo> GetVideoTracks() => Of(TrackType.Video);
        public IReadOnlyList<NativeTrackInfo> GetAudioTracks() => Of(TrackType.Audio);
        public IReadOnlyList<NativeTrackInfo> GetSubtitleTracks() => Of(TrackType.Text);
        public int GetSelectedVideoTrackId() => _session.Player.VideoTrack;
        public int GetSelectedAudioTrackId() => _session.Player.AudioTrack;
        public int GetSelectedSubtitleTrackId() => _session.Player.Spu;
        public void SelectAudioTrack(int id) => _session.Run(CodeKind.Code200, () => _session.Player.SetAudioTrack(id));
        public void SelectSubtitleTrack(int id) => _session.Run(CodeKind.Code201, () => _session.Player.SetSpu(id));
        public void AddSubtitle(string path, bool select) => _session.Run(CodeKind.Code202, () =>
            _session.Player.AddSlave(MediaSlaveType.Subtitle, Uri.TryCreate(path, UriKind.Absolute, out var u) ? u.AbsoluteUri : new Uri(System.IO.Path.GetFullPath(path)).AbsoluteUri, select));
    }

    /// <summary>A player session: one LibVLC instance and player, reporting through ArgumentBlock events.</summary>
    internal sealed class VlcSession : IDisposable
    {
        private readonly LibVLC _libVlc;
        private readonly object _sync = new();
        private InputEventHandler? _handlers;
        private NameProvider? _urlProvider;
        private Task _events = Task.CompletedTask;
        private (float X, float Y, float W, float H) _crop = (0, 0, 1, 1);
        private string? _mrl, _userAgent, _headers;
        private bool _refreshed, _infoSent, _disposed;

        internal GCHandle Handle { get; }
        internal MediaPlayer Player { get; }
        internal Media? Media { get; private set; }
        public VlcPlayerHandle PlayerHandle { get; }
        public VlcTracks Tracks { get; }

        /// <summary>Builds the session through the native entry point, from the option record.</summary>
        public static VlcSession Create(NativeMediaOptions options) => (VlcSession)GCHandle.FromIntPtr(options.ToNativeStruct()).Target!;

        internal VlcSession(NativeMediaRecord r)
        {
            Core.Initialize();
            var args = new List<string> { $"--network-caching={r.sM / TimeSpan.TicksPerMillisecond}" };
            // The SMB user, password and domain travel in the Referer, Cookies and UserAgent slots.
            if (PlayerNative.L(r.sn) is { Length: > 0 } user) args.Add("--smb-user=" + user);
            if (PlayerNative.L(r.sO) is { Length: > 0 } pass) args.Add("--smb-pwd=" + pass);
            if (PlayerNative.L(r.sN) is { Length: > 0 } domain) args.Add("--smb-domain=" + domain);
            _libVlc = new LibVLC(false, args.ToArray());
            Player = new MediaPlayer(_libVlc) { EnableHardwareDecoding = r.sk != 0 };
            PlayerHandle = new VlcPlayerHandle(Player);
            Tracks = new VlcTracks(this);
            Handle = GCHandle.Alloc(this);

            Player.Opening += (_, _) => State(ObjectHandle.Opening);
            Player.Buffering += (_, e) =>
            {
                Raise(EntryKind.Entry11, new ValueUnion { FloatX = e.Cache / 100f });
                if (e.Cache < 100f) State(ObjectHandle.Buffering);
                // LibVLC sends buffering runs while it plays too; a full cache ends the run.
                else if (Player.IsPlaying) State(ObjectHandle.Playing);
            };
            Player.Playing += (_, _) =>
            {
                State(ObjectHandle.Playing);
                MediaInfo();
            };
            Player.Paused += (_, _) => State(ObjectHandle.Paused);
            Player.Stopped += (_, _) => State(ObjectHandle.Stopped);
            Player.EndReached += (_, _) =>
            {
                State(ObjectHandle.Ended);
                Raise(EntryKind.Entry14);
            };
            Player.EncounteredError += (_, _) => OnError();
            Player.TimeChanged += (_, e) =>
            {
                Raise(EntryKind.Entry1, new ValueUnion { Number = e.Time / 1000d });
                Statistics();
            };
            Player.PositionChanged += (_, e) => Raise(EntryKind.Entry3, new ValueUnion { FloatY = e.Position });
            Player.SeekableChanged += (_, e) => { if (e.Seekable != 0) Raise(EntryKind.Entry10); };
            Player.VolumeChanged += (_, _) => Raise(EntryKind.Entry12);
            Player.Muted += (_, _) => Raise(EntryKind.Entry13);
            Player.Unmuted += (_, _) => Raise(EntryKind.Entry13);
            Player.ESAdded += (_, _) => { if (_infoSent) MediaInfo(); };
        }

        public void AddEventHandler(InputEventHandler handler) { lock (_sync) _handlers += handler; }
        public void RemoveEventHandler(InputEventHandler handler) { lock (_sync) _handlers -= handler; }
        public void SetUrlProvider(NameProvider provider) => _urlProvider = provider;

        public void Open(string mrl, string? userAgent, string? headers, bool useStreamPool)
        {
            (_mrl, _userAgent, _headers, _refreshed, _infoSent) = (mrl, userAgent, headers, false, false);
            Run(CodeKind.Code100, () => Load(mrl, 0));
        }

        // LibVLC reads the seconds with a dot, whatever the user's number format.
        private static string StartTimeOption(double seconds) => FormattableString.Invariant($":start-time={seconds:0.###}");

        /// <summary>Builds the media; the user agent and the ':option=value' header lines become media options.</summary>
        private void Load(string mrl, long startMs)
        {
            var media = new Media(_libVlc, mrl, Uri.TryCreate(mrl, UriKind.Absolute, out var u) && !u.IsFile ? FromType.FromLocation : FromType.FromPath);
            if (!string.IsNullOrEmpty(_userAgent)) media.AddOption(":http-user-agent=" + _userAgent);
            foreach (var line in (_headers ?? string.Empty).Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (line.StartsWith(':')) media.AddOption(line);
            }
            if (startMs > 0) media.AddOption(StartTimeOption(startMs / 1000d));
            var old = Media;
            Media = media;
            Player.Media = media;
            old?.Dispose();
            State(ObjectHandle.Opening);
            // The media info event comes once the media is parsed, whatever the parse outcome.
            media.ParsedChanged += (_, _) => MediaInfo();
            _ = media.Parse(MediaParseOptions.ParseNetwork, 5000);
        }

        public void Unload() => Run(CodeKind.Code101, () =>
        {
            Player.Stop();
            Player.Media = null;
            Media?.Dispose();
            Media = null;
            State(ObjectHandle.Idle);
        });

        public void Play() => Run(CodeKind.Code102, () => Player.Play());
        public void Pause() => Run(CodeKind.Code103, () => Player.SetPause(true));
        public void Stop() => Run(CodeKind.Code104, () => Player.Stop());

        /// <summary>Seeks; before playback starts the position becomes the media's start time.</summary>
        public void Seek(double seconds, Action<bool>? completed)
        {
            Run(CodeKind.Code300, () =>
            {
                if (Player.IsPlaying || Player.State == VLCState.Paused)
                {
                    State(ObjectHandle.Seeking);
                    Player.Time = (long)(seconds * 1000);
                    // LibVLC may send no buffering run after a seek, so the seek's end is reported here.
                    State(Player.State == VLCState.Paused ? ObjectHandle.Paused : ObjectHandle.Playing);
                }
                else
                {
                    Media?.AddOption(StartTimeOption(seconds));
                }
            });
            completed?.Invoke(true);
        }

        public double GetDurationSeconds() => Math.Max(Player.Length, Media?.Duration ?? 0) / 1000d;
        public float GetRate() => Player.Rate;
        public void SetRate(float rate) => Run(CodeKind.Code301, () => Player.SetRate(rate));
        public float GetVolume() => Math.Max(0, Player.Volume) / 100f;
        public void SetVolume(float volume) => Run(CodeKind.Code302, () => Player.Volume = (int)Math.Round(volume * 100));
        public bool GetMuted() => Player.Mute;
        public void SetMuted(bool muted) => Player.Mute = muted;
        public string? GetRendererName() => "LibVLC " + _libVlc.Version;
        public long GetMediaSize() => Media?.Statistics.ReadBytes ?? 0;

        public (float X, float Y, float W, float H) GetCropRect() => _crop;

        /// <summary>Crops to a part of the frame given in 0..1 units; the whole frame clears the crop.</summary>
        public void SetCropRect(float x, float y, float w, float h) => Run(CodeKind.Code400, () =>
        {
            _crop = (x, y, w, h);
            uint vw = 0, vh = 0;
            Player.Size(0, ref vw, ref vh);
            Player.CropGeometry = (x, y, w, h) == (0f, 0f, 1f, 1f) || vw == 0 || vh == 0
                ? null
                : $"{(int)(w * vw)}x{(int)(h * vh)}+{(int)(x * vw)}+{(int)(y * vh)}";
        });

        /// <summary>On a stream error the URL provider is asked once for a fresh URL, and playback goes on from the same time.</summary>
        private void OnError()
        {
            long time = Player.Time;
            if (!_refreshed && _urlProvider is not null && _mrl is not null)
            {
                _refreshed = true;
                Task.Run(() =>
                {
                    var url = _urlProvider();
                    if (string.IsNullOrEmpty(url))
                    {
                        Failed();
                        return;
                    }
                    _mrl = url;
                    Load(url, time);
                    Player.Play();
                });
                return;
            }
            Failed();
        }

        private void Failed()
        {
            State(ObjectHandle.Error);
            Raise(EntryKind.Entry17);
        }

        private void MediaInfo()
        {
            _infoSent = true;
            Raise(EntryKind.Entry15);
        }

        private void Statistics()
        {
            var s = Media?.Statistics;
            if (s is null) return;
            var st = s.Value;
            Raise(EntryKind.Entry2, new ValueUnion { Bounds = new Bounds
            {
                MinX = Player.Time * 1000d,
                MinY = Player.Length * 1000d,
                MaxX = st.InputBitrate,
                MaxY = st.LostPictures,
                Tag = st.DisplayedPictures
            } });
            Raise(EntryKind.Entry8, new ValueUnion { DescriptorValue = new Descriptor
            {
                Mode = Player.IsPlaying ? ModeKind.Mode1 : ModeKind.Mode0,
                Width = st.LostPictures == 0 ? 1 : 0,
                Height = Player.State == VLCState.Buffering ? 1 : 0,
                Depth = st.DecodedVideo > 0 && st.LostPictures > st.DecodedVideo / 2 ? 1 : 0
            } });
        }

        private void State(ObjectHandle state) => Raise(EntryKind.Entry0, new ValueUnion { ObjectRef = state });

        /// <summary>Events leave LibVLC's thread and reach the handlers one at a time, in order.</summary>
        private void Raise(EntryKind kind, ValueUnion value = default)
        {
            var block = new ArgumentBlock { Category = kind, Value = value };
            lock (_sync)
            {
                _events = _events.ContinueWith(_ =>
                {
                    InputEventHandler? h;
                    lock (_sync) h = _handlers;
                    h?.Invoke(in block);
                }, TaskScheduler.Default);
            }
        }

        internal void Run(CodeKind code, Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                PlayerNative.Fail(code, ex);
            }
        }

        public void Dispose()
        {
            if (_disposed) return;
            _disposed = true;
            lock (_sync) _handlers = null;
            Player.Stop();
            Player.Dispose();
            Media?.Dispose();
            _libVlc.Dispose();
            Handle.Free();
        }

    }
}

namespace Evtavo.PlayerKit
{
    /// <summary>Checks once that the player library loads before the first player is built.</summary>
    internal static class PlayerKitVersionGuard
    {
        internal static void Validate() => LibVLCSharp.Shared.Core.Initialize();
    }
}
