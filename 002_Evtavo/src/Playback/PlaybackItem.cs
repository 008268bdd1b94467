/*
 * Describes one item for the player: its MRL, HTTP and SMB connection settings, an optional URL
 * refresh callback, a start position, and audio and subtitle track lists created in the
 * constructor. External subtitles are recorded both in a local list and in the subtitle track
 * list. Dispose runs Uninit on both track lists once; a second Dispose does nothing, though the
 * public Uninit can still be called directly.
 */
using Windows.Media.Core;

namespace Evtavo.Playback;

/// <summary>
/// Media Item. Exposes audio and subtitle tracks.
/// </summary>
public class PlaybackItem : IDisposable
{
    private readonly MediaAudioTrackList _audioTracks;
    private readonly MediaSubtitleTrackList _subtitleTracks;
    private readonly List<ExternalSubtitleDescriptor> _externalSubtitles = new();
    private bool _disposed;
    private TimeSpan _startPosition = TimeSpan.Zero;

    public MediaAudioTrackList AudioTracks => _audioTracks;

    public MediaSubtitleTrackList SubtitleTracks => _subtitleTracks;

    private readonly string _mrl;
    /// <summary>
    /// Media Resource Locator (MRL) of the media to be played.
    /// </summary>
    public string Mrl => _mrl;

    /// <summary>
    /// The HTTP and SMB values and the refresher start unset and are returned exactly as assigned;
    /// the constructor never fills them.
    /// </summary>
    public string HttpUserAgent
    {
        get => _httpUserAgent;
        set => _httpUserAgent = value;
    }

    public string HttpHeaders
    {
        get => _httpHeaders;
        set => _httpHeaders = value;
    }

    public string SmbUser
    {
        get => _smbUser;
        set => _smbUser = value;
    }

    public string SmbPassword
    {
        get => _smbPassword;
        set => _smbPassword = value;
    }

    public string SmbDomain
    {
        get => _smbDomain;
        set => _smbDomain = value;
    }

    public Func<string>? UrlRefresher
    {
        get => _urlRefresher;
        set => _urlRefresher = value;
    }

    public bool UseHttpStreamPool
    {
        get => _useHttpStreamPool;
        set => _useHttpStreamPool = value;
    }

    public IReadOnlyList<ExternalSubtitleDescriptor> ExternalSubtitles => _externalSubtitles;

    public bool IsFromChangeResolution
    {
        get => _isFromChangeResolution;
        set => _isFromChangeResolution = value;
    }

    public PlaybackItem(string mrl)
    {
        // A null MRL is stored as an empty string, so Mrl never returns null.
        _mrl = mrl ?? string.Empty;
        _audioTracks = new MediaAudioTrackList();
        _subtitleTracks = new MediaSubtitleTrackList();
    }

    public void AddExternalSubtitle(string url, string displayName, bool select, string? localPath = null)
    {
        var descriptor = new ExternalSubtitleDescriptor
        {
            Url = url,
            DisplayName = displayName,
            Select = select,
            LocalPath = localPath
        };
        _externalSubtitles.Add(descriptor);
        // Adding to both keeps ExternalSubtitles and SubtitleTracks in step; nothing in this class
        // removes from either.
        SubtitleTracks.AddExternalSubtitle(descriptor);
    }

    /// <summary>
    /// Uninitializes the playback item and frees resources.
    /// </summary>
    public void Uninit()
    {
        // Uninitialize track lists
        AudioTracks.Uninit();
        SubtitleTracks.Uninit();
    }

    public void Dispose()
    {
        if (!_disposed)
        {
            Uninit();
            // Set after Uninit so repeated Dispose calls skip the track lists.
            _disposed = true;
        }
    }

    /// <summary>
    /// Backing fields for the connection properties; they stay null or false until assigned.
    /// </summary>
    private string? _httpUserAgent;
    private string? _httpHeaders;
    private string? _smbUser;
    private string? _smbPassword;
    private string? _smbDomain;
    private Func<string>? _urlRefresher;
    private bool _useHttpStreamPool;
    private bool _isFromChangeResolution;

    /// <summary>
    /// Start position in the media.
    /// </summary>
    public TimeSpan StartPosition
    {
        get => _startPosition;
        set => _startPosition = value;
    }
}
