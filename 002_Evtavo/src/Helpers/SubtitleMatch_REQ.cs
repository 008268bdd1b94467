/*
 * Describes a subtitle-matching request. SubtitleMatch_REQ names one video and holds a list of
 * SubtitleMatchFileItem entries, each giving a file's path, download URL, names and a hash string.
 * All members just store and return values; nothing here builds the list, reads files or computes
 * file_hash_base64. Optional numbers are int?, so an unset value stays null instead of becoming 0.
 */
using System.Collections.Generic;

namespace Evtavo.Helpers
{
    /// <summary>
    /// Mixes two styles: file_path and download_url use explicit private fields, while the last
    /// three are auto-properties. Both kinds behave the same, storing and returning the assigned
    /// value.
    /// </summary>
    public class SubtitleMatchFileItem
    {
        private string _filePath;
        private string _downloadUrl;

        public string file_path
        {
            get
            {
                return this._filePath;
            }
            set
            {
                this._filePath = value;
            }
        }

        public string download_url
        {
            get
            {
                return this._downloadUrl;
            }
            set
            {
                this._downloadUrl = value;
            }
        }

        public string original_file_name { get; set; }

        public string file_name { get; set; }

        /// <summary>
        /// Only stored as a string; nothing here checks that it is valid Base64 or that it matches
        /// the file.
        /// </summary>
        public string file_hash_base64 { get; set; }
    }

    public class SubtitleMatch_REQ
    {
        private string _videoPath;
        /// <summary>
        /// Nullable, so null means "not given" and stays distinct from a real 0; the same holds for
        /// season_index and episode_index.
        /// </summary>
        private int? _mediaType;
        private string _tmdbId;
        private int? _seasonIndex;
        private int? _episodeIndex;
        /// <summary>
        /// Starts null rather than empty, so a caller that adds items must first assign a List.
        /// </summary>
        private List<SubtitleMatchFileItem> _subtitlePathList;

        public string video_path
        {
            get
            {
                return this._videoPath;
            }
            set
            {
                this._videoPath = value;
            }
        }

        public int? media_type
        {
            get
            {
                return this._mediaType;
            }
            set
            {
                this._mediaType = value;
            }
        }

        public string tmdb_id
        {
            get
            {
                return this._tmdbId;
            }
            set
            {
                this._tmdbId = value;
            }
        }

        public int? season_index
        {
            get
            {
                return this._seasonIndex;
            }
            set
            {
                this._seasonIndex = value;
            }
        }

        public int? episode_index
        {
            get
            {
                return this._episodeIndex;
            }
            set
            {
                this._episodeIndex = value;
            }
        }

        public List<SubtitleMatchFileItem> subtitle_path_list
        {
            get
            {
                return this._subtitlePathList;
            }
            set
            {
                this._subtitlePathList = value;
            }
        }
    }
}
