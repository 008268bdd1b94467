/*
 * Bundles file_id, drive_id and expire_sec into one object whose properties just store and return
 * private fields. Nothing checks that the ids are non-null or that expire_sec is positive, and an
 * unset expire_sec reads as 0.
 */
namespace Evtavo.Helpers
{
    public class DownloadUrlAli_REQ
    {
        private string _fileId;
        private string _driveId;
        private int _expireSec;

        public string file_id
        {
            get
            {
                return this._fileId;
            }
            set
            {
                this._fileId = value;
            }
        }

        public string drive_id
        {
            get
            {
                return this._driveId;
            }
            set
            {
                this._driveId = value;
            }
        }

        public int expire_sec
        {
            get
            {
                return this._expireSec;
            }
            set
            {
                this._expireSec = value;
            }
        }
    }
}
