/*
 * Models a response for a multimedia video query: the base type holds the state, message and code
 * fields and the nested entry types, and the derived type adds the data payload, whose video_url
 * list holds URLs with their size and definition.
 */
using System.Collections.Generic;

namespace Evtavo.Helpers
{
    public class M115_MultiVideo_REP_BASE
    {
        public bool state { get; set; }
        public string message { get; set; }
        public int code { get; set; }

        public class VideoUrl
        {
            public string url { get; set; }
            /// <summary>
            /// Nullable, so a VideoUrl can hold no height, width or definition rather than zero.
            /// </summary>
            public int? height { get; set; }
            public int? width { get; set; }
            public int? definition { get; set; }
            public string title { get; set; }
            public int? definition_n { get; set; }
        }
        public class Data
        {
            public string file_id { get; set; }
            public string parent_id { get; set; }
            public string file_name { get; set; }
            public string file_size { get; set; }
            public string file_sha1 { get; set; }
            public string file_type { get; set; }
            public string is_private { get; set; }
            public string play_long { get; set; }
            public List<VideoUrl> video_url { get; set; }
        }
    }

    /// <summary>
    /// Data here resolves to the nested type declared in the base.
    /// </summary>
    public class M115_MultiVideo_REP : M115_MultiVideo_REP_BASE
    {
        /// <summary>
        /// <para>多媒体文件视频清晰度相关信息。</para>
        /// </summary>
        public Data data { get; set; }
    }
}
