/*
 * Reply fields for a resolution request, with a nested enum that names known numeric error codes.
 */
namespace Evtavo.Helpers
{
    public class BAIDU_ResolutionFile_REP
    {
        /// <summary>
        /// This is a plain int, so codes missing from ErrorCode still fit; cast it to ErrorCode to
        /// compare by name.
        /// </summary>
        public int errno { get; set; }
        public long request_id { get; set; }
        public int adTime { get; set; }
        public int ltime { get; set; }
        public string adToken { get; set; }

        /// <summary>
        /// Every member has an explicit value, so reordering the members changes no number.
        /// </summary>
        public enum ErrorCode
        {
            /// <summary>
            /// 需要广告
            /// </summary>
            ADVERTISEMENT = 133,

            /// <summary>
            /// 视频正在转码中
            /// </summary>
            VIDEO_CONVERTING = 31341,

            //视频转码失败
            VIDEO_CONVERTFIAILED = 31346,

            //没有权限
            VIDEO_NOPERMISSION = 31024,

            //视频名称错误
            VIDEO_NAMEINVALIDE = 31062,

            //视频文件不存在
            VIDEO_NOTEXIST = 31066,

            //视频被和谐【非法视频】
            VIDEO_INVALIDE = 31339
        }
    }
}
