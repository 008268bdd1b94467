/*
 * Event data carrying a user name and a user ID, set by the constructor and still writable
 * afterwards.
 */
namespace Evtavo.Events
{
    public sealed class LocalSettingInitializedEventArgs : EventArgs
    {
        public string UserName { get; set; }
        public string UserID { get; set; }

        public LocalSettingInitializedEventArgs(string username, string userid)
        {
            UserName = username;
            UserID = userid;
        }
    }
}
