/*
 * Holds the values named method, url, expiration, size, streamsUrl, description, content_hash,
 * content_hash_name and file_id, each as a get/set property over a private field with no logic. A
 * string that was never assigned stays null and size stays 0, so a caller reading url gets null if
 * it was never set.
 */
namespace Evtavo.Helpers
{
    public class DownloadUrlAli_RES
    {
        private string _method;
        private string _url;
        /// <summary>
        /// Kept as a raw string: nothing here parses it into a date or compares it with the clock,
        /// so a caller that needs to know whether url is still usable must parse it itself.
        /// </summary>
        private string _expiration;
        /// <summary>
        /// Signed long, so it can hold sizes above int's 2147483647 limit, such as 3000000000.
        /// </summary>
        private long _size;
        /// <summary>
        /// streamsUrl is the only camelCase member name here; every other property is snake_case,
        /// so if the object is bound by member name, this key is spelled streamsUrl.
        /// </summary>
        private string _streamsUrl;
        private string _description;
        private string _contentHash;
        /// <summary>
        /// content_hash and content_hash_name are two independent strings; nothing ties the name to
        /// the hash or checks the hash against any data.
        /// </summary>
        private string _contentHashName;
        private string _fileId;

        public string method
        {
            get
            {
                return _method;
            }
            set
            {
                _method = value;
            }
        }

        public string url
        {
            get
            {
                return _url;
            }
            set
            {
                _url = value;
            }
        }

        public string expiration
        {
            get
            {
                return _expiration;
            }
            set
            {
                _expiration = value;
            }
        }

        public long size
        {
            get
            {
                return _size;
            }
            set
            {
                _size = value;
            }
        }

        public string streamsUrl
        {
            get
            {
                return _streamsUrl;
            }
            set
            {
                _streamsUrl = value;
            }
        }

        public string description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }

        public string content_hash
        {
            get
            {
                return _contentHash;
            }
            set
            {
                _contentHash = value;
            }
        }

        public string content_hash_name
        {
            get
            {
                return _contentHashName;
            }
            set
            {
                _contentHashName = value;
            }
        }

        public string file_id
        {
            get
            {
                return _fileId;
            }
            set
            {
                _fileId = value;
            }
        }
    }
}
