/*
 * Groups client_id, client_secret, grant_type and refresh_token into one object whose properties
 * just store and return private fields. No property has a default value, so all four start null;
 * whatever builds the object must set each one, since nothing here fills in grant_type or checks
 * for missing values.
 */
namespace Evtavo.Helpers
{
    public class RefreshTokenAli_REQ
    {
        private string _clientId;
        private string _clientSecret;
        private string _grantType;
        private string _refreshToken;

        public string client_id
        {
            get
            {
                return this._clientId;
            }
            set
            {
                this._clientId = value;
            }
        }

        public string client_secret
        {
            get
            {
                return this._clientSecret;
            }
            set
            {
                this._clientSecret = value;
            }
        }

        public string grant_type
        {
            get
            {
                return this._grantType;
            }
            set
            {
                this._grantType = value;
            }
        }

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
