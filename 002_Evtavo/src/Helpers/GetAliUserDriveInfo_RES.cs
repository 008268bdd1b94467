namespace Evtavo.Helpers
{
    /// <summary>
    /// Ali account details; default_drive_id is the drive id other calls need.
    /// </summary>
    public class GetAliUserDriveInfo_RES
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 头像链接
        /// </summary>
        public string avatar { get; set; }
        /// <summary>
        /// 用户Id
        /// </summary>
        public string user_id { get; set; }
        /// <summary>
        /// 手机号码
        /// </summary>
        public string user_name { get; set; }
        /// <summary>
        /// 昵称
        /// </summary>
        public string nick_name { get; set; }
        /// <summary>
        /// 云盘Id
        /// </summary>
        public string default_drive_id { get; set; }
    }
}
