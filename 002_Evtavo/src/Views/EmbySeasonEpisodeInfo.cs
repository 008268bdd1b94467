/*
 * Holds one episode entry's image, title, playback progress, selection state and grid size for a
 * bound list, along with identifiers and indices that this class only stores. The image, Name,
 * progress text, progress bar, selection and both grid sizes raise PropertyChanged only when the
 * new value differs, while the other setters store silently. Setting SeasonEpisodeGridWidth also
 * derives and sets SeasonEpisodeGridHeight, so an item can be sized by width alone.
 */
using Evtavo.Helpers;
using Microsoft.UI.Xaml.Media.Imaging;
using System;
using System.Collections.Generic;

namespace Evtavo.Views
{
    public class EmbySeasonEpisodeInfo : global::System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Null while nothing subscribes. Add and remove rebuild it with Delegate.Combine and
        /// Delegate.Remove, which is why every raise uses ?.Invoke.
        /// </summary>
        private global::System.ComponentModel.PropertyChangedEventHandler _propertyChangedEventHandler;
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                _propertyChangedEventHandler =
                    (global::System.ComponentModel.PropertyChangedEventHandler)global::System.Delegate.Combine(_propertyChangedEventHandler, value);

            }
            remove
            {
                _propertyChangedEventHandler = (global::System.ComponentModel.PropertyChangedEventHandler)global::System.Delegate.Remove(_propertyChangedEventHandler, value);

            }
        }
        private global::Microsoft.UI.Xaml.Media.Imaging.BitmapImage _EpisodeImageSource;
        public global::Microsoft.UI.Xaml.Media.Imaging.BitmapImage EpisodeImageSource
        {
            get
            {
                return _EpisodeImageSource;
            }
            set
            {

                // BitmapImage compares by reference, so reassigning the same instance raises
                // nothing.
                if (_EpisodeImageSource != value)
                {
                    _EpisodeImageSource = value;

                    _propertyChangedEventHandler?.Invoke(this, new global::System.ComponentModel.PropertyChangedEventArgs(global::Resources.StringPool.mw()));

                }
            }
        }
        private string name;
        /// <summary>
        /// RawName is the silent store behind Name. Writing RawName changes the text without
        /// notifying, while writing Name notifies when the text differs.
        /// </summary>
        public string RawName
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }
        public string Name
        {
            get { return RawName; }
            set
            {
                // String != compares contents, so assigning an equal string raises nothing.
                // Changing from null to text, or from text back to null, does raise.
                if (RawName != value)
                {
                    RawName = value;

                    _propertyChangedEventHandler?.Invoke(this, new global::System.ComponentModel.PropertyChangedEventArgs(global::Resources.StringPool.GetString64()));

                }
            }
        }

        private string _PlayerTitle;
        public string PlayerTitle
        {
            get
            {
                return _PlayerTitle;
            }
            set
            {
                _PlayerTitle = value;
            }
        }

        private string _PlaybackProgressText;
        public string PlaybackProgressText
        {
            get
            {
                return _PlaybackProgressText;
            }
            set
            {
                if (_PlaybackProgressText != value)
                {
                    _PlaybackProgressText = value;

                    _propertyChangedEventHandler?.Invoke(this, new global::System.ComponentModel.PropertyChangedEventArgs(global::Resources.StringPool.mX()));
                }
            }
        }

        private int _PlaybackProgressBar;
        public int PlaybackProgressBar
        {
            get
            {
                return _PlaybackProgressBar;
            }
            set
            {

                // The bar value is a whole number, and the setter raises only when that whole
                // number changes.
                if (_PlaybackProgressBar != value)
                {
                    _PlaybackProgressBar = value;

                    _propertyChangedEventHandler?.Invoke(this, new global::System.ComponentModel.PropertyChangedEventArgs(global::Resources.StringPool.mx()));
                }
            }
        }

        private NtHelperRecord.Base_File_Info _Base_File_Info;
        public NtHelperRecord.Base_File_Info Base_File_Info
        {
            get
            {
                return _Base_File_Info;
            }
            set
            {
                _Base_File_Info = value;
            }
        }

        /// <summary>
        /// The indices, identifiers, file info and TotalDuration are plain storage with no
        /// notification. Nothing in this class reads them, so their meaning and units come from the
        /// code that fills them.
        /// </summary>
        private int _seasonIndex;
        public int seasonIndex
        {
            get
            {
                return _seasonIndex;
            }
            set
            {
                _seasonIndex = value;
            }
        }
        private int _episodeIndex;
        public int episodeIndex
        {
            get
            {
                return _episodeIndex;
            }
            set
            {
                _episodeIndex = value;
            }
        }
        private int _episodeStartIndex;
        public int episodeStartIndex
        {
            get
            {
                return _episodeStartIndex;
            }
            set
            {
                _episodeStartIndex = value;
            }
        }

        private string _mediaId;
        public string mediaId
        {
            get
            {
                return _mediaId;
            }
            set
            {
                _mediaId = value;
            }
        }
        private string _id;
        public string id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        private uint _TotalDuration;
        public uint TotalDuration
        {
            get
            {
                return _TotalDuration;
            }
            set
            {
                _TotalDuration = value;
            }
        }

        private bool _isSelectedItemValue;
        /// <summary>
        /// Public wrapper over the selection field that bypasses notification. IsSelectedItem goes
        /// through it, so writing this property directly changes selection without telling the
        /// view.
        /// </summary>
        public bool _isSelectedItem
        {
            get
            {
                return _isSelectedItemValue;
            }
            set
            {
                _isSelectedItemValue = value;
            }
        }
        public bool IsSelectedItem
        {
            get { return _isSelectedItem; }
            set
            {
                if (_isSelectedItem != value)
                {
                    _isSelectedItem = value;
                    _propertyChangedEventHandler?.Invoke(this, new global::System.ComponentModel.PropertyChangedEventArgs(global::Resources.StringPool.mY()));
                   
                }
            }
        }



        private double _seasonEpisodeGridWidthValue;
        /// <summary>
        /// The underscore-named width and height properties are the silent stores behind
        /// SeasonEpisodeGridWidth and SeasonEpisodeGridHeight. Writing them skips both the
        /// notification and the height derivation.
        /// </summary>
        public double _seasonEpisodeGridWidth
        {
            get { return _seasonEpisodeGridWidthValue; }
            set { _seasonEpisodeGridWidthValue = value; }
        }

        private double _seasonEpisodeGridHeightValue;
        public double _seasonEpisodeGridHeight
        {
            get { return _seasonEpisodeGridHeightValue; }
            set { _seasonEpisodeGridHeightValue = value; }
        }

        public double SeasonEpisodeGridWidth
        {
            get { return _seasonEpisodeGridWidth; }
            set
            {
                if (_seasonEpisodeGridWidth != value)
                {
                    _seasonEpisodeGridWidth = value;
                    _propertyChangedEventHandler?.Invoke(this, new global::System.ComponentModel.PropertyChangedEventArgs(global::Resources.StringPool.my()));
                    // Height is the width scaled by 94/168 plus a fixed 28: a width of 168 gives
                    // 94 + 28 = 122, and a width of 336 gives 188 + 28 = 216. The width
                    // notification is raised before this line runs, so a handler of that event
                    // still reads the old height.
                    SeasonEpisodeGridHeight = (_seasonEpisodeGridWidth * 94 / 168) + 28;
                }
            }
        }

        public double SeasonEpisodeGridHeight
        {
            get { return _seasonEpisodeGridHeight; }
            set
            {
                // A height set directly lasts only until the width next changes, when the
                // derivation overwrites it. When the derived height equals the stored one, no
                // height notification is raised.
                if (_seasonEpisodeGridHeight != value)
                {
                    _seasonEpisodeGridHeight = value;
                    _propertyChangedEventHandler?.Invoke(this, new global::System.ComponentModel.PropertyChangedEventArgs(global::Resources.StringPool.mZ()));
                }
            }
        }

    }
}
