/*
 * Models a listing result as an outer object with errno, guid_info, request_id, guid and a list of
 * Item entries, plus a nested Item class that holds one entry's numeric and string fields. Every
 * property is a get/set pair over a private field with no checks, so the objects carry only
 * whatever values are assigned. Numbers are unsigned (uint or ulong) except errno, and none are
 * converted to dates or enums here. An unassigned list reads as null, not empty, so code that
 * walks list must test for null first.
 */
using System.Collections.Generic;

namespace Evtavo.Helpers
{
    public class FileList_REP
    {
        /// <summary>
        /// errno is a signed int, the one signed number in the outer class, so a negative code can
        /// be stored; unset, it reads as 0.
        /// </summary>
        private int _errno;
        /// <summary>
        /// guid_info is a string while guid is a ulong; the two are stored separately and never
        /// compared or derived from each other.
        /// </summary>
        private string _guidInfo;
        /// <summary>
        /// Starts null and nothing here creates an empty List, so a foreach over list throws
        /// NullReferenceException unless something assigned it.
        /// </summary>
        private List<FileList_REP.Item> _list;
        /// <summary>
        /// request_id and guid are ulong, so values up to 18446744073709551615 fit, beyond long's
        /// 9223372036854775807 limit, but a negative number cannot be stored.
        /// </summary>
        private ulong _requestId;
        private ulong _guid;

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

        public string guid_info
        {
            get
            {
                return this._guidInfo;
            }
            set
            {
                this._guidInfo = value;
            }
        }

        public List<FileList_REP.Item> list
        {
            get
            {
                return this._list;
            }
            set
            {
                this._list = value;
            }
        }

        public ulong request_id
        {
            get
            {
                return this._requestId;
            }
            set
            {
                this._requestId = value;
            }
        }

        public ulong guid
        {
            get
            {
                return this._guid;
            }
            set
            {
                this._guid = value;
            }
        }

        /// <summary>
        /// One entry of list, holding uint, ulong and string fields with no derived values, so
        /// interpreting any of its numbers is left to the code that reads them.
        /// </summary>
        public class Item
        {
            /// <summary>
            /// uint fields such as this one hold 0 to 4294967295; a negative value cannot be stored
            /// in them, and an unset one reads as 0.
            /// </summary>
            private uint _tkbindId;
            /// <summary>
            /// real_category is a string while category is a uint; they are kept side by side, and
            /// nothing here derives one from the other.
            /// </summary>
            private string _realCategory;
            private uint _category;
            private uint _isScene;
            /// <summary>
            /// isdir is a uint rather than a bool, so it can hold any number, not only 0 and 1.
            /// Code that tests it has to pick its own rule, such as isdir != 0 versus isdir == 1,
            /// and the two rules disagree for a value like 2.
            /// </summary>
            private uint _isdir;
            private uint _ownerType;
            private uint _wpfile;
            private uint _unlist;
            private ulong _operId;
            /// <summary>
            /// The five time-named fields (server_ctime, server_mtime, server_atime, local_ctime,
            /// local_mtime) are plain ulong numbers. Nothing here converts them to DateTime, so any
            /// conversion to a date is up to the code that reads them.
            /// </summary>
            private ulong _serverCtime;
            /// <summary>
            /// Typed uint, so it is not held to a byte's 0 to 255 range.
            /// </summary>
            private uint _extentTinyint7;
            private ulong _ownerId;
            private ulong _serverMtime;
            private ulong _localMtime;
            /// <summary>
            /// ulong, so sizes above 4294967295 fit; unset, it reads as 0, the same as a genuinely
            /// empty entry.
            /// </summary>
            private ulong _size;
            /// <summary>
            /// server_filename and path are separate strings; nothing checks that path ends with
            /// server_filename or builds one from the other.
            /// </summary>
            private string _serverFilename;
            private uint _share;
            private ulong _serverAtime;
            private uint _pl;
            private ulong _localCtime;
            private string _path;
            /// <summary>
            /// fs_id is a ulong like oper_id and owner_id. An entry whose fs_id was never assigned
            /// reads 0, so 0 cannot serve to tell a real id from a missing one.
            /// </summary>
            private ulong _fsId;
            private uint _fromType;

            public uint tkbind_id
            {
                get
                {
                    return this._tkbindId;
                }
                set
                {
                    this._tkbindId = value;
                }
            }

            public string real_category
            {
                get
                {
                    return this._realCategory;
                }
                set
                {
                    this._realCategory = value;
                }
            }

            public uint category
            {
                get
                {
                    return this._category;
                }
                set
                {
                    this._category = value;
                }
            }

            public uint is_scene
            {
                get
                {
                    return this._isScene;
                }
                set
                {
                    this._isScene = value;
                }
            }

            public uint isdir
            {
                get
                {
                    return this._isdir;
                }
                set
                {
                    this._isdir = value;
                }
            }

            public uint owner_type
            {
                get
                {
                    return this._ownerType;
                }
                set
                {
                    this._ownerType = value;
                }
            }

            public uint wpfile
            {
                get
                {
                    return this._wpfile;
                }
                set
                {
                    this._wpfile = value;
                }
            }

            public uint unlist
            {
                get
                {
                    return this._unlist;
                }
                set
                {
                    this._unlist = value;
                }
            }

            public ulong oper_id
            {
                get
                {
                    return this._operId;
                }
                set
                {
                    this._operId = value;
                }
            }

            public ulong server_ctime
            {
                get
                {
                    return this._serverCtime;
                }
                set
                {
                    this._serverCtime = value;
                }
            }

            public uint extent_tinyint7
            {
                get
                {
                    return this._extentTinyint7;
                }
                set
                {
                    this._extentTinyint7 = value;
                }
            }

            public ulong owner_id
            {
                get
                {
                    return this._ownerId;
                }
                set
                {
                    this._ownerId = value;
                }
            }

            public ulong server_mtime
            {
                get
                {
                    return this._serverMtime;
                }
                set
                {
                    this._serverMtime = value;
                }
            }

            public ulong local_mtime
            {
                get
                {
                    return this._localMtime;
                }
                set
                {
                    this._localMtime = value;
                }
            }

            public ulong size
            {
                get
                {
                    return this._size;
                }
                set
                {
                    this._size = value;
                }
            }

            public string server_filename
            {
                get
                {
                    return this._serverFilename;
                }
                set
                {
                    this._serverFilename = value;
                }
            }

            public uint share
            {
                get
                {
                    return this._share;
                }
                set
                {
                    this._share = value;
                }
            }

            public ulong server_atime
            {
                get
                {
                    return this._serverAtime;
                }
                set
                {
                    this._serverAtime = value;
                }
            }

            public uint pl
            {
                get
                {
                    return this._pl;
                }
                set
                {
                    this._pl = value;
                }
            }

            public ulong local_ctime
            {
                get
                {
                    return this._localCtime;
                }
                set
                {
                    this._localCtime = value;
                }
            }

            public string path
            {
                get
                {
                    return this._path;
                }
                set
                {
                    this._path = value;
                }
            }

            public ulong fs_id
            {
                get
                {
                    return this._fsId;
                }
                set
                {
                    this._fsId = value;
                }
            }

            public uint from_type
            {
                get
                {
                    return this._fromType;
                }
                set
                {
                    this._fromType = value;
                }
            }
        }
    }
}
