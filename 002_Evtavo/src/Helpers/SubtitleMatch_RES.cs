/*
 * Models a subtitle-matching reply. SubtitleMatch_RES carries code, message and a nested Data with
 * best_match and match_list, both made of SubtitleMatchFileResult entries that hold a file_path
 * and a download_url. Every member is a plain get/set over a private field, so nothing here picks
 * the best match or checks that it appears in match_list. data, best_match and match_list all
 * start null, so a chain like data.best_match.download_url throws NullReferenceException unless
 * each link was assigned.
 */
using System.Collections.Generic;

namespace Evtavo.Helpers
{
    /// <summary>
    /// Carries only file_path and download_url, unlike SubtitleMatchFileItem, which also has names
    /// and a hash, so those extra values are not kept on the result side.
    /// </summary>
    public class SubtitleMatchFileResult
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
    }

    public class SubtitleMatch_RES
    {
        /// <summary>
        /// code is an int that reads 0 when unset, so a reply that never set code looks the same as
        /// one that set it to 0.
        /// </summary>
        private int _code;
        private string _message;
        private SubtitleMatch_RES.Data _data;

        public int code
        {
            get
            {
                return this._code;
            }
            set
            {
                this._code = value;
            }
        }

        public string message
        {
            get
            {
                return this._message;
            }
            set
            {
                this._message = value;
            }
        }

        public SubtitleMatch_RES.Data data
        {
            get
            {
                return this._data;
            }
            set
            {
                this._data = value;
            }
        }

        public class Data
        {
            private SubtitleMatchFileResult _bestMatch;
            /// <summary>
            /// May be null or empty independently of best_match; a caller iterating it needs its
            /// own null check.
            /// </summary>
            private List<SubtitleMatchFileResult> _matchList;

            public SubtitleMatchFileResult best_match
            {
                get
                {
                    return this._bestMatch;
                }
                set
                {
                    this._bestMatch = value;
                }
            }

            public List<SubtitleMatchFileResult> match_list
            {
                get
                {
                    return this._matchList;
                }
                set
                {
                    this._matchList = value;
                }
            }
        }
    }
}
