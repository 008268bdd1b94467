/*
 * Request fields for preview play info: drive and file ids, category, template_id, url_expire_sec
 * and three boolean options.
 */
namespace Evtavo.Helpers
{
    public class VideoPreviewPlayInfo_Req
    {
        public string drive_id { get; set; }
        public string file_id { get; set; }
        public string category { get; set; }
        public bool get_subtitle_info { get; set; }
        public string template_id { get; set; }
        /// <summary>
        /// An int, so it is sent as 0 if the caller never assigns it.
        /// </summary>
        public int url_expire_sec { get; set; }
        public bool only_vip { get; set; }
        public bool with_play_cursor { get; set; }
    }
}
