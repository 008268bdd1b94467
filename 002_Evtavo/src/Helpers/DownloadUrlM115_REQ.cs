/*
 * Request payload with a single field, a pick code.
 */
using System.Numerics;

namespace Evtavo.Helpers
{
    public class DownloadUrlM115_REQ
    {
        public string pick_code { get; set; }
    }
}
