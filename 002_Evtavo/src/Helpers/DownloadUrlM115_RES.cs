/*
 * Response with a state flag, a message and a BigInteger code.
 */
using System.Numerics;

namespace Evtavo.Helpers
{
    public class DownloadUrlM115_RES
    {
        public bool state { get; set; }
        public string message { get; set; }
        public BigInteger code { get; set; }
    }
}
