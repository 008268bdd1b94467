using System.Collections.Generic;

namespace Evtavo.Helpers
{
    /// <summary>
    /// Subtitle listing for one video; state, message and code describe the call's outcome apart
    /// from the list.
    /// </summary>
    public class M115_VideoSutitle_REP
    {
        public bool state { get; set; }
        public string message { get; set; }
        public int code { get; set; }
        public class Data_
        {
            /// <summary>
            /// 字幕ID--下载是这个参数
            /// </summary>
            public string sid { get; set; }
            /// <summary>
            /// 字幕语种
            /// </summary>
            public string language { get; set; }
            /// <summary>
            /// 字幕标题
            /// </summary>
            public string title { get; set; }
            /// <summary>
            /// 字幕访问地址
            /// </summary>
            public string url { get; set; }
            /// <summary>
            /// 字幕类型(sup:蓝光、text:文本)
            /// </summary>
            public string type { get; set; }
            /// <summary>
            /// 字幕金钥
            /// </summary>
            public string key { get; set; }
            /// <summary>
            /// 字幕金钥参数
            /// </summary>
            public string sha1 { get; set; }
        }
        /// <summary>
        /// The autoload entry is a separate object from the list, so it can be null even when the
        /// list has items.
        /// </summary>
        public class Data
        {
            /// <summary>
            /// 自动加载的字幕
            /// </summary>
            public Data_ autoload { get; set; }
            /// <summary>
            /// <para>字幕列表</para>
            /// </summary>
            public List<Data_> list { get; set; }
        }

        /// <summary>
        /// Null when the response has no data object, so check it before reading autoload or list.
        /// </summary>
        public Data data { get; set; }
    }
}
