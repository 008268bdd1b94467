using System;
using System.Collections.Generic;
using System.Numerics;

namespace Evtavo.Helpers
{
    /// <summary>
    /// One page of a file listing; use data.lastFileId to request the next page.
    /// </summary>
    public class M123_GetFileListInfo_RES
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
        /// Ids are BigInteger because the service's ids may exceed the long range; the JSON
        /// serializer in use must support converting them.
        /// </summary>
        public class FileList
        {
            /// <summary>
            /// 文件目录 ID
            /// </summary>
            public BigInteger fileId { get; set; }
            /// <summary>
            /// 文件名
            /// </summary>
            public string filename { get; set; }
            /// <summary>
            /// 文件父目录 ID 根目录为 0
            /// </summary>
            public BigInteger parentFileId { get; set; }
            /// <summary>
            /// 0 文件 1 目录
            /// </summary>
            public int type { get; set; }
            /// <summary>
            /// 目录 Etag md5
            /// </summary>
            public string etag { get; set; }
            /// <summary>
            /// 文件大小，文件夹为 0
            /// </summary>
            public ulong size { get; set; }
            /// <summary>
            /// 0 未知 1 音频 2 视频
            /// </summary>
            public int category { get; set; }
            /// <summary>
            /// 文件状态。1正常 2审核中 3审核失败
            /// </summary>
            public int status { get; set; }
            /// <summary>
            /// 文件是否受违规处罚 0 未受处罚 1 受处罚
            /// </summary>
            public int punishFlag { get; set; }
            /// <summary>
            /// 冗余标识
            /// </summary>
            public string s3KeyFlag { get; set; }
            /// <summary>
            /// 存储节点
            /// </summary>
            public string storageNode { get; set; }
            /// <summary>
            /// 0 未删除 1 删除(回收站中)
            /// </summary>
            public int trashed { get; set; }
            /// <summary>
            /// 创建时间
            /// </summary>
            public DateTime createAt { get; set; }
            /// <summary>
            /// 更新时间
            /// </summary>
            public DateTime updateAt { get; set; }
        }
        /// <summary>
        /// Compare lastFileId with the listing's end marker before requesting another page, so the
        /// paging loop stops.
        /// </summary>
        public class Data
        {
            /// <summary>
            /// 下一页第一个文件 ID
            /// </summary>
            public BigInteger lastFileId { get; set; }
            /// <summary>
            /// 文件列表
            /// </summary>
            public IList<FileList> fileList { get; set; }
        }

    }
}
