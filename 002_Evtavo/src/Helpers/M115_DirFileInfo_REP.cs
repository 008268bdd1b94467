namespace Evtavo.Helpers
{
    /// <summary>
    /// Folder details; here code is a string, unlike the integer code in the other response shapes.
    /// </summary>
    public class M115_DirFileInfo_REP
    {
        public bool state { get; set; }
        public string message { get; set; }
        /// <summary>
        /// Kept as a string, so comparing it to a numeric success value needs a text comparison.
        /// </summary>
        public string code { get; set; }
        /// <summary>
        /// Count and size are strings while folder_count and play_long are numbers, so parsing is
        /// needed before doing arithmetic on the first two.
        /// </summary>
        public class Data
        {
            /// <summary>
            /// 文件/文件夹数量
            /// </summary>
            public string count { get; set; }
            /// <summary>
            /// 文件总大小
            /// </summary>
            public string size { get; set; }
            /// <summary>
            /// 目录数
            /// </summary>
            public long folder_count { get; set; }
            /// <summary>
            /// 本目录下视频文件，音频文件总播放时长
            /// </summary>
            public long play_long { get; set; }
            /// <summary>
            /// 文件/文件夹名称
            /// </summary>
            public string file_name { get; set; }
            /// <summary>
            /// 文件提取码
            /// </summary>
            public string pick_code { get; set; }
            /// <summary>
            /// 目录ID
            /// </summary>
            public string file_id { get; set; }
            /// <summary>
            /// 文件分类类型
            /// </summary>
            public string file_category { get; set; }
            /// <summary>
            /// 文件/文件夹是否标星标
            /// </summary>
            public string is_mark { get; set; }
        }
        /// <summary>
        /// 目录信息
        /// </summary>
        public Data data { get; set; }
    }
}
