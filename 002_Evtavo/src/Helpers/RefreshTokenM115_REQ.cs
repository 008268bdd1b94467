/*
 * Wraps a single refresh_token string in a get/set property over a private field; the value starts
 * null.
 */
namespace Evtavo.Helpers
{
    public class RefreshTokenM115_REQ
    {
        private string _refreshToken;

        public string refresh_token
        {
            get
            {
                return this._refreshToken;
            }
            set
            {
                this._refreshToken = value;
            }
        }
    }
}
