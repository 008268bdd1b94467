/*
 * Defines the shape of a directory-listing response: a page of entries with count, offset and cur
 * values plus state, message and code. Entry properties get readable C# names. Each one carries
 * both a Newtonsoft.Json and a System.Text.Json attribute with the same short JSON key, so either
 * serializer binds the same payload.
 */
using System.Collections.Generic;

namespace Evtavo.Helpers
{
    public class M115_DirFileList_REP
    {
        public List<items_> data { get; set; }
        public long count { get; set; }
        public long offset { get; set; }
        /// <summary>
        /// limit is typed as a string, unlike the numeric count and offset, so it is held as text.
        /// </summary>
        public string limit { get; set; }
        public long cur { get; set; }
        public string state { get; set; }
        public string message { get; set; }
        public long code { get; set; }

        public class items_ 
        {
            /// <summary>
            /// Both attributes must name the same key; changing only one makes the two serializers
            /// bind different fields.
            /// </summary>
            [Newtonsoft.Json.JsonProperty("fid")]
            [System.Text.Json.Serialization.JsonPropertyName("fid")]
            public string FileId { get; set; }
            [Newtonsoft.Json.JsonProperty("sha1")]
            [System.Text.Json.Serialization.JsonPropertyName("sha1")]
            public string Sha1 { get; set; }
            [Newtonsoft.Json.JsonProperty("fn")]
            [System.Text.Json.Serialization.JsonPropertyName("fn")]
            public string FileName { get; set; }
            [Newtonsoft.Json.JsonProperty("fs")]
            [System.Text.Json.Serialization.JsonPropertyName("fs")]
            public long FileSize { get; set; }
            [Newtonsoft.Json.JsonProperty("pc")]
            [System.Text.Json.Serialization.JsonPropertyName("pc")]
            public string PickCode { get; set; }
            [Newtonsoft.Json.JsonProperty("pid")]
            [System.Text.Json.Serialization.JsonPropertyName("pid")]
            public string ParentId { get; set; }
            [Newtonsoft.Json.JsonProperty("ico")]
            [System.Text.Json.Serialization.JsonPropertyName("ico")]
            public string Icon { get; set; }
            /// <summary>
            /// Has no mapping attributes, so it binds under its own name; System.Text.Json matches
            /// names case-sensitively by default.
            /// </summary>
            public long fuuid { get; set; }
        }
    }
}
