namespace Evtavo.Messages
{
    /// <summary>
    /// Asks the player page to report the current item's progress (ProgressChangedMessage).
    /// </summary>
    public sealed class UpdateProgressChangedMessage
    {
        public bool IsForceUpdate { get; }

        public UpdateProgressChangedMessage(bool isForceUpdate)
        {
            IsForceUpdate = isForceUpdate;
        }
    }
}
