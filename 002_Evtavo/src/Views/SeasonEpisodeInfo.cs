/*
 * Holds one episode entry for data binding, carrying its image, name, titles, playback progress,
 * file record, indexes, ids, selection state and grid size. The image, name, progress text and
 * bar, selection, and grid width and height raise PropertyChanged only when a new value differs
 * from the stored one. Setting the grid width also recomputes the grid height, so callers set only
 * the width and the height follows with its own notification.
 */
using System.ComponentModel;
using Microsoft.UI.Xaml.Media.Imaging;

namespace Evtavo.Views
{
    public class SeasonEpisodeInfo : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;
        private BitmapImage _episodeImageSource;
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
        /// Backing store for Name; assigning RawName directly bypasses the change notification that
        /// Name raises.
        /// </summary>
        public string RawName { get; set; }
        public string Name
        {
            get => RawName;
            set
            {
                if (RawName != value)
                {
                    RawName = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Name)));
                }
            }
        }
        public string PlayerTitle { get; set; }
        public string SessionTitle { get; set; }
        public string SessionSubtitle { get; set; }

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
        private string _playbackProgressText;
        /// <summary>
        /// Exposes the int kept in _playbackProgressPercentValue under the name
        /// PlaybackProgressBar, so bindings must use that name.
        /// </summary>
        public int PlaybackProgressBar
        {
            get => _playbackProgressPercentValue;
            set
            {
                if (_playbackProgressPercentValue != value)
                {
                    _playbackProgressPercentValue = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(PlaybackProgressBar)));
                }
            }
        }
        private int _playbackProgressPercentValue;
        public Evtavo.Helpers.NtHelperRecord.Base_File_Info Base_File_Info { get; set; }
        public int seasonIndex { get; set; } = 0;
        public int episodeIndex { get; set; } = 0;
        public int episodeStartIndex { get; set; } = 0;
        public string mediaId { get; set; }
        public string id { get; set; }

        /// <summary>
        /// Public backing property for IsSelectedItem; direct writes skip PropertyChanged.
        /// </summary>
        public bool _isSelectedItem { get; set; } = false;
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
        /// Public backing properties for the grid size; writing them directly skips notifications
        /// and, for the width, skips the height recomputation.
        /// </summary>
        public double _seasonEpisodeGridWidth { get; set; }
        public double _seasonEpisodeGridHeight { get; set; }
        public double SeasonEpisodeGridWidth
        {
            get => _seasonEpisodeGridWidth;
            set
            {
                if (_seasonEpisodeGridWidth != value)
                {
                    _seasonEpisodeGridWidth = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SeasonEpisodeGridWidth)));
                    // Height keeps a 168:94 width-to-height ratio plus 28 extra units; for
                    // example, width 168 gives 168 * 94 / 168 + 28 = 122. It runs after the width
                    // notification and goes through the height setter, so it notifies only if the
                    // height actually changes.
                    SeasonEpisodeGridHeight = _seasonEpisodeGridWidth * 94.0 / 168.0 + 28;
                }
            }
        }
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
}
