/*
 * Models one season episode as a bindable item for episode tiles and the player window. It holds
 * the image, name, playback progress text and bar value, selection state and tile size, plus plain
 * data: the media file record, season and episode indexes, ids and total duration. The notifying
 * setters compare first and raise PropertyChanged only on a real change. Setting
 * SeasonEpisodeGridWidth also recomputes SeasonEpisodeGridHeight, so callers set the width and the
 * height follows.
 */
using Microsoft.UI.Dispatching;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using System.ComponentModel;
using Microsoft.UI.Xaml.Media.Imaging;
using Evtavo.Helpers;

namespace Evtavo.Views
{
    public class JellyfinSeasonEpisodeInfo : INotifyPropertyChanged
    {
        // 显式声明 PropertyChanged 事件
        private PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// Subscribers are kept in _propertyChanged, and every notifying setter below invokes it
        /// with ?., so raising with no listeners is harmless.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        // 季集图片源
        private BitmapImage episodeImageSource;
        public BitmapImage EpisodeImageSource
        {
            get { return episodeImageSource; }
            set
            {
                // Reference comparison: reassigning the same BitmapImage instance raises no event.
                if (episodeImageSource != value)
                {
                    episodeImageSource = value;
                    _propertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(EpisodeImageSource)));
                }
            }
        }

        // 季集名称
        public string NameValue { get; set; }

        /// <summary>
        /// Name stores its value in the public NameValue auto-property. Writing NameValue directly
        /// changes the value without notifying the view.
        /// </summary>
        public string Name
        {
            get { return NameValue; }
            set
            {
                if (NameValue != value)
                {
                    NameValue = value;
                    _propertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Name)));
                }
            }
        }


        /// <summary>
        /// PlayerTitle, Base_File_Info, the index and id properties and TotalDuration raise no
        /// PropertyChanged, so changes made to them after binding are not reflected in the view.
        /// </summary>
        public string PlayerTitle { get; set; }

        // 播放窗 播放进度文本
        private string playbackProgressText;
        public string PlaybackProgressText
        {
            get { return playbackProgressText; }
            set
            {
                if (playbackProgressText != value)
                {
                    playbackProgressText = value;
                    _propertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(PlaybackProgressText)));
                }
            }
        }

        // 播放窗 播放进度条数值
        private int playbackProgressBar;
        /// <summary>
        /// Any int is accepted here; no clamping to a progress range happens in this setter.
        /// </summary>
        public int PlaybackProgressBar
        {
            get { return playbackProgressBar; }
            set
            {
                if (playbackProgressBar != value)
                {
                    playbackProgressBar = value;
                    _propertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(PlaybackProgressBar)));
                }
            }
        }

        // 媒体设置
        private NtHelperRecord.Base_File_Info _base_File_Info;

        public NtHelperRecord.Base_File_Info Base_File_Info
        {
            get { return _base_File_Info; }
            set { _base_File_Info = value; }
        }

        public int seasonIndex { get; set; }
        public int episodeIndex { get; set; }

        public int episodeStartIndex { get; set; }
        public string mediaId { get; set; }
        public string id { get; set; }

        private uint totalDuration;
        public uint TotalDuration
        {
            get { return totalDuration; }
            set
            {
                totalDuration = value;
            }
        }

        // 用于判断项目是否为当前正在播放的项目
        public bool _isSelectedItem { get; set; }
        /// <summary>
        /// Raises PropertyChanged only when the flag flips, so re-marking the already playing item
        /// does not refresh its tile.
        /// </summary>
        public bool IsSelectedItem
        {
            get { return _isSelectedItem; }
            set
            {
                if (_isSelectedItem != value)
                {
                    _isSelectedItem = value;
                    _propertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelectedItem)));
                }
            }
        }

        // 季集grid宽度
        public double _seasonEpisodeGridWidth { get; set; }

        /// <summary>
        /// Both underscore auto-properties are public backing stores; assigning them bypasses the
        /// notifications and the height recomputation.
        /// </summary>
        public double _seasonEpisodeGridHeight { get; set; }

        public double SeasonEpisodeGridWidth
        {
            get { return _seasonEpisodeGridWidth; }
            set
            {
                if (_seasonEpisodeGridWidth != value)
                {
                    _seasonEpisodeGridWidth = value;
                    _propertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SeasonEpisodeGridWidth)));
                    // Height keeps the 168:94 ratio of the width and adds a fixed 28. For example,
                    // width 168 gives 94 + 28 = 122, and width 336 gives 188 + 28 = 216. The width
                    // notification fires before this line runs, so a handler reacting to the width
                    // still sees the old height.
                    SeasonEpisodeGridHeight = ((_seasonEpisodeGridWidth * 94.0 / 168.0) + 28);

                }
            }
        }

        public double SeasonEpisodeGridHeight
        {
            get { return _seasonEpisodeGridHeight; }
            set
            {
                // Because of this comparison, a recomputed height equal to the current one raises
                // nothing. A height set directly is overwritten on the next width change.
                if (_seasonEpisodeGridHeight != value)
                {
                    _seasonEpisodeGridHeight = value;
                    _propertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SeasonEpisodeGridHeight)));
                }
            }
        }


        public JellyfinSeasonEpisodeInfo()
        {
        }
    }
}
