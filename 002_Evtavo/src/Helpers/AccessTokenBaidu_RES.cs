/*
 * Carries expires_in, refresh_token, access_token and scope as plain get/set properties over
 * private fields, with no validation or conversion. The scope string is stored as one value and is
 * never split here.
 */
namespace Evtavo.Helpers
{
    public class AccessTokenBaidu_RES
    {
        /// <summary>
        /// Reads 0 when never assigned, so a 0 here cannot be told apart from a missing value.
        /// </summary>
        private int _expiresIn;
        private string _refreshToken;
        private string _accessToken;
        private string _scope;

        public int expires_in
        {
            get
            {
                return _expiresIn;
            }
            set
            {
                _expiresIn = value;
            }
        }

        public string refresh_token
        {
            get
            {
                return _refreshToken;
            }
            set
            {
                _refreshToken = value;
            }
        }

        public string access_token
        {
            get
            {
                return _accessToken;
            }
            set
            {
                _accessToken = value;
            }
        }

        public string scope
        {
            get
            {
                return _scope;
            }
            set
            {
                _scope = value;
            }
        }
    }
}
