/*
 * Defines the response shape for video preview play info: top-level drive and file ids, category
 * and flag values, and a nested object. That nested object groups media metadata with lists of
 * transcoding tasks and subtitle tasks.
 */
using System.Collections.Generic;

namespace Evtavo.Helpers
{
    public class VideoPreviewPlayInfo_REP
    {
        public string category { get; set; }
        public int punish_flag { get; set; }
        public int meta_name_punish_flag { get; set; }
        public int meta_name_investigation_status { get; set; }
        public string drive_id { get; set; }
        public string file_id { get; set; }
        public string request_id { get; set; }
        /// <summary>
        /// Null when the payload omits this object, so readers must check it before reaching the
        /// task lists.
        /// </summary>
        public Video_preview_play_info video_preview_play_info { get; set; }

        public class Video_preview_play_info
        { 
            public string category { get; set; }
            public Meta meta { get; set; }
            public List<live_transcoding_task> live_transcoding_task_list { get; set; }
            /// <summary>
            /// Reuses the live_transcoding_task element type, so both task lists share one shape.
            /// </summary>
            public List<live_transcoding_task> quick_video_list { get; set; }
            public List<live_transcoding_subtitle_task> live_transcoding_subtitle_task_list { get; set; }

            public class Meta
            {
                float duration { get; set; }
                int height { get; set; }
                int width { get; set; }
            }
        }

    }
}
