using System.Collections.Generic;

namespace Evtavo.Helpers
{
    /// <summary>
    /// Transcoded stream variants; each list entry is one resolution.
    /// </summary>
    public class M123_Transcode_List_Rep
    {
        public int code { get; set; }
        public string message { get; set; }
        public Data data { get; set; }
        /// <summary>
        /// The url is usable for playback only when status is 3; values 0 to 2 mean transcoding has
        /// not finished.
        /// </summary>
        public class Data_
        {
            /// <summary>
            /// 转码播放列表Url
            /// </summary>
            public string url { get; set; }
            /// <summary>
            /// 当前播放的文件分辨率名称
            /// </summary>
            public string resolution { get; set; }
            /// <summary>
            /// 当前播放的文件播放时长
            /// </summary>
            public double duration { get; set; }
            /// <summary>
            /// 当前播放的文件的视频高
            /// </summary>
            public int height { get; set; }
            /// <summary>
            /// 文件转码进度
            /// 0:未转码，1: 在队列，2 转码中, 3:完成
            /// </summary>
            public int status { get; set; }
            /// <summary>
            /// 文件转码对应的H264编译格式
            /// </summary>
            public string mc { get; set; }
            /// <summary>
            /// 文件播放时的比特率数值
            /// </summary>
            public int bitRate { get; set; }
        }
        /// <summary>
        /// The list may be null or empty when no variant exists yet.
        /// </summary>
        public class Data
        {
            public List<Data_> list { get; set; }
        }
    }
}
