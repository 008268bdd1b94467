/*
 * Carries one episode's display and playback data for a bound list item. Setters for the image,
 * name, progress text, progress bar, selection flag and grid size raise PropertyChanged only when
 * the value changes. The file info, indices, ids and duration are plain fields that notify nobody.
 * Setting the grid width also derives and sets the grid height, so a view only needs to drive the
 * width.
 */
using System.ComponentModel;
using Evtavo.Helpers;
using Microsoft.UI.Xaml.Media.Imaging;

namespace Evtavo.Views
{
    public class FnosSeasonEpisodeInfo : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;

        private BitmapImage? _episodeImageSource;
        public BitmapImage? EpisodeImageSource
        {
            get { return _episodeImageSource; }
            set
            {
                if (_episodeImageSource != value)
                {
                    _episodeImageSource = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(EpisodeImageSource)));
                }
            }
        }

        public string? EpisodeNameValue { get; set; }
        /// <summary>
        /// Name is a notifying view of EpisodeNameValue; assigning EpisodeNameValue directly
        /// changes Name without raising its event.
        /// </summary>
        public string? Name
        {
            get { return EpisodeNameValue; }
            set
            {
                if (EpisodeNameValue != value)
                {
                    EpisodeNameValue = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Name)));
                }
            }
        }
        public string? PlayerTitle { get; set; }
        private string? _PlaybackProgressText;
        public string? PlaybackProgressText
        {
            get { return _PlaybackProgressText; }
            set
            {
                if (_PlaybackProgressText != value)
                {
                    _PlaybackProgressText = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(PlaybackProgressText)));
                }
            }
        }
        private int _PlaybackProgressBar;
        public int PlaybackProgressBar
        {
            get { return _PlaybackProgressBar; }
            set
            {
                if (_PlaybackProgressBar != value)
                {
                    _PlaybackProgressBar = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(PlaybackProgressBar)));
                }
            }
        }
        public NtHelperRecord.Base_File_Info? Base_File_Info { get; set; }
        public int seasonIndex { get; set; }
        public int episodeIndex { get; set; }
        public int episodeStartIndex { get; set; } = 0;
        public string? mediaId { get; set; }
        public string? id { get; set; }
        /// <summary>
        /// Unsigned, so it cannot hold a negative duration; it stays 0 until assigned.
        /// </summary>
        public uint TotalDuration { get; set; } = 0;

        /// <summary>
        /// Public backing value; writing it directly updates IsSelectedItem without notifying a
        /// bound view.
        /// </summary>
        public bool _isSelectedItem { get; set; }
        public bool IsSelectedItem
        {
            get { return _isSelectedItem; }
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
        /// Backing values for the grid size; both are public, so direct writes bypass the events
        /// raised by the setters below.
        /// </summary>
        public double _seasonEpisodeGridWidth { get; set; }
        public double _seasonEpisodeGridHeight { get; set; }
        public double SeasonEpisodeGridWidth
        {
            get { return _seasonEpisodeGridWidth; }
            set
            {
                if (_seasonEpisodeGridWidth != value)
                {
                    _seasonEpisodeGridWidth = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SeasonEpisodeGridWidth)));
                    // Height keeps a 168:94 ratio to the width and adds a fixed 28: width 168
                    // gives 168*94/168+28 = 122, and width 336 gives 216. The width event fires
                    // first, then the height setter raises its own event only if the result
                    // differs.
                    SeasonEpisodeGridHeight = _seasonEpisodeGridWidth * 94 / 168 + 28;
                }
            }
        }
        public double SeasonEpisodeGridHeight
        {
            get { return _seasonEpisodeGridHeight; }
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
