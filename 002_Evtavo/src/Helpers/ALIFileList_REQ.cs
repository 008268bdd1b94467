/*
 * Request fields for a file listing: parent and drive ids, an entry type, a page limit and a
 * marker.
 */
namespace Evtavo.Helpers
{
    public class ALIFileList_REQ
    {
        public string parent_file_id { get; set; }
        public string drive_id { get; set; }
        public string type { get; set; }
        public int limit { get; set; }
        public string marker { get; set; }
    }
}
