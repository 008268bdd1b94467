/*
 * Defines two holders, live_transcoding_task and live_transcoding_subtitle_task, each a set of
 * get/set properties over private fields with no logic. Both share status and url; the first adds
 * a template id, name, width and height plus a stage string. Status and stage are free strings,
 * not enums, so any check on them is a string comparison whose spelling and case must match
 * exactly.
 */
namespace Evtavo.Helpers
{
    public class live_transcoding_task
    {
        private string _templateId;
        private string _templateName;
        /// <summary>
        /// Width and height are signed ints that start at 0, and nothing here checks that they are
        /// positive or derives an aspect ratio. A ratio such as 1920/1080 must use a cast to get
        /// 1.777 rather than integer division's 1.
        /// </summary>
        private int _templateWidth;
        private int _templateHeight;
        private string _status;
        private string _stage;
        private string _url;

        public string template_id
        {
            get
            {
                return this._templateId;
            }
            set
            {
                this._templateId = value;
            }
        }

        public string template_name
        {
            get
            {
                return this._templateName;
            }
            set
            {
                this._templateName = value;
            }
        }

        public int template_width
        {
            get
            {
                return this._templateWidth;
            }
            set
            {
                this._templateWidth = value;
            }
        }

        public int template_height
        {
            get
            {
                return this._templateHeight;
            }
            set
            {
                this._templateHeight = value;
            }
        }

        public string status
        {
            get
            {
                return this._status;
            }
            set
            {
                this._status = value;
            }
        }

        public string stage
        {
            get
            {
                return this._stage;
            }
            set
            {
                this._stage = value;
            }
        }

        public string url
        {
            get
            {
                return this._url;
            }
            set
            {
                this._url = value;
            }
        }
    }

    /// <summary>
    /// Carries only status and url, with no template fields, so nothing here links a subtitle entry
    /// to a particular live_transcoding_task.
    /// </summary>
    public class live_transcoding_subtitle_task
    {
        private string _status;
        private string _url;

        public string status
        {
            get
            {
                return this._status;
            }
            set
            {
                this._status = value;
            }
        }

        public string url
        {
            get
            {
                return this._url;
            }
            set
            {
                this._url = value;
            }
        }
    }
}
