/*
 * Holds a reply with status fields (state, code, message, error, errno) and a nested Data object
 * with access_token, refresh_token and expires_in. All properties are plain get/set pairs over
 * private fields, so nothing here decides success; a caller has to read the status fields itself.
 * data is a reference that starts null, so reading data.access_token when data was never assigned
 * throws NullReferenceException.
 */
namespace Evtavo.Helpers
{
    public class RefreshTokenM115_RES
    {
        /// <summary>
        /// state, code and errno are three separate ints with no link between them. Each reads 0
        /// when unset, so 0 cannot tell a real value from a missing one.
        /// </summary>
        private int _state;
        private int _code;
        /// <summary>
        /// message and error are both strings and both start null; nothing picks one over the
        /// other.
        /// </summary>
        private string _message;
        private RefreshTokenM115_RES.Data _data;
        private string _error;
        private int _errno;

        public int state
        {
            get
            {
                return this._state;
            }
            set
            {
                this._state = value;
            }
        }

        public int code
        {
            get
            {
                return this._code;
            }
            set
            {
                this._code = value;
            }
        }

        public string message
        {
            get
            {
                return this._message;
            }
            set
            {
                this._message = value;
            }
        }

        public RefreshTokenM115_RES.Data data
        {
            get
            {
                return this._data;
            }
            set
            {
                this._data = value;
            }
        }

        public string error
        {
            get
            {
                return this._error;
            }
            set
            {
                this._error = value;
            }
        }

        public int errno
        {
            get
            {
                return this._errno;
            }
            set
            {
                this._errno = value;
            }
        }

        /// <summary>
        /// expires_in here is ulong, while AccessTokenAli_RES uses int, so a value above 2147483647
        /// fits here but not there, and a negative one fits only there.
        /// </summary>
        public class Data
        {
            private string _accessToken;
            private string _refreshToken;
            private ulong _expiresIn;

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
        }
    }
}
