/*
 * Reply shape for a directory listing: a list of entries beside request id, guid and error number.
 */
using System.Collections.Generic;

namespace Evtavo.Helpers
{
    public class BAIDU_DirFileList_REP
    {
        public List<items_> list { get; set; }
        public string request_id { get; set; }
        public int guid { get; set; }
        public string guid_info { get; set; }
        public int errno { get; set; }

        public class items_
        {
            public string path { get; set; }
            public string server_filename { get; set; }
            /// <summary>
            /// Unsigned 64-bit, so the id can never be negative.
            /// </summary>
            public ulong fs_id { get; set; }
        }
    }
}
