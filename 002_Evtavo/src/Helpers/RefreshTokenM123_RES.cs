/*
 * Holds token_type, access_token, refresh_token, expires_in and scope as get/set properties over
 * private fields, with no checks or conversion. The strings start null and expires_in starts at 0.
 */
namespace Evtavo.Helpers
{
    public class RefreshTokenM123_RES
    {
        private string _tokenType;
        private string _accessToken;
        private string _refreshToken;
        /// <summary>
        /// ulong rather than the int used by AccessTokenAli_RES and AccessTokenBaidu_RES, so it
        /// holds 0 up to 18446744073709551615 and can never be negative. Mixing it with signed
        /// numbers in arithmetic needs an explicit cast.
        /// </summary>
        private ulong _expiresIn;
        private string _scope;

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

        public ulong expires_in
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

        public string scope
        {
            get
            {
                return this._scope;
            }
            set
            {
                this._scope = value;
            }
        }
    }
}
