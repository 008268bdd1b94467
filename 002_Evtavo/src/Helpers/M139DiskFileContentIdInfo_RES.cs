/*
 * A three-level reply: an outer code and message wrap inner data with its own code and message,
 * whose detail carries one Result.
 */
using SharpDX;

namespace Evtavo.Helpers
{
    public class M139DiskFileContentIdInfo_RES
    {
        public int code { get; set; }
        public string message { get; set; }
        public Data data { get; set; }

        public class Data
        {
            public int code { get; set; }
            public string message { get; set; }
            public DataDetail data { get; set; }

            public class DataDetail
            {
                /// <summary>
                /// Result is not declared here; it resolves through the imports.
                /// </summary>
                public Result result { get; set; }
            }
        }
    }
}
