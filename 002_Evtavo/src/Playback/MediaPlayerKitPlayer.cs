/*
 * Adapts a native playback session to the IMediaPlayer contract, mapping its state, position,
 * buffering, track and error reports onto UI-facing properties and events. A playback item is
 * assigned first; this may rebuild the session when its SMB credentials differ, and the media is
 * opened only on the next Play, which can defer starting until a start seek completes. Native
 * callbacks write diagnostic counters under a lock and push every observable change through
 * RunOnDispatcher, so events fire on the thread that built the player. The video surface, overlay
 * and view size are remembered so that a rebuilt session can receive them again.
 */
using App.Callbacks;
using Evtavo.Helpers;
using Evtavo.PlayerKit;
using Evtavo.Services;
using Microsoft.UI.Dispatching;
using SharpDX.Direct3D11;
using System.Linq;
using StringPool = Resources.StringPool;
using Windows.Media.Core;
using Windows.Media.Playback;

namespace Evtavo.Playback;

public sealed class MediaPlayerKitPlayer : IMediaPlayer, IDisposable
{
    /// <summary>
    /// Dispatcher of the constructing thread. It can be null when that thread has no queue, and
    /// RunOnDispatcher then runs actions inline.
    /// </summary>
    private readonly DispatcherQueue? _dispatcher;
    /// <summary>
    /// Null when device creation failed. Sessions are then built without a window handle or title.
    /// </summary>
    private readonly Device? _d3d11Device;
    private VlcSession _vlcMedia;

    /// <summary>
    /// Credentials the current session was built with. PrepareVlcMedia compares incoming items
    /// against these to decide whether the session must be rebuilt.
    /// </summary>
    private string? _lastSmbUser;
    private string? _lastSmbPassword;
    private string? _lastSmbDomain;

    /// <summary>
    /// Surface handles kept from SetSurface so that RecreateVlcMedia can attach them to a
    /// replacement session.
    /// </summary>
    private IntPtr _lastSelect;
    private IntPtr _lastResume;
    private IntPtr _lastSuspend;
    private IntPtr _rootWnd;
    /// <summary>
    /// Last view size from SetViewSize. It is reapplied after recreation only when both sides are
    /// positive.
    /// </summary>
    private int _editViewWidth;
    private int _editViewHeight;
    /// <summary>
    /// True between SetSurface and DetachSurface. It gates detaching the old surface and restoring
    /// handles on the new session.
    /// </summary>
    private bool _handlesSet;

    private PlaybackItem? _playbackItem;
    private MediaPlaybackState _state;
    private TimeSpan _position;
    private TimeSpan _naturalDuration;
    /// <summary>
    /// Set when an item is assigned and cleared by Play, which then opens the item's Mrl instead of
    /// just resuming.
    /// </summary>
    private bool _mediaLoadPending;
    private bool _isMediaLoaded;
    private bool _isDisposed;
    /// <summary>
    /// One-shot request, set by Play when the item has a positive start position and consumed by
    /// resumePlayback.
    /// </summary>
    private bool _hasPendingStartSeek;
    private TimeSpan _expectedStartPosition;

    /// <summary>
    /// These three constants are also passed into the session options in CreateVlcMedia and printed
    /// in GetStatusReport.
    /// </summary>
    private const int MaxBufferingRetries = 2;
    private const int BufferingRetryDelayMs = 8;
    private const int MaxBufferSeconds = 120;

    /// <summary>
    /// The fields from here to _lastAState are written by native callbacks and read by
    /// GetStatusReport. Every access goes through _statsSync.
    /// </summary>
    private bool _isMediaPlaying;
    private double _time;
    private double _length;
    private float _position2;
    private double _byterate;
    private double _lostRate;
    private long _totalDisplayedFrames;
    private bool _hasBufferHealth;
    private bool _hasStalled;
    private bool _hasCorrupted;
    private bool _isMediaSeekable;
    private double _mediaBufferingProgress;
    private uint _videoSizeWidth;
    private uint _videoSizeHeight;
    private readonly object _statsSync = new();
    /// <summary>
    /// Starts as the same text StateName returns for Idle, so a report made before any state event
    /// shows the idle name.
    /// </summary>
    private string _lastATime = StringPool.GetString2862();
    /// <summary>
    /// -1 means no Entry8 event has arrived yet. GetStatusReport then prints a fallback instead of
    /// a player state name.
    /// </summary>
    private int _lastAState = -1;
    private readonly Guid _classUniqueId = Guid.NewGuid();

    public event Windows.Foundation.TypedEventHandler<IMediaPlayer, EventArgs>? OnMediaPlaybackStateChanged;
    public event Windows.Foundation.TypedEventHandler<IMediaPlayer, EventArgs>? OnMediaPositionChanged;
    public event Windows.Foundation.TypedEventHandler<IMediaPlayer, EventArgs>? OnMediaEncounteredError;
    public event Windows.Foundation.TypedEventHandler<IMediaPlayer, EventArgs>? PlaybackItemChanged;
    public event Windows.Foundation.TypedEventHandler<IMediaPlayer, EventArgs>? OnMediaEnded;
    public event Windows.Foundation.TypedEventHandler<IMediaPlayer, EventArgs>? OnMediaVolumeChanged;
    public event Windows.Foundation.TypedEventHandler<IMediaPlayer, EventArgs>? OnMediaMutedChanged;
    public event Windows.Foundation.TypedEventHandler<IMediaPlayer, EventArgs>? OnMediaBufferingStarted;
    public event Windows.Foundation.TypedEventHandler<IMediaPlayer, EventArgs>? OnMediaBufferingProgressChanged;
    public event Windows.Foundation.TypedEventHandler<IMediaPlayer, EventArgs>? OnMediaBufferingEnded;
    public event Windows.Foundation.TypedEventHandler<IMediaPlayer, EventArgs>? OnMediaSeekableChanged;
    public event Windows.Foundation.TypedEventHandler<IMediaPlayer, EventArgs>? OnMediaVideoSizeChanged;
    public event Windows.Foundation.TypedEventHandler<IMediaPlayer, EventArgs>? OnMediaDurationChanged;

    public MediaPlayerKitPlayer()
    {
        // Native events arrive through OnNativeEvent, and this queue is where RunOnDispatcher
        // marshals their UI-visible effects.
        _dispatcher = DispatcherQueue.GetForCurrentThread();

        // A failure here is not fatal. The device stays null, and CreateVlcMedia skips handing a
        // native pointer to the session.
        try
        {
            _d3d11Device = DeviceFactory.CreateDevice();

        }
        catch (Exception ex)
        {
            LogService.Log(StringPool.GetString2874() + ex.Message, StringPool.GetString199(), StringPool.GetString2824(), 357);
            _d3d11Device = null;
        }

        // The initial session carries no credentials, which matches the null _lastSmb* fields. An
        // item whose SMB fields are all null therefore reuses it.
        _vlcMedia = CreateVlcMedia(null, null, null);

    }

    /// <summary>
    /// Builds a session configured from the settings and the optional device. It wires
    /// OnNativeEvent and ResolveRefreshedUrl into the session. The three arguments are copied into
    /// the options, so any credential change needs a new session through RecreateVlcMedia.
    /// </summary>
    private VlcSession CreateVlcMedia(string? user, string? pass, string? domain)
    {
        NativeMediaOptions options = new NativeMediaOptions();
        options.IsMuted = true;
        options.IsSubtitleEnabled = true;
        options.DurationTicks = 15000000L;
        options.Width = MaxBufferingRetries;
        options.Height = BufferingRetryDelayMs;
        options.Rotation = MaxBufferSeconds;
        options.Referer = user;
        options.Cookies = pass;
        options.UserAgent = domain;
        // The hardware decoding switch of the settings page.
        options.IsHardwareDecoding = App.GetService<Contracts.Services.ILocalSettingsService>().EnableHardwareDecoding;

        if (_d3d11Device is not null)
        {
            // The D3D11 device's native pointer is passed as the window handle only when a device
            // exists.
            options.WindowHandle = ((SharpDX.CppObject)_d3d11Device).NativePointer;
            options.Title = StringPool.GetString2875();

        }
        VlcSession media = VlcSession.Create(options);
        media.AddEventHandler(new InputEventHandler(OnNativeEvent));
        media.SetUrlProvider(new NameProvider(ResolveRefreshedUrl));
        return media;
    }

    /// <summary>
    /// Callback the session uses to ask for a fresh URL. It returns null whenever it cannot help:
    /// when the player is disposed, when there is no item or refresher, when the refresher returns
    /// an empty string, or when the refresher throws.
    /// </summary>
    private string? ResolveRefreshedUrl()
    {
        if (_isDisposed)
            return null;

        var resolver = _playbackItem?.UrlRefresher;
        if (resolver is null)
            return null;

        try
        {
            var url = resolver();
            if (!string.IsNullOrEmpty(url))
            {
                // The logged URL is cut to its first 96 characters plus a suffix. A 200-character
                // URL is logged as 96 characters followed by that suffix.
                NtHelper.LogFromPlay(StringPool.GetString2876() +
                    (url.Length > 96 ? url.Substring(0, 96) + StringPool.GetString1750() : url));
            }
            else
            {
                NtHelper.LogFromPlay(StringPool.GetString2877());
            }

            return string.IsNullOrEmpty(url) ? null : url;
        }
        catch (Exception ex)
        {
            LogService.Log(StringPool.GetString2878() +
                ex.Message, StringPool.GetString2879(), StringPool.GetString2824(), 437);
            return null;
        }
    }

    public PlaybackItem? CurPlaybackItem
    {
        get => _playbackItem;
        set
        {
            // Assigning the same instance again does nothing. No reset happens and
            // PlaybackItemChanged is not raised.
            if (ReferenceEquals(value, _playbackItem))
            {
                return;
            }

            // Track-selection handlers are removed from the outgoing item first, so its list
            // changes stop driving the session.
            DetachAudioTracks(_playbackItem);
            if (value is null)
            {
                if (!_isDisposed)
                {
                    // After Dispose the session is already released, so it is not touched. The
                    // fields are still cleared.
                    _vlcMedia.Unload();
                }
                _isMediaLoaded = false;
                _playbackItem = null;
            }
            else
            {
                // This may replace _vlcMedia before the item is stored. Opening is deferred to
                // Play through _mediaLoadPending.
                PrepareVlcMedia(value);
                _playbackItem = value;
                _mediaLoadPending = true;
                AttachAudioTracks(_playbackItem);
            }

            // ResetPlaybackState writes backing fields directly, so only PlaybackItemChanged is
            // raised here. No duration, seekable or size events fire.
            ResetPlaybackState();
            RaiseEvent(PlaybackItemChanged);
        }
    }

    public (float X, float Y, float W, float H) NormalizedCropRect
    {
        // Returns an all-zero rectangle after Dispose. Setter failures from the session are logged
        // and swallowed.
        get => _isDisposed
            ? default
            : _vlcMedia.GetCropRect();
        set
        {
            if (_isDisposed)
            {
                return;
            }

            try
            {
                _vlcMedia.SetCropRect(value.X, value.Y, value.W, value.H);
            }
            catch (PlayerKitException ex)
            {
                LogService.Log(StringPool.GetString2880() + ex.Message, StringPool.GetString2881(), StringPool.GetString2824(), 486);
            }
        }
    }

    public MediaPlaybackState PlaybackState
    {
        get => _state;
        private set
        {
            // Raises OnMediaPlaybackStateChanged only on a real change, so repeated native reports
            // of the same state stay silent.
            if (_state == value)
            {
                return;
            }

            _state = value;
            RaiseEvent(OnMediaPlaybackStateChanged);
        }
    }

    public TimeSpan Position
    {
        get => _position;
        set
        {
            if (_isDisposed) 
                return;

            // The clamp to the duration applies only once a duration is known. With a duration of
            // 90 s, a value of 120 s becomes 90 s. With a zero duration, 120 s passes through
            // unchanged. Negative values become zero.
            if (value >= NaturalDuration && NaturalDuration > TimeSpan.Zero)
                value = NaturalDuration;
            if (value <= TimeSpan.Zero)
                value = TimeSpan.Zero;

            TimeSpan oldPosition = _position;
            // The field is updated before the seek, so the getter reports the target at once even
            // if the seek throws.
            _position = value;
            NtHelper.LogFromPlay(StringPool.GetString2882() + oldPosition + StringPool.GetString1580() + value + StringPool.GetString2883() + NaturalDuration + StringPool.GetString1530());
            try
            {
                _vlcMedia.Seek(value.TotalSeconds, null);
            }
            catch (PlayerKitException ex)
            {
                LogService.Log(StringPool.GetString2884() +
                    ex.Message, StringPool.GetString2885(), StringPool.GetString2824(), 520);
            }

            // While playing, native position events update the position through
            // OnNativePositionChanged. Only a paused player needs this explicit notification.
            if (PlaybackState == MediaPlaybackState.Paused)
                RaiseEvent(OnMediaPositionChanged);
        }
    }

    public TimeSpan NaturalDuration
    {
        get => _naturalDuration;
        private set
        {
            // Differences under 100 ms are ignored. Going from 60.00 s to 60.05 s neither stores
            // the value nor raises OnMediaDurationChanged.
            if (Math.Abs(_naturalDuration.TotalMilliseconds - value.TotalMilliseconds) < 100)
            {
                return;
            }

            _naturalDuration = value;
            RaiseEvent(OnMediaDurationChanged);
        }
    }

    public double MediaPlaybackRate
    {
        // Reports 1 after Dispose. The setter skips the native call when the rate differs by 0.01
        // or less, so 1.005 against 1.0 is ignored.
        get => _isDisposed
            ? 1d
            : _vlcMedia.GetRate();
        set
        {
            if (_isDisposed)
            {
                return;
            }

            if (Math.Abs(value - _vlcMedia.GetRate()) > 0.01d)
            {
                _vlcMedia.SetRate((float)value);
            }
        }
    }

    public double MediaVolume
    {
        get
        {
            if (_isDisposed)
            {
                return 0f;
            }

            return _vlcMedia.GetVolume();
        }
        set
        {
            if (_isDisposed)
            {
                return;
            }

            // Input is clamped to 0 through 1, so 1.5 becomes 1. A change of 0.0001 or less is not
            // sent to the session.
            float vol = (float)Math.Clamp(value, 0d, 1d);
            if (Math.Abs(_vlcMedia.GetVolume() - vol) > 0.0001f)
            {
                _vlcMedia.SetVolume(vol);
            }
        }
    }

    public bool IsMediaMuted
    {
        get => _isDisposed ? false : _vlcMedia.GetMuted();
        set
        {
            if (_isDisposed)
            {
                return;
            }

            // Only a real change is sent. The session's Entry13 event then raises
            // OnMediaMutedChanged on the dispatcher.
            if (_vlcMedia.GetMuted() != value)
            {
                _vlcMedia.SetMuted(value);
            }
        }
    }

    /// <summary>
    /// Set true by the Entry10 and Entry15 handlers and reset to false by ResetPlaybackState.
    /// </summary>
    public bool IsMediaSeekable
    {
        get => _isMediaSeekable;
        private set => _isMediaSeekable = value;
    }

    public double MediaBufferingProgress
    {
        get => _mediaBufferingProgress;
        private set => _mediaBufferingProgress = value;
    }

    public uint VideoSizeWidth
    {
        get => _videoSizeWidth;
        private set => _videoSizeWidth = value;
    }

    public uint VideoSizeHeight
    {
        get => _videoSizeHeight;
        private set => _videoSizeHeight = value;
    }

    public Guid ClassUniqueId => _classUniqueId;

    internal VlcSession GetSession() => _vlcMedia;

    internal VlcPlayerHandle GetPlayerHandle() => _vlcMedia.PlayerHandle;

    internal Device? D3DDevice => _d3d11Device;

    /// <summary>
    /// Stores the handles before applying them, so RecreateVlcMedia can reattach them to a rebuilt
    /// session.
    /// </summary>
    internal void SetSurface(nint select, nint resume, nint suspend)
    {
        _lastSelect = select;
        _lastResume = resume;
        _lastSuspend = suspend;
        _handlesSet = true;

        _vlcMedia.PlayerHandle.SetSurface(select, resume, suspend);
    }

    internal void SetOverlayHandle(nint wnd)
    {
        _rootWnd = wnd;
        _vlcMedia.PlayerHandle.SetOverlayHandle(wnd);
    }

    /// <summary>
    /// The size is recorded even when it is zero. RecreateVlcMedia reapplies it only when both
    /// sides are positive.
    /// </summary>
    internal void SetViewSize(int width, int height)
    {
        _editViewWidth = width;
        _editViewHeight = height;
        _vlcMedia.PlayerHandle.SetViewSize(width, height);
    }

    /// <summary>
    /// Clears _handlesSet, so a later recreation neither detaches from the old session nor restores
    /// the stored handles.
    /// </summary>
    internal void DetachSurface()
    {
        _handlesSet = false;
        _vlcMedia.PlayerHandle.DetachSurface();
    }

    /// <summary>
    /// Rebuilds the session only when the item's user, password or domain differs ordinally from
    /// the last ones used. Two null values count as equal.
    /// </summary>
    private void PrepareVlcMedia(PlaybackItem item)
    {
        if (_isDisposed)
        {
            return;
        }

        string user = item.SmbUser;
        string pass = item.SmbPassword;
        string domain = item.SmbDomain;

        if (string.Equals(user, _lastSmbUser, StringComparison.Ordinal)
            && string.Equals(pass, _lastSmbPassword, StringComparison.Ordinal)
            && string.Equals(domain, _lastSmbDomain, StringComparison.Ordinal))
        {
            return;
        }

        // The user name is logged, or a placeholder when it is empty. The password is not written
        // to the log.
        NtHelper.LogFromPlay(StringPool.GetString2821() +
                             (string.IsNullOrEmpty(user) ? StringPool.GetString1526() : user));

        // The _lastSmb* fields are updated only after recreation, so they always describe the
        // session now in _vlcMedia.
        RecreateVlcMedia(user, pass, domain);
        _lastSmbUser = user;
        _lastSmbPassword = pass;
        _lastSmbDomain = domain;
    }

    /// <summary>
    /// Swaps in a new session for new credentials. Events are unhooked and the surface is detached
    /// from the old one before the new one is created. The old session is disposed only after its
    /// replacement exists.
    /// </summary>
    private void RecreateVlcMedia(string? user, string? pass, string? domain)
    {
        VlcSession oldMedia = _vlcMedia;

        // 暂停旧 VLC 事件投递，避免 RecreateVlcMedia 期间底层 MLs 继续触发
        oldMedia.RemoveEventHandler(new InputEventHandler(OnNativeEvent));

        if (_handlesSet)
        {
            try
            {
                oldMedia.PlayerHandle.DetachSurface();
            }
            catch (PlayerKitException)
            {
            }
        }

        _vlcMedia = CreateVlcMedia(user, pass, domain);
        oldMedia.Dispose();
        // The new session has no media open. Play therefore skips Unload for it.
        _isMediaLoaded = false;

        // Handles are restored only when a surface was set and the suspend handle is non-zero.
        // Overlay and view size follow only when they were recorded.
        if (_handlesSet && _lastSuspend != IntPtr.Zero)
        {
            try
            {
                _vlcMedia.PlayerHandle.SetSurface(_lastSelect, _lastResume, _lastSuspend);
                if (_rootWnd != IntPtr.Zero)
                {
                    _vlcMedia.PlayerHandle.SetOverlayHandle(_rootWnd);
                }

                if (_editViewWidth > 0 && _editViewHeight > 0)
                {
                    _vlcMedia.PlayerHandle.SetViewSize(_editViewWidth, _editViewHeight);
                }

            }
            catch (PlayerKitException ex)
            {
                LogService.Log(StringPool.GetString2822() +
                    ex.Message, StringPool.GetString2823(), StringPool.GetString2824(), 217);
            }
        }
    }

    /// <summary>
    /// Builds a multi-line diagnostic text. Live values come from the session, and callback
    /// counters are copied in one locked snapshot so the text stays consistent. Any exception
    /// yields an empty string, and so does a disposed player.
    /// </summary>
    internal string GetStatusReport()
    {
        if (_isDisposed)
            return string.Empty;

        try
        {
            var deviceName = _vlcMedia.GetRendererName() ?? StringPool.GetString1();

            float r = _vlcMedia.GetVolume();
            bool navDenied = _vlcMedia.GetMuted();
            long size = _vlcMedia.GetMediaSize();
            float speed = _vlcMedia.GetRate();

            var (videoW, videoH) = GetVideoResolution();
            string resLine = videoW > 0 && videoH > 0
                ? $"{videoW}{StringPool.GetString1566()}{videoH}"
                : StringPool.GetString1();

            string stateText;
            double bufTotal, bufUsed;
            float bufPct;
            int netState;
            bool netNav, netVout, netAout;
            double incomingRate, rateTotal;
            long incomingSize;
            bool bufRunning;

            lock (_statsSync)
            {
                stateText = _lastATime;
                // _time and _length are divided by one million before display. They come from the
                // Entry2 bounds.
                bufUsed = _time / 1_000_000;
                bufTotal = _length / 1_000_000;
                bufPct = _position2;
                netState = _lastAState;
                netNav = _hasBufferHealth;
                netVout = _hasStalled;
                netAout = _hasCorrupted;
                incomingRate = _byterate;
                rateTotal = _lostRate;
                incomingSize = _totalDisplayedFrames;
                bufRunning = _isMediaPlaying;
            }

            string netStatus;
            // A negative value means no Entry8 event has been seen, so a fallback text is shown
            // instead of a state name and flags.
            if (netState >= 0)
            {
                netStatus = $"{PlayerStateName(netState)}{StringPool.GetString2825()}" +
                            $"{(netVout ? 1 : 0)}{StringPool.GetString2826()}" +
                            $"{(netNav ? 1 : 0)}{StringPool.GetString2827()}" +
                            $"{(netAout ? 1 : 0)}{StringPool.GetString1530()}";
            }
            else
            {
                netStatus = StringPool.GetString1();
            }

            // Marked as buffering when a positive total exceeds the used amount. For example, 4 of
            // 10 is buffering and 10 of 10 is not.
            bool isNetworkBuffering = bufTotal > 0 && bufUsed < bufTotal;
            string bufferLine = (bufTotal > 0 || bufUsed > 0)
                ? $"{StringPool.GetString2828()}{bufUsed.ToString(StringPool.GetString1959())}{StringPool.GetString2829()}{bufTotal.ToString(StringPool.GetString1959())}{StringPool.GetString2830()}{(isNetworkBuffering ? StringPool.GetString2831() : string.Empty)}"
                : StringPool.GetString1();

            // The second rate is included only when it is positive. _position2 is shown times 100,
            // so 0.25 prints as 25.
            string networkLine = rateTotal > 0
                ? $"{incomingRate.ToString(StringPool.GetString2832())}{StringPool.GetString2836()}{rateTotal.ToString(StringPool.GetString2834())}{StringPool.GetString2833()}{(bufPct * 100f).ToString(StringPool.GetString2834())}{StringPool.GetString2835()}"
                : $"{incomingRate.ToString(StringPool.GetString2832())}{StringPool.GetString2833()}{(bufPct * 100f).ToString(StringPool.GetString2834())}{StringPool.GetString2835()}";

            // True only when a Playing state has been seen and the last native state text equals
            // the Buffering name from StateName.
            bool isSlowMode = bufRunning && stateText == StringPool.GetString2837();

            string playerState = $"{StringPool.GetString2838()}{MaxBufferingRetries}{StringPool.GetString2839()}" +
                                 $"{StringPool.GetString2840()}{BufferingRetryDelayMs}{StringPool.GetString2841()}{MaxBufferSeconds}{StringPool.GetString1574()}";

            string slowLine = isSlowMode ? StringPool.GetString2843() : StringPool.GetString2842();

            return $"{StringPool.GetString2844()}{stateText}{StringPool.GetString185()}" +
                   $"{StringPool.GetString2845()}{deviceName}{StringPool.GetString185()}" +
                   $"{StringPool.GetString2846()}{size}{StringPool.GetString185()}" +
                   $"{StringPool.GetString2847()}{resLine}{StringPool.GetString2848()}{speed.ToString(StringPool.GetString2849())}{StringPool.GetString2850()}" +
                   $"{StringPool.GetString2851()}{netStatus}{StringPool.GetString185()}" +
                   $"{StringPool.GetString2852()}{FormatTimeSpan(_position)}{StringPool.GetString2054()}{FormatTimeSpan(_naturalDuration)}{StringPool.GetString185()}" +
                   $"{StringPool.GetString2853()}{(r * 100f).ToString(StringPool.GetString2834())}{StringPool.GetString2584()}{(navDenied ? StringPool.GetString2854() : string.Empty)}{StringPool.GetString185()}" +
                   $"{StringPool.GetString2855()}{networkLine}{StringPool.GetString2856()}{(MediaBufferingProgress * 100d).ToString(StringPool.GetString2834())}{StringPool.GetString2857()}" +
                   $"{StringPool.GetString2858()}{playerState}{StringPool.GetString185()}" +
                   $"{StringPool.GetString2859()}{slowLine}{StringPool.GetString185()}" +
                   $"{StringPool.GetString2860()}{FormatFileSize(incomingSize)}{StringPool.GetString185()}" +
                   $"{StringPool.GetString2861()}{bufferLine}";
        }
        catch
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Maps native states to display text. Unknown states fall back to the Idle text.
    /// </summary>
    private static string StateName(ObjectHandle state)
    {
        return state switch
        {
            ObjectHandle.Idle => StringPool.GetString2862(),
            ObjectHandle.Opening => StringPool.GetString2863(),
            ObjectHandle.Buffering => StringPool.GetString2837(),
            ObjectHandle.Playing => StringPool.GetString2864(),
            ObjectHandle.Seeking => StringPool.GetString2865(),
            ObjectHandle.Paused => StringPool.GetString2866(),
            ObjectHandle.Stopped => StringPool.GetString2867(),
            ObjectHandle.Ended => StringPool.GetString2868(),
            ObjectHandle.Error => StringPool.GetString2869(),
            _ => StringPool.GetString2862()
        };
    }

    /// <summary>
    /// Names only the values 0, 1 and 2. Any other value, including the initial -1, gets the
    /// fallback text.
    /// </summary>
    private static string PlayerStateName(int state)
    {
        return state switch
        {
            0 => StringPool.GetString2870(),
            1 => StringPool.GetString2871(),
            2 => StringPool.GetString2872(),
            _ => StringPool.GetString1665()
        };
    }

    private static string FormatTimeSpan(TimeSpan ts)
    {
        // Picks one format for durations of at least an hour and another for shorter ones.
        return ts.TotalHours >= 1
            ? ts.ToString(StringPool.GetString1779())
            : ts.ToString(StringPool.GetString1780());
    }

    /// <summary>
    /// Zero or negative sizes return a fixed text. Otherwise the bytes are divided by 1,000,000.
    /// Results under 1024 use the first unit, and larger ones are divided by 1024 again, so
    /// 2,500,000,000 bytes gives 2500 and then about 2.44.
    /// </summary>
    private static string FormatFileSize(long bytes)
    {
        if (bytes <= 0)
        {
            return StringPool.GetString2873();
        }

        double mb = bytes / 1_000_000.0;
        return mb < 1024
            ? $"{mb.ToString(StringPool.GetString2832())}{StringPool.GetString1865()}"
            : $"{(mb / 1024).ToString(StringPool.GetString1959())}{StringPool.GetString1864()}";
    }

    /// <summary>
    /// Does nothing when disposed or when no item is set. Otherwise it either opens the pending
    /// item or resumes the current media. Session failures are logged and OnMediaEncounteredError
    /// is raised on the calling thread.
    /// </summary>
    public void Play()
    {
        if (_isDisposed || _playbackItem is null)
        {
            return;
        }

        try
        {
            if (_mediaLoadPending)
            {
                // The flag is cleared before the Mrl check. An empty Mrl therefore consumes the
                // pending load, and the next Play call goes straight to _vlcMedia.Play.
                _mediaLoadPending = false;
                string? mrl = _playbackItem.Mrl;
                if (string.IsNullOrEmpty(mrl))
                {
                    LogService.Log(StringPool.GetString2886(), StringPool.GetString2887(), StringPool.GetString2824(), 595);
                    return;
                }

                if (_isMediaLoaded)
                {
                    // Unloads the previous media on the same session before opening. After
                    // RecreateVlcMedia, _isMediaLoaded is already false.
                    _vlcMedia.Unload();
                }

                NtHelper.LogFromPlay(StringPool.GetString2888() + mrl +
                                     StringPool.GetString2889() +
                                     (string.IsNullOrEmpty(_playbackItem.HttpUserAgent) ? StringPool.GetString2890() : _playbackItem.HttpUserAgent) +
                                     StringPool.GetString2891() + (string.IsNullOrEmpty(_playbackItem.HttpHeaders) ? StringPool.GetString1526() : _playbackItem.HttpHeaders.Replace(StringPool.GetString2580(), StringPool.GetString1996())) +
                                     StringPool.GetString2892() + _playbackItem.StartPosition +
                                     StringPool.GetString2893() + _playbackItem.IsFromChangeResolution +
                                     StringPool.GetString2894() + _playbackItem.UseHttpStreamPool +
                                     StringPool.GetString2895() + _playbackItem.ExternalSubtitles.Count);
                _vlcMedia.Open(mrl, _playbackItem.HttpUserAgent, _playbackItem.HttpHeaders, _playbackItem.UseHttpStreamPool);
                _isMediaLoaded = true;
                // External subtitles are added right after opening, while this item is current.
                ApplyExternalSubtitles();

                TimeSpan startPos = _playbackItem.StartPosition;
                // With a positive start position, playback is not started here. resumePlayback
                // seeks on the Entry15 event, and OnStartSeekCompleted starts playback.
                if (startPos > TimeSpan.Zero)
                {
                    _hasPendingStartSeek = true;
                    _expectedStartPosition = startPos;
                    return;
                }
            }

            NtHelper.LogFromPlay(StringPool.GetString2896());
            _vlcMedia.Play();
        }
        catch (PlayerKitException ex)
        {
            LogService.Log(StringPool.GetString2897() +
                ex.Message, StringPool.GetString2887(), StringPool.GetString2824(), 637);
            RaiseEvent(OnMediaEncounteredError);
        }
    }

    public void Pause()
    {
        // Pausing is attempted only in the Playing state. Opening or buffering players ignore the
        // call.
        if (_isDisposed || PlaybackState != MediaPlaybackState.Playing)
        {
            return;
        }

        NtHelper.LogFromPlay(StringPool.GetString2898());
        try
        {
            _vlcMedia.Pause();
        }
        catch (PlayerKitException ex)
        {
            LogService.Log(StringPool.GetString2899() +
                ex.Message, StringPool.GetString2900(), StringPool.GetString2824(), 647);
        }
    }

    public void Stop()
    {
        if (_isDisposed)
        {
            return;
        }

        NtHelper.LogFromPlay(StringPool.GetString2901());
        try
        {
            _vlcMedia.Stop();
        }
        catch (PlayerKitException ex)
        {
            LogService.Log(StringPool.GetString2902() +
                ex.Message, StringPool.GetString1682(), StringPool.GetString2824(), 655);
        }
    }

    public void Close()
    {
        Dispose();
    }

    /// <summary>
    /// Receives native session events, possibly off the UI thread. Counters are written under
    /// _statsSync, and everything that touches observable properties or events goes through
    /// RunOnDispatcher. Categories not listed here are ignored.
    /// </summary>
    private void OnNativeEvent(in ArgumentBlock ev)
    {
        switch (ev.Category)
        {
            case EntryKind.Entry0:
                lock (_statsSync)
                {
                    // _isMediaPlaying is set here and not cleared by any handler in this class.
                    _lastATime = StateName(ev.Value.ObjectRef);
                    if (ev.Value.ObjectRef == ObjectHandle.Playing)
                    {
                        _isMediaPlaying = true;
                    }
                }

                OnNativeStateChanged(ev.Value.ObjectRef);
                break;

            case EntryKind.Entry1:
                // The value is read as seconds.
                OnNativePositionChanged(TimeSpan.FromSeconds(ev.Value.Number));
                break;

            case EntryKind.Entry15:
                // The pending start seek runs before media info is read. UpdateMediaInfo then
                // queues the duration, size and track refresh onto the dispatcher.
                resumePlayback();
                UpdateMediaInfo();
                break;

            case EntryKind.Entry14:
                RunOnDispatcher(() =>
                {
                    // OnMediaEnded is raised before the state changes to None, so its handlers
                    // still see the previous state.
                    RaiseEvent(OnMediaEnded);
                    PlaybackState = MediaPlaybackState.None;
                });
                break;

            case EntryKind.Entry11:
                OnBufferingChanged(ev.Value.FloatX);
                break;

            case EntryKind.Entry2:
                lock (_statsSync)
                {
                    // Five native values are stored together under one lock, so GetStatusReport
                    // never sees a mix of old and new values.
                    _time = ev.Value.Bounds.MinX;
                    _length = ev.Value.Bounds.MinY;
                    _byterate = ev.Value.Bounds.MaxX;
                    _lostRate = ev.Value.Bounds.MaxY;
                    _totalDisplayedFrames = ev.Value.Bounds.Tag;
                }

                break;

            case EntryKind.Entry3:
                lock (_statsSync)
                {
                    _position2 = ev.Value.FloatY;
                }

                break;

            case EntryKind.Entry8:
                lock (_statsSync)
                {
                    // Width, height and depth are reduced to flags by a non-zero test.
                    _lastAState = (int)ev.Value.DescriptorValue.Mode;
                    _hasBufferHealth = ev.Value.DescriptorValue.Width != 0;
                    _hasStalled = ev.Value.DescriptorValue.Height != 0;
                    _hasCorrupted = ev.Value.DescriptorValue.Depth != 0;
                }

                break;

            case EntryKind.Entry12:
                RunOnDispatcher(() =>
                {
                    RaiseEvent(OnMediaVolumeChanged);
                });
                break;

            case EntryKind.Entry13:
                RunOnDispatcher(() =>
                {
                    RaiseEvent(OnMediaMutedChanged);
                });
                break;

            case EntryKind.Entry10:
                RunOnDispatcher(() =>
                {
                    // Seekability only ever moves from false to true here, with one event.
                    // ResetPlaybackState sets it back to false.
                    if (!IsMediaSeekable)
                    {
                        IsMediaSeekable = true;
                        RaiseEvent(OnMediaSeekableChanged);
                    }
                });
                break;

            case EntryKind.Entry17:
                RunOnDispatcher(() =>
                {
                    // As with the end event, the error is raised before the state drops to None.
                    RaiseEvent(OnMediaEncounteredError);
                    PlaybackState = MediaPlaybackState.None;
                });
                break;
        }
    }

    /// <summary>
    /// Maps native states onto MediaPlaybackState. Seeking counts as Buffering, Stopped as Paused,
    /// and Idle, Ended, Error and unknown states as None. The assignment is dispatched, so the
    /// change event fires on the UI thread.
    /// </summary>
    private void OnNativeStateChanged(ObjectHandle state)
    {
        MediaPlaybackState target;
        switch (state)
        {
            case ObjectHandle.Idle:
                target = MediaPlaybackState.None;
                break;
            case ObjectHandle.Opening:
                target = MediaPlaybackState.Opening;
                break;
            case ObjectHandle.Buffering:
                target = MediaPlaybackState.Buffering;
                break;
            case ObjectHandle.Playing:
                target = MediaPlaybackState.Playing;
                break;
            case ObjectHandle.Seeking:
                target = MediaPlaybackState.Buffering;
                break;
            case ObjectHandle.Paused:
                target = MediaPlaybackState.Paused;
                break;
            case ObjectHandle.Stopped:
                target = MediaPlaybackState.Paused;
                break;
            case ObjectHandle.Ended:
                target = MediaPlaybackState.None;
                break;
            case ObjectHandle.Error:
                target = MediaPlaybackState.None;
                break;
            default:
                target = MediaPlaybackState.None;
                break;
        }

        RunOnDispatcher(() => PlaybackState = target);
    }

    private void OnNativePositionChanged(TimeSpan position)
    {
        RunOnDispatcher(() =>
        {
            // The comparison runs on the dispatcher, after any Position setter change, so only
            // real movement raises OnMediaPositionChanged.
            if (position != _position)
            {
                _position = position;
                RaiseEvent(OnMediaPositionChanged);
            }
        });
    }

    /// <summary>
    /// The flag is cleared before the disposed check, so the start seek is attempted at most once
    /// per Play. _position takes the target at once. If the seek throws, playback starts from
    /// wherever the media is.
    /// </summary>
    private void resumePlayback()
    {
        if (!_hasPendingStartSeek)
        {
            return;
        }

        _hasPendingStartSeek = false;
        if (_isDisposed)
        {
            return;
        }

        TimeSpan start = _expectedStartPosition;
        _position = start;
        try
        {
            _vlcMedia.Seek(start.TotalSeconds, OnStartSeekCompleted);
        }
        catch (PlayerKitException ex)
        {
            LogService.Log(StringPool.GetString2903() +
                ex.Message, StringPool.GetString2904(), StringPool.GetString2824(), 813);
            try
            {
                _vlcMedia.Play();
            }
            catch (PlayerKitException ex2)
            {
                LogService.Log(StringPool.GetString2905() +
                    ex2.Message, StringPool.GetString2904(), StringPool.GetString2824(), 815);
            }
        }
    }

    /// <summary>
    /// Duration and resolution are read on the calling thread. They are applied on the dispatcher,
    /// where a zero or negative duration is skipped and the size event fires only on change.
    /// </summary>
    private void UpdateMediaInfo()
    {
        double naturalSeconds = _vlcMedia.GetDurationSeconds();
        (uint Width, uint Height) videoSize = GetVideoResolution();
        uint width = videoSize.Width;
        uint height = videoSize.Height;
        RunOnDispatcher(() =>
        {
            if (!IsMediaSeekable)
            {
                IsMediaSeekable = true;
                RaiseEvent(OnMediaSeekableChanged);
            }

            if (naturalSeconds > 0d)
            {
                NaturalDuration = TimeSpan.FromSeconds(naturalSeconds);
            }

            if (width != VideoSizeWidth || height != VideoSizeHeight)
            {
                VideoSizeWidth = width;
                VideoSizeHeight = height;
                RaiseEvent(OnMediaVideoSizeChanged);
            }

            // Refreshes the item's track lists from the session after the media info is known.
            AttachVlcAudioTracks();
        });
    }

    /// <summary>
    /// The value is treated as a fraction. Started fires when progress is zero, and Ended fires at
    /// 1.0 or more, which then resets progress to zero. Reports of 0.3, 0.7 and 1.0 give one
    /// Started, three progress events and one Ended.
    /// </summary>
    private void OnBufferingChanged(float percent)
    {
        RunOnDispatcher(() =>
        {
            if (MediaBufferingProgress == 0d)
            {
                RaiseEvent(OnMediaBufferingStarted);
            }

            MediaBufferingProgress = percent;
            RaiseEvent(OnMediaBufferingProgressChanged);

            if (MediaBufferingProgress >= 1.0)
            {
                RaiseEvent(OnMediaBufferingEnded);
                MediaBufferingProgress = 0;
            }
        });
    }

    /// <summary>
    /// Prefers the selected video track when it has a positive size, then any track with a positive
    /// size. It returns (0, 0) when none qualifies or the session throws.
    /// </summary>
    private (uint Width, uint Height) GetVideoResolution()
    {
        try
        {
            int selectedId = _vlcMedia.Tracks.GetSelectedVideoTrackId();
            foreach (NativeTrackInfo track in _vlcMedia.Tracks.GetVideoTracks())
            {
                if (track.GetId() == selectedId && track.GetWidth() > 0 && track.GetHeight() > 0)
                {
                    return ((uint)track.GetWidth(), (uint)track.GetHeight());
                }
            }

            foreach (NativeTrackInfo track in _vlcMedia.Tracks.GetVideoTracks())
            {
                if (track.GetWidth() > 0 && track.GetHeight() > 0)
                {
                    return ((uint)track.GetWidth(), (uint)track.GetHeight());
                }
            }
        }
        catch (PlayerKitException)
        {
        }

        return (0, 0);
    }

    /// <summary>
    /// Subscribes to both track lists of the item. DetachAudioTracks removes the same pair, and the
    /// CurPlaybackItem setter calls it before every swap.
    /// </summary>
    private void AttachAudioTracks(PlaybackItem? item)
    {
        if (item is null)
            return;

        item.AudioTracks.SelectedIndexChanged += OnAudioTrackSelectionChanged;
        item.SubtitleTracks.SelectedIndexChanged += OnSubtitleTrackSelectionChanged;
    }

    private void DetachAudioTracks(PlaybackItem? item)
    {
        if (item is null)
            return;

        item.AudioTracks.SelectedIndexChanged -= OnAudioTrackSelectionChanged;
        item.SubtitleTracks.SelectedIndexChanged -= OnSubtitleTrackSelectionChanged;
    }

    private void OnAudioTrackSelectionChanged(ISingleSelectMediaTrackList _, object __)
    {
        if (_isDisposed || _playbackItem is null)
            return;

        // A null selection sends nothing to the session.
        MediaAudioTrack? track = _playbackItem.AudioTracks.SelectedTrack;
        if (track is null)
            return;

        try
        {
            _vlcMedia.Tracks.SelectAudioTrack(track.AudioTrackId);
        }
        catch (PlayerKitException ex)
        {
            Evtavo.Services.LogService.Log(StringPool.GetString2906() +
                ex.Message, StringPool.GetString2907(), StringPool.GetString2824(), 916);
        }
    }

    private void OnSubtitleTrackSelectionChanged(ISingleSelectMediaTrackList _, object __)
    {
        if (_isDisposed || _playbackItem is null)
            return;

        int selectedIndex = _playbackItem.SubtitleTracks.SelectedIndex;
        try
        {
            // Passes -1 when no subtitle index is selected or the selected track is null.
            // Otherwise the track's VlcSpu value is passed.
            _vlcMedia.Tracks.SelectSubtitleTrack(selectedIndex >= 0
                ? (_playbackItem.SubtitleTracks.SelectedTrack?.VlcSpu ?? -1)
                : -1);
        }
        catch (PlayerKitException ex)
        {
            LogService.Log(StringPool.GetString2908() +
                ex.Message, StringPool.GetString2909(), StringPool.GetString2824(), 930);
        }
    }

    private void ApplyExternalSubtitles()
    {
        if (_playbackItem is null)
            return;

        foreach (var ext in _playbackItem.ExternalSubtitles)
        {
            // A local path is used in preference to the URL, and entries with neither are skipped.
            // One failing subtitle is logged and does not stop the rest.
            string path = !string.IsNullOrEmpty(ext.LocalPath) ? ext.LocalPath : ext.Url;
            if (string.IsNullOrEmpty(path))
                continue;

            try
            {
                _vlcMedia.Tracks.AddSubtitle(path, ext.Select);
            }
            catch (PlayerKitException ex)
            {
                LogService.Log(StringPool.GetString2910() +
                    ex.Message, StringPool.GetString2911(), StringPool.GetString2824(), 944);
            }
        }
    }

    private void AttachVlcAudioTracks()
    {
        if (_playbackItem is null)
            return;

        try
        {
            // Pushes the session's current audio and subtitle lists and selections into the item's
            // track lists.
            _playbackItem.AudioTracks.ApplyTrackUpdate(_vlcMedia.Tracks.GetAudioTracks(), _vlcMedia.Tracks.GetSelectedAudioTrackId());
            _playbackItem.SubtitleTracks.ReplaceTracks(_vlcMedia.Tracks.GetSubtitleTracks(), _vlcMedia.Tracks.GetSelectedSubtitleTrackId());
        }
        catch (PlayerKitException ex)
        {
            LogService.Log(StringPool.GetString2912() + ex.Message, StringPool.GetString2913(), StringPool.GetString2824(), 961);
        }
    }

    /// <summary>
    /// Writes backing fields directly so that no change events fire. It also drops any start seek
    /// that has not run yet.
    /// </summary>
    private void ResetPlaybackState()
    {
        _position = TimeSpan.Zero;
        _naturalDuration = TimeSpan.Zero;
        MediaBufferingProgress = 0;
        IsMediaSeekable = false;
        VideoSizeWidth = 0;
        VideoSizeHeight = 0;
        _hasPendingStartSeek = false;
    }

    private void RunOnDispatcher(Action action)
    {
        // Runs inline when there is no dispatcher or when already on its thread. Otherwise the
        // action is queued, and the result of TryEnqueue is not checked.
        if (_dispatcher is not null && !_dispatcher.HasThreadAccess)
        {
            _dispatcher.TryEnqueue(() => action());
            return;
        }

        action();
    }

    private void RaiseEvent(Windows.Foundation.TypedEventHandler<IMediaPlayer, EventArgs>? handler)
    {
        handler?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Idempotent. The flag is set first so that callbacks and property accessors see the player as
    /// disposed. Item handlers and the native event handler are removed before the session is
    /// disposed, and the device is disposed last.
    /// </summary>
    public void Dispose()
    {
        if (_isDisposed)
        {
            return;
        }

        _isDisposed = true;
        DetachAudioTracks(_playbackItem);
        _vlcMedia.RemoveEventHandler(new InputEventHandler(OnNativeEvent));
        _vlcMedia.Dispose();
        _d3d11Device?.Dispose();
    }

    /// <summary>
    /// Called by the session when the start seek finishes. Playback is started whatever the success
    /// argument is, unless the player is already disposed.
    /// </summary>
    private void OnStartSeekCompleted(bool success)
    {
        if (_isDisposed)
        {
            return;
        }

        try
        {
            _vlcMedia.Play();
        }
        catch (PlayerKitException ex)
        {
            LogService.Log(StringPool.GetString2914() +
                ex.Message, StringPool.GetString2904(), StringPool.GetString2824(), 807);
        }
    }
}
