using System;

namespace Evtavo.Helpers
{
    /// <summary>
    /// Download link response; only downloadUrl is read from the data object.
    /// </summary>
    public class M123_GetDownloadInfo_RES
    {
        /// <summary>
        /// 返回码：非零都是异常，异常是指业务逻辑异常 http 状态码是 200，
        /// 走到下一个节点执行路由分叉。0：成功
        /// </summary>
        public int code { get; set; }
        /// <summary>
        /// 提示信息：非零提示信息不能直接显示给用户。
        /// </summary>
        public string message { get; set; }
        /// <summary>
        /// 业务数据类型：
        /// Array 数组 
        /// Boolean 布尔值 
        /// Number 数字 
        /// Object 对象 
        /// String 字符串
        /// </summary>
        public Data data { get; set; }

        /// <summary>
        /// The data object is meaningful only when code is 0, so downloadUrl may be absent
        /// otherwise.
        /// </summary>
        public class Data
        {
            /// <summary>
            /// 下载地址
            /// </summary>
            public string downloadUrl { get; set; }
        }
    }
}
