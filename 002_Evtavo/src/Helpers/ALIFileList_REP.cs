/*
 * Defines the data shape of a paged file-listing response: a list of entries plus a next_marker
 * string. Property names are lower snake_case with no name attributes, so any serializer that
 * binds by name needs JSON keys spelled exactly this way. Timestamps, hashes and flags such as
 * trashed are kept as raw strings and never parsed here.
 */
using System.Collections.Generic;

namespace Evtavo.Helpers
{
    public class ALIFileList_REP
    {
        /// <summary>
        /// Stays null when the payload has no items key, so callers should check it before
        /// iterating.
        /// </summary>
        public List<items_> items { get; set; }
        public string next_marker { get; set; }

        public class items_
        {
            public string trashed { get; set; }
            public string name { get; set; }
            public string thumbnail { get; set; }
            public string type { get; set; }
            public string category { get; set; }
            /// <summary>
            /// A plain bool, so a missing hidden key reads as false; starred behaves the same way.
            /// </summary>
            public bool hidden { get; set; }
            public string status { get; set; }
            public string url { get; set; }
            /// <summary>
            /// Nullable so an absent size stays null instead of becoming 0.
            /// </summary>
            public long? size { get; set; }
            public bool starred { get; set; }
            public string mime_type { get; set; }
            public string parent_file_id { get; set; }
            public string drive_id { get; set; }
            public string file_id { get; set; }
            public string file_extension { get; set; }
            public string revision_id { get; set; }
            public string content_hash { get; set; }
            public string content_hash_name { get; set; }
            public string encrypt_mode { get; set; }
            public string domain_id { get; set; }
            public string download_url { get; set; }
            public string user_meta { get; set; }
            public string content_type { get; set; }
            public string created_at { get; set; }
            public string updated_at { get; set; }
            public string local_created_at { get; set; }
            public string local_modified_at { get; set; }
            public string trashed_at { get; set; }
            public int? punish_flag { get; set; }
            public string play_cursor { get; set; }
            /// <summary>
            /// Typed as object, so nested preview data is kept with no fixed shape; the runtime
            /// type it gets depends on the serializer in use.
            /// </summary>
            public object? video_preview_metadata { get; set; }
            public string streams_info { get; set; }
            public string id_path { get; set; }
            public string name_path { get; set; }
        }
    }
}
