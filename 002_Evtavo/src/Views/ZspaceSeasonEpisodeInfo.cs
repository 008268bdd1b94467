/*
 * Holds one episode entry for a data-bound season list. The image, name, playback progress,
 * selection and tile size notify the view, while file info, indexes, ids and duration are stored
 * without notifying. Setting the tile width also derives the tile height and sets it, which raises
 * its own notification.
 */
using System.ComponentModel;
using Evtavo.Helpers;
using Microsoft.UI.Xaml.Media.Imaging;

namespace Evtavo.Views;

public class ZspaceSeasonEpisodeInfo : INotifyPropertyChanged
{
    private BitmapImage _episodeImageSource;
    private string _name;
    private string _playerTitle;
    private string _playbackProgressText;
    private int _playbackProgressBar;
    private NtHelperRecord.Base_File_Info _base_File_Info;
    private int _seasonIndex;
    private int _episodeIndex;
    private int _episodeStartIndex;
    private string _mediaId;
    private string _id;
    private uint _TotalDuration;
    private bool _isSelectedItemValue;
    private double _seasonEpisodeGridWidthValue;
    private double _seasonEpisodeGridHeightValue;
    public event PropertyChangedEventHandler? PropertyChanged;
    public BitmapImage EpisodeImageSource
    {
        get => _episodeImageSource;
        set
        {
            if (_episodeImageSource != value)
            {
                _episodeImageSource = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(EpisodeImageSource)));
            }
        }
    }
    /// <summary>
    /// RawName shares _name with Name but skips the change check and the event, so it updates the
    /// text without refreshing the view.
    /// </summary>
    public string RawName
    {
        get => _name;
        set => _name = value;
    }
    public string Name
    {
        get => _name;
        set
        {
            if (_name != value)
            {
                _name = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Name)));
            }
        }
    }
    /// <summary>
    /// PlayerTitle and the members below it, through TotalDuration, store values without raising
    /// PropertyChanged.
    /// </summary>
    public string PlayerTitle
    {
        get => _playerTitle;
        set => _playerTitle = value;
    }

    public string PlaybackProgressText
    {
        get => _playbackProgressText;
        set
        {
            if (_playbackProgressText != value)
            {
                _playbackProgressText = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(PlaybackProgressText)));
            }
        }
    }

    /// <summary>
    /// Stores any int with no range check, and raises an event only on an actual change.
    /// </summary>
    public int PlaybackProgressBar
    {
        get => _playbackProgressBar;
        set
        {
            if (_playbackProgressBar != value)
            {
                _playbackProgressBar = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(PlaybackProgressBar)));
            }
        }
    }

    public NtHelperRecord.Base_File_Info Base_File_Info
    {
        get => _base_File_Info;
        set => _base_File_Info = value;
    }
    public int seasonIndex
    {
        get => _seasonIndex;
        set => _seasonIndex = value;
    }
    public int episodeIndex
    {
        get => _episodeIndex;
        set => _episodeIndex = value;
    }
    
    public int episodeStartIndex
    {
        get => _episodeStartIndex;
        set => _episodeStartIndex = value;
    }
    public string mediaId
    {
        get => _mediaId;
        set => _mediaId = value;
    }
    public string id
    {
        get => _id;
        set => _id = value;
    }
    public uint TotalDuration
    {
        get => _TotalDuration;
        set => _TotalDuration = value;
    }

    /// <summary>
    /// Public wrapper over the selection field; writing it bypasses the event that IsSelectedItem
    /// raises.
    /// </summary>
    public bool _isSelectedItem
    {
        get => _isSelectedItemValue;
        set => _isSelectedItemValue = value;
    }
    public bool IsSelectedItem
    {
        get => _isSelectedItem;
        set
        {
            if (_isSelectedItem != value)
            {
                _isSelectedItem = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelectedItem)));
            }
        }
    }
    /// <summary>
    /// The width and height wrappers store values directly; only the SeasonEpisodeGridWidth and
    /// SeasonEpisodeGridHeight setters notify.
    /// </summary>
    public double _seasonEpisodeGridWidth
    {
        get => _seasonEpisodeGridWidthValue;
        set => _seasonEpisodeGridWidthValue = value;
    }
    public double _seasonEpisodeGridHeight
    {
        get => _seasonEpisodeGridHeightValue;
        set => _seasonEpisodeGridHeightValue = value;
    }
    /// <summary>
    /// Raises the width notification first, then sets the height through its setter, so a second
    /// event follows when the height changes.
    /// </summary>
    public double SeasonEpisodeGridWidth
    {
        get => _seasonEpisodeGridWidth;
        set
        {

            if (_seasonEpisodeGridWidth != value)
            {
                _seasonEpisodeGridWidth = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SeasonEpisodeGridWidth)));

                // Height keeps a 168:94 image ratio plus 28 extra: width 168 gives 94 + 28 = 122,
                // and width 336 gives 188 + 28 = 216. The height is not recomputed unless the
                // width changes.
                SeasonEpisodeGridHeight = _seasonEpisodeGridWidth * 94 / 168 + 28;
            }
        }
    }
    /// <summary>
    /// Can also be set directly; a later width change overwrites it with the derived value.
    /// </summary>
    public double SeasonEpisodeGridHeight
    {
        get => _seasonEpisodeGridHeight;
        set
        {
            if (_seasonEpisodeGridHeight != value)
            {
                _seasonEpisodeGridHeight = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SeasonEpisodeGridHeight)));
            }
        }
    }
}
