/*
 * Holds four values, token_type, access_token, refresh_token and expires_in, each behind a get/set
 * property that stores and returns its own private field with no checks. Until something assigns
 * them, the strings are null and expires_in is 0.
 */
namespace Evtavo.Helpers
{
    public class AccessTokenAli_RES
    {
        private string _tokenType;
        private string _accessToken;
        private string _refreshToken;
        /// <summary>
        /// expires_in is a signed int, unlike the ulong expires_in of RefreshTokenM123_RES, so it
        /// can hold a negative number and tops out at 2147483647.
        /// </summary>
        private int _expiresIn;

        public string token_type
        {
            get
            {
                return this._tokenType;
            }
            set
            {
                this._tokenType = value;
            }
        }

        public string access_token
        {
            get
            {
                return this._accessToken;
            }
            set
            {
                this._accessToken = value;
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

        public int expires_in
        {
            get
            {
                return this._expiresIn;
            }
            set
            {
                this._expiresIn = value;
            }
        }
    }
}
