namespace Evtavo.Helpers
{
    /// <summary>
    /// Baidu account details; errno carries the outcome, and the other fields matter only when it
    /// reports success.
    /// </summary>
    public class GetBaiduUserDriveInfo_RES
    {
        /// <summary>
        /// 头像地址
        /// </summary>
        public string avatar_url { get; set; }

        /// <summary>
        /// 登陆者baidu_name
        /// </summary>
        public string baidu_name { get; set; }

        /// <summary>
        /// 错误消息字段
        /// </summary>
        public string errmsg { get; set; }

        /// <summary>
        /// 错误码
        /// </summary>
        public int errno { get; set; }

        /// <summary>
        /// 网盘账号
        /// </summary>
        public string netdisk_name { get; set; }

        /// <summary>
        /// 请求id
        /// </summary>
        public string request_id { get; set; }

        /// <summary>
        /// 返回uk
        /// </summary>
        public ulong uk { get; set; }

        /// <summary>
        /// 会员类型，0普通用户、1普通会员、2超级会员
        /// </summary>
        public int vip_type { get; set; }
    }
}
