/*
 * Message carrying toast text, a delay value that defaults to 100 and a player-toast flag that
 * defaults to true. All three stay settable after construction.
 */
namespace Evtavo.Messages
{
    public class UpdateToastMessage
    {
        public string Message { get; set; }

        public int millisecondsDelay { get; set; }

        public bool IsPlayerToast { get; set; }

        public UpdateToastMessage(string message, int _millisecondsDelay = 100, bool isPlayerToast = true)
        {
            Message = message;
            IsPlayerToast=isPlayerToast;
            millisecondsDelay = _millisecondsDelay;
        }
    }
}
