/*
 * Plain holder of three string fields: code, message and request id.
 */
namespace Evtavo.Helpers
{
    public class AliInterfaceFailRetInfo
    {
        public string code { get; set; }
        public string message { get; set; }
        public string requestId { get; set; }
    }
}
