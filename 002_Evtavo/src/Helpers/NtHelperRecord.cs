/*
 * Declares the data shapes a media library client exchanges with its server and with several drive
 * providers: reply envelopes made of a code, a message and a nested Data, one request body
 * (RecordWatched_REQ), one parameter object, and a few constants. The types hold only
 * auto-properties, so they carry no behaviour and share no state, and the values come from whoever
 * fills them. No property carries a serializer attribute, so any mapping to payload keys depends
 * on the property names exactly as spelled, whether snake_case, camelCase or PascalCase.
 * Base_File_Info, which holds a Drive_Path_Info, is the common file shape that album, detail,
 * search, home page and recent-play replies reuse. Many nested types share a simple name or a
 * member list, such as the credential sets under GetDriveAllTokens_RES and GetAccountInfo_RES, but
 * each one is still a separate type.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using System.Numerics;
using System;

namespace Evtavo.Helpers
{
    /// <summary>
    /// Acts only as a container: it has no fields or methods of its own, just nested types and
    /// constants, so callers reach its members as NtHelperRecord.Name and never need an instance.
    /// Nested types with the same simple name, such as the many classes called Data or Credentials,
    /// are told apart by their enclosing type. That type must be spelled out wherever two of them
    /// meet in one file.
    /// </summary>
    public class NtHelperRecord
    {
        // 网盘路径
        public class Drive_Path_Info
        {
            /// <summary>
            /// Kept as a free string and not an enum, so whatever value the payload carries is
            /// stored unchanged, and matching it against known kinds is left to callers. An unknown
            /// or misspelt kind is not rejected here.
            /// </summary>
            public string drive_type { get; set; } // 存储卡类型， https://pan.139.com:9000 https://alipan.com:9001 https://123pan.com:9002 https://115.com:9003 https://pan.baidu.com:9004 https://webdav:9005
            public string drive_user_id { get; set; } // 账号id
            /// <summary>
            /// file_path and file_id are independent strings, and nothing here keeps them pointing
            /// at the same file. Code that edits one has to update the other itself.
            /// </summary>
            public string file_path { get; set; } // 文件路径， /opt/0/1.mp4
            public string file_id { get; set; }  // 文件id， /opt/0/1.mp4 -> opt id， opt id 下0的id，
            /// <summary>
            /// drive_id and parent_file_id are plain strings with no format check. Either one stays
            /// null when the payload leaves it out.
            /// </summary>
            public string drive_id { get; set; }  // 网盘id, 阿里盘、穿透115
            public string parent_file_id { get; set; } // 阿里、123、穿透115、迅雷
            /// <summary>
            /// Held as an opaque string with no length or format check, so code comparing two
            /// records should compare it as exact text.
            /// </summary>
            public string md5 { get; set; } // 875909492-251477861-10867413024412822444
            public string pick_code { get; set; } // 115 pickcode
            /// <summary>
            /// A plain int and not nullable, so a record without this key reads as 0, which cannot
            /// be told apart from an explicit 0.
            /// </summary>
            public int m189_cloud_type { get; set; } // 189
            public string device_id { get; set; } // 设备id
        }

        // 影视基本信息
        public class Base_File_Info
        {
            public string id { get; set; }
            /// <summary>
            /// A reference that stays null unless the payload or a caller sets it, so reaching
            /// drive_type or file_path through it needs a null check first.
            /// </summary>
            public Drive_Path_Info drive_path_info { get; set; }
            /// <summary>
            /// Unsigned, so it cannot hold a negative position. Nothing ties it to total_duration,
            /// so a watched value of 4000 beside a total of 3600 is stored exactly as given.
            /// </summary>
            public uint watched_duration { get; set; }
            // size：文件大小 单位：字节
            public ulong size { get; set; }
            /// <summary>
            /// Width and height are separate unsigned values, and either may be 0 when the payload
            /// leaves it out. An aspect ratio taken from them must guard against a zero height:
            /// 1920 over 0 in integer division throws DivideByZeroException.
            /// </summary>
            public uint resolution_width { get; set; }
            public uint resolution_height { get; set; }

            // 总时常
            public uint total_duration { get; set; }
        }
        /// <summary>
        /// Reply envelope whose data carries qrcode_url, token and expired_in_second. data stays
        /// null when the payload has no data key, so reading the token needs a check on data first.
        /// </summary>
        public class QRCode_Png_RES
        {
            public int code { get; set; }
            public Data data { get; set; }

            public class Data
            {
                public string qrcode_url { get; set; }
                public string token { get; set; }
                /// <summary>
                /// A plain int, so a missing key and an explicit 0 look the same to callers.
                /// </summary>
                public int expired_in_second { get; set; }
            }
        }
        /// <summary>
        /// Reply for the scan-state check. data.state is a string that can be compared against the
        /// QRCodeState constants, and data.user is a reference that stays null when the payload has
        /// no user.
        /// </summary>
        public class QRCode_State_RES
        {
            public int code { get; set; }
            public string message { get; set; }
            public Data data { get; set; }

            public class Data
            {
                /// <summary>
                /// A string and not an enum, so an unlisted value is stored unchanged. The constant
                /// QRCodeState.confirm holds "confirmed", so the constant's name and the value
                /// differ.
                /// </summary>
                public string state { get; set; } // wait_scan, scanning, confirmed, expired
                /// <summary>
                /// An int delay count that reads 0 when the key is missing.
                /// </summary>
                public int query_after_second { get; set; }
                public User user { get; set; }

                /// <summary>
                /// Separate from GetAccountInfo_RES.User, which adds display_name. The compiler
                /// will not convert one User into the other.
                /// </summary>
                public class User
                {
                    public string id { get; set; }
                    public int type { get; set; } // 0
                    public string mobile { get; set; }
                }
            }
        }

        /// <summary>
        /// Holds only an int code and a message, with no data member, so the reply has nowhere to
        /// keep any data the payload carries.
        /// </summary>
        public class Account_Logout_RES
        {
            public int code { get; set; }
            public string message { get; set; }
        }
        /// <summary>
        /// Reply for one album: data names the album and holds its entries in list, each an
        /// AlbumInfo. count is a separate int and is not derived from list, so it may differ from
        /// list.Count; nothing here keeps the two in step.
        /// </summary>
        public class Albums_RES
        {
            public int code { get; set; }
            public string message { get; set; }
            public Data data { get; set; }

            /// <summary>
            /// Many optional members sit side by side: titles, artwork, ids, file and files,
            /// last_played and source. Nothing marks which of them a given entry fills, so readers
            /// check each one for null or empty. files is a list and file is a single
            /// Base_File_Info, and either one may be null.
            /// </summary>
            public class AlbumInfo
            {
                public string id { get; set; }
                public string title { get; set; }
                public int type { get; set; }
                /// <summary>
                /// update_timestamp and update_time are two independent unsigned values. Nothing
                /// here relates them or fixes their unit, so comparisons should stick to one of
                /// them.
                /// </summary>
                public ulong update_timestamp { get; set; }
                public int media_filter_type { get; set; }
                public string media_filter_name { get; set; }
                public string tmdb_id { get; set; }
                public string subtitle { get; set; }
                public string vote { get; set; }
                public string release_year { get; set; }
                /// <summary>
                /// A List reference that is null when the key is missing, which is not the same as
                /// an empty list, so loops over it need a null check.
                /// </summary>
                public List<string> origin_country { get; set; }
                public string background_image { get; set; }
                public int media_type { get; set; }
                public string media_id { get; set; }
                public string name { get; set; }
                public string player_title { get; set; }
                public string session_title { get; set; }
                public string session_subtitle { get; set; }
                /// <summary>
                /// Typed by the base class Base_File_Info, so the nested File subclass can also be
                /// stored here, since it adds nothing to its base.
                /// </summary>
                public IList<Base_File_Info> files { get; set; }
                public Base_File_Info file { get; set; }
                public ulong update_time { get; set; }
                public string poster_image { get; set; }
                public string poster_image_fallback { get; set; }
                public string collection_id { get; set; }
                /// <summary>
                /// A reference to the season and episode pair below, null when the key is missing.
                /// The season and episode inside it are plain ints that read 0 when their own keys
                /// are missing.
                /// </summary>
                public Last_played last_played { get; set; }
                public string credentials_id { get; set; }
                public string item_id { get; set; }
                /// <summary>
                /// Nullable, so a missing source stays null and stays distinct from 0.
                /// SearchVideoInfo.source is a plain int, so a value copied from there always
                /// arrives as a number.
                /// </summary>
                public int? source { get; set; }
            }

            /// <summary>
            /// Has the same members as Query_AlbumDetailInfo_RES.Last_played but is a separate
            /// type. The compiler will not convert one into the other, so copying between them goes
            /// field by field.
            /// </summary>
            public class Last_played
            {
                public int season { get; set; }
                public int episode { get; set; }
            }

            /// <summary>
            /// An album file has the shape of Base_File_Info.
            /// </summary>
            public class File : Base_File_Info { }
            /// <summary>
            /// Its name differs from the outer Drive_Path_Info only in the case of one letter:
            /// inside Albums_RES, Drive_path_info names this nested subclass and Drive_Path_Info
            /// names its base. It adds no members, so an instance fits anywhere a Drive_Path_Info
            /// is expected.
            /// </summary>
            public class Drive_path_info : Drive_Path_Info { }
            /// <summary>
            /// album_type and album_id are strings here, just as in Query_AlbumsList_RES.AlbumInfo
            /// and Query_Homepage_Album_Param, so values can pass between these types without
            /// conversion.
            /// </summary>
            public class Data
            {
                public string album_name { get; set; }
                public string album_type { get; set; }
                public string album_id { get; set; }
                public int count { get; set; }
                public IList<AlbumInfo> list { get; set; }
            }
        }

        /// <summary>
        /// Detail reply whose data holds metadata, a crew list and a list of files. Each file is a
        /// Base_File_Info that leads through drive_path_info to the file's drive and path.
        /// </summary>
        public class Movies_Detail_RES
        {
            public int code { get; set; }
            public string message { get; set; }
            public Data data { get; set; }

            /// <summary>
            /// Has the same members as TVSeries_Detail_RES.Crew but is a distinct type, so a list
            /// of one cannot be assigned to a property that expects the other.
            /// </summary>
            public class Crew
            {
                public string tmdb_id { get; set; }
                public string avatar { get; set; }
                public string name { get; set; }
                /// <summary>
                /// An int kept exactly as received, 0 when the key is missing.
                /// </summary>
                public int rule { get; set; }
                public string play_as { get; set; }
            }

            public class Data
            {
                public string id { get; set; }
                public string poster_image { get; set; }
                public string tmdb_id { get; set; }
                public string name { get; set; }
                public string player_title { get; set; }
                public string date { get; set; }
                public string vote { get; set; }
                public string vote_provider { get; set; }
                public string background_image { get; set; }
                /// <summary>
                /// type is a list of strings here, while album entries use a single int named type,
                /// so the same key name carries different shapes in different replies.
                /// </summary>
                public IList<string> type { get; set; }
                public string desc { get; set; }
                public IList<Crew> crew { get; set; }
                public IList<Base_File_Info> files { get; set; }
            }

            /// <summary>
            /// Adds no members and is shaped exactly like Base_File_Info. Because data.files takes
            /// the base type, an instance of this class may be stored there.
            /// </summary>
            public class Files : Base_File_Info { }
            public class Drive_path_info : Drive_Path_Info { }
        }

        /// <summary>
        /// The nesting runs from data to seasons to versions to episodes to files, and each file
        /// leads on to its Drive_Path_Info. Reaching one path, as in
        /// data.seasons[0].versions[0].episodes[0].files[0].drive_path_info.file_path, passes
        /// through six references, and any of them may be null.
        /// </summary>
        public class TVSeries_Detail_RES
        {
            public int code { get; set; }
            public string message { get; set; }
            public Data data { get; set; }

            public class Crew
            {
                public string tmdb_id { get; set; }
                public string avatar { get; set; }
                public string name { get; set; }
                public int rule { get; set; }
                public string play_as { get; set; }
            }

            /// <summary>
            /// index is a plain int, so an episode without the key reads as 0. Nothing here sorts
            /// the episode lists by index.
            /// </summary>
            public class Episodes
            {
                public IList<Base_File_Info> files { get; set; }
                public int index { get; set; }
                public string poster_image { get; set; }
                public string name { get; set; }
                public string player_title { get; set; }
                public string session_title { get; set; }
                public string session_subtitle { get; set; }
            }

            /// <summary>
            /// One season may hold several versions, each with its own drive_type, drive_user_id
            /// and episode list. matched_episode_count is a separate int that is not computed from
            /// episodes, so it can differ from episodes.Count.
            /// </summary>
            public class Versions
            {
                public string id { get; set; }
                public int matched_episode_count { get; set; }
                public string drive_type { get; set; }
                public string drive_user_id { get; set; }
                public string file_source_name { get; set; }
                public string directory { get; set; }
                public IList<Episodes> episodes { get; set; }
            }

            /// <summary>
            /// season_episodes and total_episodes are two independent ints, and nothing here
            /// relates them to each other or to the length of any list.
            /// </summary>
            public class Seasons
            {
                public string id { get; set; }
                public string tmdb_id { get; set; }
                public int index { get; set; }
                public string show_name { get; set; }
                public string name { get; set; }
                public string short_name { get; set; }
                public string desc { get; set; }
                public string date { get; set; }
                public string vote { get; set; }
                public string vote_provider { get; set; }
                public string poster_image { get; set; }
                public string background_image { get; set; }
                public IList<Crew> crew { get; set; }
                public int season_episodes { get; set; }
                public IList<Versions> versions { get; set; }
                public int total_episodes { get; set; }
                /// <summary>
                /// Nullable, so a season with no recorded play stays null and is not confused with
                /// an episode numbered 0.
                /// </summary>
                public int? last_played_episode { get; set; }
            }
            /// <summary>
            /// season_index_list is a separate list of ints and is not derived from seasons, so
            /// neither its entries nor its count has to match the seasons' index values.
            /// last_played_season is nullable, like last_played_episode.
            /// </summary>
            public class Data
            {
                public string id { get; set; }
                public string poster_image { get; set; }
                public string tmdb_id { get; set; }
                public string name { get; set; }
                public string background_image { get; set; }
                public IList<string> type { get; set; }
                /// <summary>
                /// A plain bool that reads false when the key is missing. It is not computed from
                /// seasons.Count.
                /// </summary>
                public bool only_one_season { get; set; }
                public IList<Seasons> seasons { get; set; }
                public int? last_played_season { get; set; }
                public IList<int> season_index_list { get; set; }
            }
        }
        /// <summary>
        /// total_count is a separate int and is not taken from list, and nothing ties it to
        /// list.Count.
        /// </summary>
        public class Search_Video_RES
        {
            public int code { get; set; }
            public string message { get; set; }
            public Data data { get; set; }

            public class Data
            {
                public int total_count { get; set; }
                public List<SearchVideoInfo> list { get; set; }
            }

            public class SearchVideoInfo
            {
                public string id { get; set; }
                public string name { get; set; }
                public string release_year { get; set; }
                public string poster_image { get; set; }
                public string poster_image_fallback { get; set; }
                public List<string> origin_country { get; set; }
                /// <summary>
                /// A single Base_File_Info reference, null when the result carries no file.
                /// </summary>
                public Base_File_Info file { get; set; }
                public int media_type { get; set; }
                /// <summary>
                /// A plain int, unlike AlbumInfo.source, which is int?, so a search result without
                /// the key reads as 0.
                /// </summary>
                public int source { get; set; }
                public string vote { get; set; }
                /// <summary>
                /// A List reference that is null when the key is missing, which is not the same as
                /// an empty list.
                /// </summary>
                public List<string> highlight_tags { get; set; }
                public string credentials_id { get; set; }
                public string item_id { get; set; }
            }
        }

        // 内部鉴权

        public class GetDriveAllTokens_RES
        {
            public int code { get; set; }
            public string message { get; set; }
            /// <summary>
            /// data groups one list for each credential kind. Each list is null when its key is
            /// missing, so a caller reading every token must check each list separately.
            /// </summary>
            public Data data { get; set; }

            /// <summary>
            /// Carries server, port and path beside the token. It has the same members as
            /// Smb_credentials but is a separate type, so values move between the two only field by
            /// field.
            /// </summary>
            public class Credentials
            {
                public string server { get; set; }
                /// <summary>
                /// create_time, update_time, update_timestamp and file_timestamp are four unsigned
                /// fields, and nothing here fixes their unit or says that any two of them agree.
                /// </summary>
                public ulong create_time { get; set; }
                public string user_id { get; set; }
                /// <summary>
                /// A signed int with no range check, so 0 or a negative number is stored as given,
                /// while a TCP port number fits in 0 to 65535.
                /// </summary>
                public int port { get; set; }
                public string username { get; set; }
                public string type { get; set; }
                public string nick_name { get; set; }
                public string token { get; set; }
                public ulong update_time { get; set; }
                public string path { get; set; }
                public string device_id { get; set; }
                public ulong update_timestamp { get; set; }
                public ulong file_timestamp { get; set; }
            }

            /// <summary>
            /// Adds scheme and verify_tls_cert to the general fields. verify_tls_cert is a plain
            /// bool, so a record without that key reads as false.
            /// </summary>
            public class Webdav_credentials
            {
                public int port { get; set; }
                public ulong update_time { get; set; }
                public bool verify_tls_cert { get; set; }
                public ulong create_time { get; set; }
                public string type { get; set; }
                public string token { get; set; }
                public string nick_name { get; set; }
                public string user_id { get; set; }
                public string path { get; set; }
                public string server { get; set; }
                public string username { get; set; }
                public string scheme { get; set; }
                public string device_id { get; set; }
                public ulong update_timestamp { get; set; }
                public ulong file_timestamp { get; set; }
            }

            /// <summary>
            /// Two separate drive ids, backup_drive_id and resource_drive_id, sit beside token and
            /// refresh_token. Nothing here marks which one a given file uses.
            /// </summary>
            public class Ali_credentials
            {
                public string nick_name { get; set; }
                public string avatar { get; set; }
                public ulong create_time { get; set; }
                public string user_id { get; set; }
                public string backup_drive_id { get; set; }
                public string type { get; set; }
                public string token { get; set; }
                public string refresh_token { get; set; }
                public string resource_drive_id { get; set; }
                /// <summary>
                /// Unsigned, with no unit fixed here. A record without the key holds 0, which
                /// cannot be told apart from an explicit 0.
                /// </summary>
                public ulong expires_time { get; set; }
                public ulong update_time { get; set; }
                public string username { get; set; }
                public string token_type { get; set; }
                public string device_id { get; set; }
                public ulong update_timestamp { get; set; }
                public ulong file_timestamp { get; set; }
            }

            /// <summary>
            /// vip_level is an int here but a double in M123_credentials, so the same key name
            /// holds different numeric types across the credential kinds.
            /// </summary>
            public class Baidu_credentials
            {
                public ulong create_time { get; set; }
                public ulong update_time { get; set; }
                public string type { get; set; }
                public string net_disk_name { get; set; }
                public int vip_level { get; set; }
                public string token { get; set; }
                public string username { get; set; }
                public ulong expires_time { get; set; }
                public string avatar { get; set; }
                public string refresh_token { get; set; }
                public string user_id { get; set; }
                public string device_id { get; set; }
                public ulong update_timestamp { get; set; }
                public ulong file_timestamp { get; set; }
            }

            /// <summary>
            /// Has the same members as Credentials, but it is its own type.
            /// </summary>
            public class Smb_credentials
            {
                public string server { get; set; }
                public ulong create_time { get; set; }
                public string user_id { get; set; }
                public int port { get; set; }
                public string username { get; set; }
                public string type { get; set; }
                public string nick_name { get; set; }
                public string token { get; set; }
                public ulong update_time { get; set; }
                public string path { get; set; }
                public string device_id { get; set; }
                public ulong update_timestamp { get; set; }
                public ulong file_timestamp { get; set; }
            }
            /// <summary>
            /// Declares no members, so each entry in local_credentials is an object with nothing in
            /// it, and only the number of entries carries information.
            /// </summary>
            public class Local_credentials
            {
            }

            /// <summary>
            /// Carries two device ids: m139_device_id, and the device_id shared with the other
            /// non-empty credential types. They are separate strings, and nothing here ties one to
            /// the other.
            /// </summary>
            public class M139_credentials
            {
                public string type { get; set; }
                public string user_id { get; set; }
                public string username { get; set; }
                public string avatar { get; set; }
                public string token { get; set; }
                public ulong expires_time { get; set; }
                public ulong create_time { get; set; }
                public ulong update_time { get; set; }
                public string m139_device_id { get; set; }
                public string device_id { get; set; }
                public ulong update_timestamp { get; set; }
                public ulong file_timestamp { get; set; }
            }

            public class M123_credentials
            {
                public string type { get; set; }
                public ulong create_time { get; set; }
                public string token_type { get; set; }
                public string token { get; set; }
                /// <summary>
                /// A double here but an int in Baidu_credentials, so code that handles both kinds
                /// cannot read vip_level through one numeric type without a conversion.
                /// </summary>
                public double vip_level { get; set; }
                public ulong expires_time { get; set; }
                public string user_id { get; set; }
                public string avatar { get; set; }
                public string refresh_token { get; set; }
                public ulong update_time { get; set; }
                public string username { get; set; }
                public string device_id { get; set; }
                public ulong update_timestamp { get; set; }
                public ulong file_timestamp { get; set; }
            }

            public class M189_credentials
            {
                public string username { get; set; }
                public ulong expires_time { get; set; }
                public string refresh_token { get; set; }
                public string user_id { get; set; }
                public ulong create_time { get; set; }
                public string token { get; set; }
                /// <summary>
                /// An opaque string with no format check, held beside the usual token pair.
                /// </summary>
                public string family_id { get; set; }
                public ulong update_time { get; set; }
                public string type { get; set; }
                public string device_id { get; set; }
                public ulong update_timestamp { get; set; }
                public ulong file_timestamp { get; set; }
            }

            public class M115_credentials
            {
                public string type { get; set; }
                public string user_id { get; set; }
                public string username { get; set; }
                public string token { get; set; }
                public string refresh_token { get; set; }
                public ulong expires_time { get; set; }
                public ulong update_time { get; set; }
                public ulong create_time { get; set; }
                /// <summary>
                /// A separate unsigned value from expires_time, with no unit fixed here. A record
                /// without the key reads as 0.
                /// </summary>
                public ulong vip_expire { get; set; }
                public string device_id { get; set; }
                public ulong update_timestamp { get; set; }
                public ulong file_timestamp { get; set; }
            }

            /// <summary>
            /// password and token are plain strings, held with emby_user_id and emby_session_id.
            /// GetAccountInfo_RES declares its own Emby_credentials with no members, which is a
            /// different type with the same simple name.
            /// </summary>
            public class Emby_credentials
            {
                public string type { get; set; }

                public string user_id { get; set; }

                public string nick_name { get; set; }

                public string username { get; set; }

                public string password { get; set; }

                public string scheme { get; set; }

                public string server { get; set; }

                public int port { get; set; }

                public string emby_user_id { get; set; }

                public string emby_session_id { get; set; }

                public string token { get; set; }

                public bool verify_tls_cert { get; set; }

                public ulong update_time { get; set; }

                public ulong create_time { get; set; }


                public string device_id { get; set; }

                public ulong update_timestamp { get; set; }

                public ulong file_timestamp { get; set; }
            }

            /// <summary>
            /// Unlike Emby_credentials, it has no file_timestamp. fnosAppConfig and its
            /// fnosGeneralSetting both start as new objects, so on a fresh instance the chain
            /// fnosAppConfig.fnosGeneralSetting is not null unless something later assigns null.
            /// </summary>
            public class Fnos_credentials
            {
                public string type { get; set; }


                public string user_id { get; set; }

                public string nick_name { get; set; }

                public string username { get; set; }

                public string password { get; set; }

                public string scheme { get; set; }

                public string server { get; set; }

                public int port { get; set; }
                public string fnos_user_id { get; set; }

                public string fnos_session_id { get; set; }

                /// <summary>The server's own id, and the account's fnOS playback settings.</summary>
                public string fnosId { get; set; }

                /// <summary>
                /// The initializer runs at construction, before any property is set, so a later
                /// assignment replaces this default object instead of merging into it.
                /// </summary>
                public FnosAppConfig fnosAppConfig { get; set; } = new();

                public class FnosAppConfig
                {
                    /// <summary>
                    /// The same pattern one level down: a fresh FnosAppConfig already owns a
                    /// FnosGeneralSetting whose DefaultAudioTrackTitle is null and whose
                    /// DisplayMissingEpisodes is false.
                    /// </summary>
                    public FnosGeneralSetting fnosGeneralSetting { get; set; } = new();
                }

                public class FnosGeneralSetting
                {
                    /// <summary>
                    /// These two properties are PascalCase while the properties around them are
                    /// snake_case or camelCase, so any name-based key mapping must match this
                    /// spelling unless it ignores case.
                    /// </summary>
                    public string DefaultAudioTrackTitle { get; set; }

                    public bool DisplayMissingEpisodes { get; set; }
                }

                public string token { get; set; }

                public bool verify_tls_cert { get; set; }

                public ulong update_time { get; set; }

                public ulong create_time { get; set; }


                public string device_id { get; set; }

                public ulong update_timestamp { get; set; }
            }

            /// <summary>
            /// Adds base_url and pc_uid to the fields it shares with Emby_credentials and
            /// Fnos_credentials, and like Fnos_credentials it has no file_timestamp.
            /// </summary>
            public class Jellyfin_credentials
            {
                public string type { get; set; }


                public string user_id { get; set; }

                public string nick_name { get; set; }

                public string username { get; set; }

                public string password { get; set; }

                public string scheme { get; set; }

                public string server { get; set; }

                public int port { get; set; }

                public string base_url { get; set; }

                public string jellyfin_user_id { get; set; }

                public string pc_uid { get; set; }

                public string jellyfin_session_id { get; set; }

                public string token { get; set; }

                public bool verify_tls_cert { get; set; }

                public ulong update_time { get; set; }

                public ulong create_time { get; set; }


                public string device_id { get; set; }

                public ulong update_timestamp { get; set; }
            }

            /// <summary>
            /// Has the layout of Fnos_credentials without the app config: zspace_user_id and
            /// zspace_session_id stand where the fnos ids stand, and there is no file_timestamp.
            /// </summary>
            public class Zspace_credentials
            {
                public string type { get; set; }


                public string user_id { get; set; }

                public string nick_name { get; set; }

                public string username { get; set; }

                public string password { get; set; }

                public string scheme { get; set; }

                public string server { get; set; }

                public int port { get; set; }
                public string zspace_user_id { get; set; }

                public string zspace_session_id { get; set; }

                public string token { get; set; }

                public bool verify_tls_cert { get; set; }

                public ulong update_time { get; set; }

                public ulong create_time { get; set; }


                public string device_id { get; set; }

                public ulong update_timestamp { get; set; }
            }

            /// <summary>
            /// A token pair with expires_time and the shared timestamps. The Guangya replies below
            /// use camelCase keys and a msg field where the other envelopes use message.
            /// </summary>
            public class Guangya_credentials
            {
                public string type { get; set; }
                public string user_id { get; set; }
                public string username { get; set; }
                public string token { get; set; }
                public string device_id { get; set; }
                public string refresh_token { get; set; }
                public ulong expires_time { get; set; }
                public ulong update_time { get; set; }
                public ulong create_time { get; set; }
                public ulong update_timestamp { get; set; }
                public ulong file_timestamp { get; set; }
            }

            public class Wopan_credentials
            {
                public string type { get; set; }
                public string user_id { get; set; }
                public string username { get; set; }
                public string token { get; set; }
                public string refresh_token { get; set; }
                public ulong expires_time { get; set; }
                public ulong update_time { get; set; }
                public ulong create_time { get; set; }
                public string mobile { get; set; }
                public string device_id { get; set; }
                public ulong update_timestamp { get; set; }
                public ulong file_timestamp { get; set; }
            }

            /// <summary>
            /// An envelope whose text field is msg, not message, so code that reads message from
            /// the other replies cannot be reused here unchanged.
            /// </summary>
            public class Guangya_VodDownloadUrl_RES
            {
                public int code { get; set; }
                public string msg { get; set; }
                public Guangya_VodDownloadUrl_Data data { get; set; }
            }

            public class Guangya_VodDownloadUrl_Data
            {
                public string signedURL { get; set; }
                /// <summary>
                /// An int here but a long in Guangya_ResDownloadUrl_Data, so a value above
                /// 2147483647 fits only the latter.
                /// </summary>
                public int urlDuration { get; set; }
                public string requestId { get; set; }
            }

            public class Guangya_ResDownloadUrl_RES
            {
                public int code { get; set; }
                public string msg { get; set; }
                public Guangya_ResDownloadUrl_Data data { get; set; }
            }

            public class Guangya_ResDownloadUrl_Data
            {
                public string signedURL { get; set; }
                public long urlDuration { get; set; }
            }

            /// <summary>
            /// The token fields sit at the top level instead of under data. code is nullable, so a
            /// reply that carries only tokens leaves code null instead of 0.
            /// </summary>
            public class Guangya_RefreshToken_RES
            {
                public int? code { get; set; }
                public string msg { get; set; }
                public string token_type { get; set; }
                public string access_token { get; set; }
                public string refresh_token { get; set; }
                /// <summary>
                /// A plain int that reads 0 when missing. Nothing here records when the reply
                /// arrived, so turning this into an absolute expiry is left to the caller.
                /// </summary>
                public int expires_in { get; set; }
                public string sub { get; set; }
            }

            /// <summary>
            /// total is a separate int and is not derived from list, so it may differ from
            /// list.Count.
            /// </summary>
            public class Guangya_FileList_RES
            {
                public int code { get; set; }
                public string msg { get; set; }
                public Guangya_FileList_Data data { get; set; }
            }

            public class Guangya_FileList_Data
            {
                public int total { get; set; }
                public List<Guangya_FileInfo> list { get; set; }
            }

            /// <summary>
            /// fileSize and ctime are signed longs, unlike the unsigned size in Base_File_Info.
            /// Converting fileSize to that ulong in an unchecked context turns -1 into
            /// 18446744073709551615, so a negative value needs a check first.
            /// </summary>
            public class Guangya_FileInfo
            {
                public string fileId { get; set; }
                public string fileName { get; set; }
                public long fileSize { get; set; }
                public string bizId { get; set; }
                public string parentId { get; set; }
                public int depth { get; set; }
                /// <summary>
                /// The property name is spelled mineType as it stands, and renaming it would change
                /// the name that any name-based key mapping looks for.
                /// </summary>
                public string mineType { get; set; }
                public int fileType { get; set; }
                public int resType { get; set; }
                public string ext { get; set; }
                public long ctime { get; set; }
                public string fullParentIds { get; set; }
                public string thumbnail { get; set; }
            }

            /// <summary>
            /// A generic envelope: the int code and the message wrap a payload of any type T, so a
            /// single wrapper can hold any of the Wopan reply classes below. Those replies also
            /// carry their own meta with a string code, which gives two status levels to check.
            /// </summary>
            public class Wopan_ProxyResponse<T>
            {
                public int code { get; set; }
                public string message { get; set; }
                public T data { get; set; }
            }

            /// <summary>
            /// code is a string here, while the envelopes use an int, so any check on it compares
            /// text, and the string "1" does not equal the number 1 without a conversion.
            /// </summary>
            public class Wopan_ResponseMeta
            {
                public string code { get; set; }
                public string message { get; set; }
            }

            public class Wopan_DownloadUrl_RES
            {
                /// <summary>
                /// Each entry pairs a fid with its downloadUrl. The list is null when the key is
                /// missing, and nothing here prevents two entries with the same fid.
                /// </summary>
                public List<Wopan_DownloadInfo> downLoadInfos { get; set; }
                public Wopan_ResponseMeta meta { get; set; }
            }

            public class Wopan_DownloadInfo
            {
                public string fid { get; set; }
                public string downloadUrl { get; set; }
            }

            public class Wopan_RefreshToken_RES
            {
                public string access_token { get; set; }
                public string refresh_token { get; set; }
                /// <summary>
                /// Nullable, so a reply without expires_in leaves it null instead of 0, and the
                /// caller can tell the two apart.
                /// </summary>
                public long? expires_in { get; set; }
                public string mobile { get; set; }
                public Wopan_ResponseMeta meta { get; set; }
            }

            public class Wopan_FileList_RES
            {
                public List<Wopan_FileInfo> fileInfoList { get; set; }
                /// <summary>
                /// Nullable, so three states reach the caller: true, false, and null when the key
                /// is missing. A loop that runs while nextPage == true stops on both false and
                /// null.
                /// </summary>
                public bool? nextPage { get; set; }
                public Wopan_ResponseMeta meta { get; set; }
            }

            /// <summary>
            /// width and height are plain floats that read 0 when missing, while duration is float?
            /// and stays null. fileType and type are two separate strings with no link between
            /// them.
            /// </summary>
            public class Wopan_FileInfo
            {
                public string id { get; set; }
                public string path { get; set; }
                public string fid { get; set; }
                public string name { get; set; }
                public long fileSize { get; set; }
                public string fileType { get; set; }
                public string type { get; set; }
                public float? duration { get; set; }
                public string sha256 { get; set; }
                public float width { get; set; }
                public float height { get; set; }
                public string directoryId { get; set; }
                public string downloadUrl { get; set; }
            }

            /// <summary>
            /// Has the same entry list as Wopan_FileList_RES but no nextPage, so a reply of this
            /// shape gives no paging signal.
            /// </summary>
            public class Wopan_FileInfo_RES
            {
                public List<Wopan_FileInfo> fileInfoList { get; set; }
                public Wopan_ResponseMeta meta { get; set; }
            }

            /// <summary>
            /// Holds sixteen lists, one for each credential kind. Each is null when its key is
            /// missing, so iterating over all of them needs a null check per list.
            /// </summary>
            public class Data
            {
                public IList<Credentials> credentials { get; set; }
                public IList<Webdav_credentials> webdav_credentials { get; set; }
                public IList<Ali_credentials> ali_credentials { get; set; }
                public IList<Baidu_credentials> baidu_credentials { get; set; }
                public IList<Smb_credentials> smb_credentials { get; set; }
                public IList<Local_credentials> local_credentials { get; set; }
                public IList<M139_credentials> m139_credentials { get; set; }
                public IList<M123_credentials> m123_credentials { get; set; }
                public IList<M189_credentials> m189_credentials { get; set; }
                public IList<Emby_credentials> emby_credentials { get; set; }
                public IList<Fnos_credentials> fnos_credentials { get; set; }
                public IList<Zspace_credentials> zspace_credentials { get; set; }
                public IList<Jellyfin_credentials> jellyfin_credentials { get; set; }
                public IList<M115_credentials> m115_credentials { get; set; }
                public IList<Guangya_credentials> guangya_credentials { get; set; }
                public IList<Wopan_credentials> wopan_credentials { get; set; }
            }
        }
        /// <summary>
        /// Holds only an int code and a message, so the reply returns nothing about the saved token
        /// beyond its status.
        /// </summary>
        public class SaveDriveToken_RES
        {
            public int code { get; set; }

            public string message { get; set; }
        }

        // 三方接口

        public class QueryM189PersonFileInfo_RES
        {
            public int code { get; set; }
            public string message { get; set; }

            public Data data { get; set; }

            /// <summary>
            /// Carries its own res_code and res_message inside data, so a reply has two status
            /// levels: the outer int code and this inner one.
            /// </summary>
            public class Data
            {
                public int res_code { get; set; }
                public string res_message { get; set; }
                public DateTime createDate { get; set; }
                public string fileDownloadUrl { get; set; }
                public string filePath { get; set; }
                public ulong id { get; set; }
                /// <summary>
                /// lastOpTime is an unsigned number and lastOpTimeStr is a DateTime. They are two
                /// independent fields, and nothing here keeps them in agreement.
                /// </summary>
                public ulong lastOpTime { get; set; }
                public DateTime lastOpTimeStr { get; set; }
                public string md5 { get; set; }
                public int mediaType { get; set; }
                public string name { get; set; }
                /// <summary>
                /// BigInteger has no upper bound, so a parent id above ulong.MaxValue,
                /// 18446744073709551615, is still held. An explicit conversion back to ulong throws
                /// OverflowException past that limit.
                /// </summary>
                public BigInteger parentId { get; set; }
                public ulong rev { get; set; }
                public ulong size { get; set; }
            }
        }
        /// <summary>
        /// Here lastOpTime is a DateTime and rev is a string, while the personal reply has
        /// lastOpTime as a ulong and rev as a ulong, so the two replies cannot share code field for
        /// field.
        /// </summary>
        public class QueryM189FamilyFileInfo_RES
        {
            public int code { get; set; }
            public string message { get; set; }

            public Data data { get; set; }

            public class Data
            {
                public DateTime createDate { get; set; }
                public string fileDownloadUrl { get; set; }
                public string filePath { get; set; }
                public ulong id { get; set; }
                public DateTime lastOpTime { get; set; }
                public string md5 { get; set; }
                public int mediaType { get; set; }
                public string name { get; set; }
                public BigInteger parentId { get; set; }
                public string rev { get; set; }
                public ulong size { get; set; }
            }
        }
        /// <summary>
        /// Entries sit under data.fileListAO.fileList with count beside them. count is an unsigned
        /// value and is not derived from the list.
        /// </summary>
        public class QueryM189FamilyFileList_RES
        {
            public int code { get; set; }
            public string message { get; set; }

            public Data data { get; set; }

            public class FileList
            {
                public DateTime createDate { get; set; }
                public ulong favoriteLabel { get; set; }
                public ulong id { get; set; }
                public DateTime lastOpTime { get; set; }
                public string md5 { get; set; }
                public int mediaType { get; set; }
                public string name { get; set; }
                public BigInteger parentId { get; set; }
                public string rev { get; set; }
                public ulong size { get; set; }
                public ulong starLabel { get; set; }
            }

            public class FileListAO
            {
                public ulong count { get; set; }
                public IList<FileList> fileList { get; set; }
            }

            public class Data
            {
                public FileListAO fileListAO { get; set; }
                public ulong lastRev { get; set; }
            }
        }
        /// <summary>
        /// Its entries have fileCata but no parentId or favoriteLabel, and its data adds res_code
        /// and res_message. res_code is a ulong here but an int in QueryM189PersonFileInfo_RES.
        /// </summary>
        public class QueryM189PersonFileList_RES
        {
            public int code { get; set; }
            public string message { get; set; }

            public Data data { get; set; }

            public class FileList
            {
                public DateTime createDate { get; set; }
                public ulong fileCata { get; set; }
                public ulong id { get; set; }
                public DateTime lastOpTime { get; set; }
                public string md5 { get; set; }
                public int mediaType { get; set; }
                public string name { get; set; }
                public string rev { get; set; }
                public ulong size { get; set; }
                public ulong starLabel { get; set; }
            }

            public class FileListAO
            {
                public ulong count { get; set; }
                public IList<FileList> fileList { get; set; }
            }
            public class Data
            {
                public ulong res_code { get; set; }
                public string res_message { get; set; }
                public FileListAO fileListAO { get; set; }
                public ulong lastRev { get; set; }
            }
        }
        /// <summary>
        /// Holds the M189 status as strings, with res_code and res_msg both text, while the M189
        /// replies above carry res_code as a number and name the message res_message.
        /// </summary>
        public class QueryM189Fail_RES
        {
            public int code { get; set; }
            public string message { get; set; }


            public Data data { get; set; }


            //正常状态是返回 data:{res_code:0,res_msg:“”}
            public class Data
            {
                public string res_code { get; set; }

                public string res_msg { get; set; }
            }
        }

        /// <summary>
        /// expire is a signed long with no unit fixed here, and fb_authorization is an opaque
        /// string.
        /// </summary>
        public class GetFeedbackToken_RES
        {
            public int code { get; set; }

            public string message { get; set; }

            public Data data { get; set; }

            public class Data
            {
                public string fb_authorization { get; set; }

                public long expire { get; set; }
            }
        }

        // Insert_Watched_Record
        public class RecordWatched_REQ
        {
            /// <summary>
            /// The only class here whose name ends in _REQ. It identifies the item by file_id
            /// together with the media, tmdb and collection ids, and places it by season_index and
            /// episode_index, which stay 0 unless set.
            /// </summary>
            public string file_id { get; set; }
            public int media_type { get; set; }
            public string tmdb_id { get; set; }
            public string collection_id { get; set; }
            public string media_id { get; set; }
            public int season_index { get; set; }
            public int episode_index { get; set; }
            /// <summary>
            /// Unsigned, so filling it from a negative int needs a cast that wraps: in an unchecked
            /// context, (uint)-1 becomes 4294967295.
            /// </summary>
            public uint watched_duration { get; set; }
            public uint total_duration { get; set; }
            public string player_title { get; set; }
            public string session_title { get; set; }
            public string session_subtitle { get; set; }
        }

        public class RecordWatched_RES
        {
            public int code { get; set; }
            public string message { get; set; }

            /// <summary>
            /// A static class of int constants instead of an enum, so res.code ==
            /// EmRecordWatched_RES_CODE.SUCCESS compares without a cast. Because the value is
            /// const, it is compiled into each caller.
            /// </summary>
            public static class EmRecordWatched_RES_CODE
            {
                public const int SUCCESS = 0;
            }
        }

        public class UpdateConfig_RES
        {
            public int code { get; set; }
            public string message { get; set; }
            public Data data { get; set; }

            /// <summary>
            /// The version fields are ints while version_name is a string, so only current_version
            /// and min_support_version can be ordered by plain comparison, as in 1000 &lt; 1002.
            /// update_size is a uint, which caps a stated package size at 4294967295 bytes.
            /// </summary>
            public class Data
            {
                /// <summary>
                /// 应用当前版本 如：1.0.0 对应 1000
                /// </summary>
                public int current_version { get; set; }

                /// <summary>
                /// 服务端最小支持的版本
                /// </summary>
                public int min_support_version { get; set; }

                /// <summary>
                /// 服务端最新版本
                /// </summary>
                public string version_name { get; set; }

                /// <summary>
                /// 下载链接
                /// </summary>
                public string download_url { get; set; }

                /// <summary>
                /// 升级包校验
                /// </summary>
                public string update_md5 { get; set; }

                /// <summary>
                /// 升级包大小
                /// </summary>
                public uint update_size { get; set; }

                /// <summary>
                /// 升级描述信息
                /// </summary>
                public string desc { get; set; }
            }
        }

        /// <summary>
        /// Has the shape of GetDriveAllTokens_RES plus a user block. Its Data has eleven credential
        /// lists and lacks fnos, zspace, jellyfin, guangya and wopan. Each nested type here is its
        /// own type, even where its members match a type there.
        /// </summary>
        public class GetAccountInfo_RES
        {
            public int code { get; set; }
            public string message { get; set; }
            public Data data { get; set; }

            /// <summary>
            /// Adds display_name beside id, mobile and type. It is a separate type from
            /// QRCode_State_RES.Data.User.
            /// </summary>
            public class User
            {
                public string id { get; set; }
                public string mobile { get; set; }
                public string display_name { get; set; }
                public int type { get; set; }
            }

            public class Credentials
            {
                public string server { get; set; }
                public ulong create_time { get; set; }
                public string user_id { get; set; }
                /// <summary>
                /// Signed and unchecked, like the port in GetDriveAllTokens_RES.Credentials, so 0
                /// or a negative value is stored as given.
                /// </summary>
                public int port { get; set; }
                public string username { get; set; }
                public string type { get; set; }
                public string nick_name { get; set; }
                public string token { get; set; }
                public ulong update_time { get; set; }
                public string path { get; set; }
                public string device_id { get; set; }
                public ulong update_timestamp { get; set; }
                public ulong file_timestamp { get; set; }
            }

            public class Webdav_credentials
            {
                public int port { get; set; }
                public ulong update_time { get; set; }
                public bool verify_tls_cert { get; set; }
                public ulong create_time { get; set; }
                public string type { get; set; }
                public string token { get; set; }
                public string nick_name { get; set; }
                public string user_id { get; set; }
                public string path { get; set; }
                public string server { get; set; }
                public string username { get; set; }
                public string scheme { get; set; }
                public string device_id { get; set; }
                public ulong update_timestamp { get; set; }
                public ulong file_timestamp { get; set; }
            }

            public class Ali_credentials
            {
                public string nick_name { get; set; }
                public string avatar { get; set; }
                public ulong create_time { get; set; }
                public string user_id { get; set; }
                public string backup_drive_id { get; set; }
                public string type { get; set; }
                public string token { get; set; }
                public string refresh_token { get; set; }
                public string resource_drive_id { get; set; }
                public ulong expires_time { get; set; }
                public ulong update_time { get; set; }
                public string username { get; set; }
                public string token_type { get; set; }
                public string device_id { get; set; }
                public ulong update_timestamp { get; set; }
                public ulong file_timestamp { get; set; }
            }

            public class Baidu_credentials
            {
                public ulong create_time { get; set; }
                public ulong update_time { get; set; }
                public string type { get; set; }
                public string net_disk_name { get; set; }
                public int vip_level { get; set; }
                public string token { get; set; }
                public string username { get; set; }
                public ulong expires_time { get; set; }
                public string avatar { get; set; }
                public string refresh_token { get; set; }
                public string user_id { get; set; }
                public string device_id { get; set; }
                public ulong update_timestamp { get; set; }
                public ulong file_timestamp { get; set; }
            }

            public class Smb_credentials
            {
                public string server { get; set; }
                public ulong create_time { get; set; }
                public string user_id { get; set; }
                public int port { get; set; }
                public string username { get; set; }
                public string type { get; set; }
                public string nick_name { get; set; }
                public string token { get; set; }
                public ulong update_time { get; set; }
                public string path { get; set; }
                public string device_id { get; set; }
                public ulong update_timestamp { get; set; }
                public ulong file_timestamp { get; set; }
            }
            /// <summary>
            /// Declares no members, so each entry of local_credentials holds nothing, and only the
            /// count is kept.
            /// </summary>
            public class Local_credentials
            {
            }

            public class M139_credentials
            {
                public string type { get; set; }
                public string user_id { get; set; }
                public string username { get; set; }
                public string avatar { get; set; }
                public string token { get; set; }
                public ulong expires_time { get; set; }
                public ulong create_time { get; set; }
                public ulong update_time { get; set; }
                public string m139_device_id { get; set; }
                public string device_id { get; set; }
                public ulong update_timestamp { get; set; }
                public ulong file_timestamp { get; set; }
            }

            public class M123_credentials
            {
                public string type { get; set; }
                public ulong create_time { get; set; }
                public string token_type { get; set; }
                public string token { get; set; }
                public double vip_level { get; set; }
                public ulong expires_time { get; set; }
                public string user_id { get; set; }
                public string avatar { get; set; }
                public string refresh_token { get; set; }
                public ulong update_time { get; set; }
                public string username { get; set; }
                public string device_id { get; set; }
                public ulong update_timestamp { get; set; }
                public ulong file_timestamp { get; set; }
            }

            public class M189_credentials
            {
                public string username { get; set; }
                public ulong expires_time { get; set; }
                public string refresh_token { get; set; }
                public string user_id { get; set; }
                public ulong create_time { get; set; }
                public string token { get; set; }
                public string family_id { get; set; }
                public ulong update_time { get; set; }
                public string type { get; set; }
                public string device_id { get; set; }
                public ulong update_timestamp { get; set; }
                public ulong file_timestamp { get; set; }
            }

            public class M115_credentials
            {
                public string type { get; set; }
                public string user_id { get; set; }
                public string username { get; set; }
                public string token { get; set; }
                public string refresh_token { get; set; }
                public ulong expires_time { get; set; }
                public ulong update_time { get; set; }
                public ulong create_time { get; set; }
                public ulong vip_expire { get; set; }
                public string device_id { get; set; }
                public ulong update_timestamp { get; set; }
                public ulong file_timestamp { get; set; }
            }

            /// <summary>
            /// Declares no members, unlike GetDriveAllTokens_RES.Emby_credentials, so the entries
            /// of emby_credentials here keep no fields from the payload, and only their count
            /// remains.
            /// </summary>
            public class Emby_credentials
            {

            }

            /// <summary>
            /// user and each list are references that are null when their keys are missing, and
            /// nothing here requires any list to be non-empty.
            /// </summary>
            public class Data
            {
                public User user { get; set; }
                public IList<Credentials> credentials { get; set; }
                public IList<Webdav_credentials> webdav_credentials { get; set; }
                public IList<Ali_credentials> ali_credentials { get; set; }
                public IList<Baidu_credentials> baidu_credentials { get; set; }
                public IList<Smb_credentials> smb_credentials { get; set; }
                public IList<Local_credentials> local_credentials { get; set; }
                public IList<M139_credentials> m139_credentials { get; set; }
                public IList<M123_credentials> m123_credentials { get; set; }
                public IList<M189_credentials> m189_credentials { get; set; }
                public IList<Emby_credentials> emby_credentials { get; set; }
                public IList<M115_credentials> m115_credentials { get; set; }
            }
        }
        /// <summary>
        /// A configuration reply: data bundles rule lists, per-provider rate limits, regex strings,
        /// switches and sort rules. The nested sections are references that stay null when their
        /// keys are missing, so a path like data.third_request_rate.m115.qps needs a check at each
        /// step.
        /// </summary>
        public class Get_Config_RES
        {
            public int code { get; set; }
            public string message { get; set; }
            public Data data { get; set; }

            public class Subtitle_translate_rules
            {
                /// <summary>
                /// Stored as text. Turning it into a Regex is left to callers, and a pattern that
                /// fails to parse makes the Regex constructor throw ArgumentException.
                /// </summary>
                public string regex { get; set; }
                public string display { get; set; }

                /// <summary>
                /// Capitalised, unlike its neighbours, so a name-matched key must be spelled the
                /// same way unless the matching ignores case. It reads false when missing.
                /// </summary>
                public bool Default { get; set; }
            }

            /// <summary>
            /// Has the same regex and display pair as Subtitle_translate_rules but no Default flag,
            /// and it is a separate type.
            /// </summary>
            public class Audio_track_translate_rules
            {
                public string regex { get; set; }

                public string display { get; set; }
            }

            public class Alidrive
            {
                public IList<Qps> qps { get; set; }
            }

            /// <summary>
            /// max_request_count and interval are doubles with no unit fixed here. Read as a rate,
            /// 10 requests over an interval of 2 gives 5 per unit, and with an interval of 0 that
            /// double division gives infinity instead of throwing.
            /// </summary>
            public class Qps
            {
                public string path_regex { get; set; }
                public double max_request_count { get; set; }
                public double interval { get; set; }
            }

            /// <summary>
            /// Webdav, Smb, MDrive, Baidu, M115, Wopan and Alidrive each wrap only a qps list. They
            /// share no base type, so a method that takes one cannot take another without copying.
            /// </summary>
            public class Webdav
            {
                public IList<Qps> qps { get; set; }
            }

            public class Smb
            {
                public IList<Qps> qps { get; set; }
            }

            public class MDrive
            {
                public IList<Qps> qps { get; set; }
            }

            public class Baidu
            {
                public IList<Qps> qps { get; set; }
            }

            public class M115
            {
                public IList<Qps> qps { get; set; }
            }

            public class Wopan
            {
                public IList<Qps> qps { get; set; }
            }
            /// <summary>
            /// m123drive is typed MDrive, so a key must match the property name, not the class
            /// name. Each provider slot is null when its key is missing.
            /// </summary>
            public class Third_request_rate
            {
                public Alidrive alidrive { get; set; }
                public Webdav webdav { get; set; }
                public Smb smb { get; set; }
                public MDrive m123drive { get; set; }
                public Baidu baidu { get; set; }
                public M115 m115 { get; set; }
                public Wopan wopan { get; set; }
            }
            /// <summary>
            /// Pairs a list of regex strings with a name. Neither the list nor the name is checked,
            /// and an empty or null list matches nothing until callers decide otherwise.
            /// </summary>
            public class Public_webdav_regex
            {
                public IList<string> regex { get; set; }
                public string name { get; set; }
            }

            public class M189_regex
            {
                public string login_success { get; set; }
            }

            /// <summary>
            /// display_interval_days and total_close_times are unsigned counts that read 0 when
            /// missing. Nothing here relates them to each other.
            /// </summary>
            public class Me_tab_banner
            {
                public string url { get; set; }
                public ulong display_interval_days { get; set; }
                public ulong total_close_times { get; set; }
            }

            /// <summary>
            /// Every member is a string, so any check against them is a text comparison.
            /// </summary>
            public class M115_error
            {
                public string refresh_token_failed { get; set; }
                public string access_token_invalid { get; set; }
                public string account_takeover { get; set; }
                public string refresh_frequently { get; set; }
            }

            /// <summary>
            /// Movie, Series, Other and Category each carry only name and key, but they are
            /// separate types. Emby_sort_rule reuses Movie and Series and adds Boxset and Folder,
            /// which have the same shape.
            /// </summary>
            public class Movie
            {
                public string name { get; set; }
                public string key { get; set; }
            }

            public class Series
            {
                public string name { get; set; }
                public string key { get; set; }
            }

            public class Other
            {
                public string name { get; set; }
                public string key { get; set; }
            }

            public class Category
            {
                public string name { get; set; }
                public string key { get; set; }
            }

            public class Sort_rule
            {
                public IList<Movie> movie { get; set; }
                public IList<Series> series { get; set; }
                public IList<Other> other { get; set; }
                public IList<Category> category { get; set; }
            }

            /// <summary>
            /// Holds only an m115 field, an unsigned count that reads 0 when missing.
            /// </summary>
            public class Request_page_max_count
            {
                public ulong m115 { get; set; }
            }
            public class Boxset
            {
                public string name { get; set; }
                public string key { get; set; }
            }

            public class Folder
            {
                public string name { get; set; }
                public string key { get; set; }
            }
            public class Emby_sort_rule
            {
                public IList<Movie> movie { get; set; }
                public IList<Series> series { get; set; }
                public IList<Boxset> boxset { get; set; }
                public IList<Folder> folder { get; set; }
            }

            /// <summary>
            /// Every member is a string, so codes are matched as text, and a numeric code must
            /// first become a string, so that 1 compares as "1".
            /// </summary>
            public class M115_error_code
            {
                public string code_verifier_length_error { get; set; }
                public string code_verifier_verify_error { get; set; }
                public string refresh_token_error { get; set; }
                public string refresh_token_invalid { get; set; }
                public string refresh_token_expire { get; set; }
                public string refresh_token_verify_fail { get; set; }
                public string access_token_refresh_fail { get; set; }
                public string access_token_format_error { get; set; }
                public string access_token_sign_verify_error { get; set; }
                public string access_token_invalid { get; set; }
                public string access_token_verify_fail { get; set; }
                public string access_token_refresh_frequently { get; set; }

                public string authorization_too_many_device { get; set; }
            }

            public class Baike_id
            {
                public string series_duplicate_episode { get; set; }
            }
            /// <summary>
            /// rule and kernel are both free strings. Nothing here limits kernel to a known set or
            /// checks how rule is written.
            /// </summary>
            public class Emby_player_kernel_rule
            {
                public string rule { get; set; }

                public string kernel { get; set; }
            }


            /// <summary>
            /// Mixes scalars, lists, nested sections and four values typed object:
            /// emby_genres_mapping, emby_area_mapping, emby_prompt_mapping and direct_ip. The
            /// object type leaves their shape open, so callers must test the runtime type before
            /// using them.
            /// </summary>
            public class Data
            {
                public string tv_login_qrcode_regex { get; set; }
                public string tv_feedback_qrcode_regex { get; set; }
                /// <summary>
                /// Unsigned, with no unit fixed here, so it reads 0 when missing.
                /// </summary>
                public ulong oom_reserved_memory { get; set; }
                public IList<Subtitle_translate_rules> subtitle_translate_rules { get; set; }
                public IList<Audio_track_translate_rules> audio_track_translate_rules { get; set; }
                public Third_request_rate third_request_rate { get; set; }
                public IList<string> video_extension { get; set; }
                public IList<Public_webdav_regex> public_webdav_regex { get; set; }
                /// <summary>
                /// The disable_ and enable_ switches are plain bools, so a missing key reads as
                /// false: a disable_ switch then reads as not disabled, and an enable_ switch as
                /// not enabled.
                /// </summary>
                public bool disable_add_webdav { get; set; }
                public IList<string> public_webdav_blacklist { get; set; }
                public string decoder_ignore_profile { get; set; }
                public ulong pending_scrape_expire_time { get; set; }
                public string decoder_score_list { get; set; }
                public IList<string> visitor_description { get; set; }
                /// <summary>
                /// A signed int with no range check, 0 when missing.
                /// </summary>
                public int visitor_credential_limit_count { get; set; }
                public bool enable_oneclick_login { get; set; }
                public IList<string> font_download_info { get; set; }
                public M189_regex m189_regex { get; set; }
                public bool disable_add_emby { get; set; }
                public bool disable_emby_media { get; set; }
                public object emby_genres_mapping { get; set; }
                public object emby_area_mapping { get; set; }
                public object emby_prompt_mapping { get; set; }
                public bool disable_add_m189 { get; set; }
                public Me_tab_banner me_tab_banner { get; set; }
                public M115_error m115_error { get; set; }
                public Sort_rule sort_rule { get; set; }
                public Request_page_max_count request_page_max_count { get; set; }
                public Emby_sort_rule emby_sort_rule { get; set; }
                public M115_error_code m115_error_code { get; set; }
                public object direct_ip { get; set; }
                public Baike_id baike_id { get; set; }
                public string m115_login_method { get; set; }
                public string m189_login_method { get; set; }
                public bool enable_ffp_player { get; set; }
                public IList<Emby_player_kernel_rule> emby_player_kernel_rule { get; set; }
                public bool shence_log_upload_switch { get; set; }
                /// <summary>
                /// Reads 0 when missing. Query_Homepage_Album_Param.page_size is also an int, so
                /// the value can be copied across without conversion.
                /// </summary>
                public int albums_page_size { get; set; }
                public SkillsDownloadInfo win_skills_download_info { get; set; }
                public IList<string> win_supported_agents { get; set; }

            }

            /// <summary>
            /// min_app_version is a uint while UpdateConfig_RES keeps its versions as ints, so
            /// comparing them needs a cast, and a negative int cast to uint wraps to a large value.
            /// </summary>
            public class SkillsDownloadInfo
            {
                public string version { get; set; }

                public string url { get; set; }

                public string md5 { get; set; }

                public uint min_app_version { get; set; }
            }

        }

        /// <summary>
        /// A per-user settings reply made of plain bool switches that read false when missing, plus
        /// one nested EmbyRefreshConfig reference that stays null when absent.
        /// </summary>
        public class Get_UserConfig_RES
        {
            public int code { get; set; }
            public string message { get; set; }
            public Data data { get; set; }

            public class Data
            {
                public bool auto_skip_switch { get; set; }

                public bool enable_cdn_domain_optimize { get; set; }

                /// <summary>
                /// emby是否需要刷新
                /// </summary>
                public EmbyRefreshConfig emby_refresh_config { get; set; }

                public bool playback_cache_enabled_by_default { get; set; }

                public bool auto_feedback_switch { get; set; }
                public bool launch_auto_feedback_switch { get; set; }
                public bool disable_bmh_cli { get; set; }

            }

            /// <summary>
            /// interval is an int with no unit fixed here. list holds entries keyed by
            /// credential_user_id, and nothing here prevents two entries for the same id.
            /// </summary>
            public class EmbyRefreshConfig
            {
                public List<EmbyList> list { get; set; }

                public int interval { get; set; }
            }

            /// <summary>
            /// support_platforms is a List of free strings, null when the key is missing, and it is
            /// not checked against any fixed set.
            /// </summary>
            public class EmbyList
            {
                public string credential_user_id { get; set; }

                public List<string> support_platforms { get; set; }
            }

        }
        /// <summary>
        /// order_by and sort_order are free strings, so their allowed values are not enforced here.
        /// </summary>
        public class Query_EmbySortRule_RES
        {
            public int code { get; set; }
            public string message { get; set; }
            public Data data { get; set; }

            public class Data
            {
                public string order_by { get; set; }
                public string sort_order { get; set; }
            }
        }
        /// <summary>
        /// The user_list entries carry is_ascending as a plain bool, while
        /// Query_AlbumDetailInfo_RES.AlbumInfo holds it as bool?, so copying from the latter needs
        /// a value for null, such as ?? false.
        /// </summary>
        public class Query_AlbumsList_RES
        {
            public int code { get; set; }
            public string message { get; set; }
            public Data data { get; set; }

            public class Data
            {
                public List<AlbumInfo> user_list { get; set; }
            }

            public class AlbumInfo
            {
                public string album_id { get; set; }
                public bool is_ascending { get; set; }
                public string album_type { get; set; }
                public string sort_type { get; set; }
                public string album_name { get; set; }
                /// <summary>
                /// Named credential_id, in the singular, while the album and search entries use
                /// credentials_id, so a copy between them must map the names by hand.
                /// </summary>
                public string credential_id { get; set; }
                public string item_id { get; set; }
            }
        }
        /// <summary>
        /// data.general_albums is a list of album groups, each with a name, a type, an id, a count
        /// and its own list of entries. The entry type holds album fields and item fields together.
        /// </summary>
        public class Query_AlbumDetailInfo_RES
        {
            public int code { get; set; }
            public string message { get; set; }
            public Data data { get; set; }

            public class Data
            {
                public List<General_albums> general_albums { get; set; }
            }

            public class AlbumInfo
            {
                public string id { get; set; }
                public int media_type { get; set; }
                public string media_id { get; set; }
                public string name { get; set; }
                public string player_title { get; set; }
                public string session_title { get; set; }
                public string session_subtitle { get; set; }
                public IList<Base_File_Info> files { get; set; }
                public Base_File_Info file { get; set; }
                public ulong update_time { get; set; }
                public string poster_image { get; set; }
                public string poster_image_fallback { get; set; }
                public string tmdb_id { get; set; }
                public string collection_id { get; set; }
                /// <summary>
                /// Names this reply's own nested Last_played, which is separate from
                /// Albums_RES.Last_played even though both hold season and episode.
                /// </summary>
                public NtHelperRecord.Query_AlbumDetailInfo_RES.Last_played last_played { get; set; }
                public string title { get; set; }
                public string background_image { get; set; }
                public string subtitle { get; set; }
                public string vote { get; set; }
                public int type { get; set; }
                public string album_name { get; set; }
                public string album_type { get; set; }
                public string album_id { get; set; }
                public string sort_type { get; set; }
                /// <summary>
                /// is_ascending and source are nullable here, so a missing key stays null instead
                /// of reading as false or 0.
                /// </summary>
                public bool? is_ascending { get; set; }
                public int? source { get; set; }
                public string credentials_id { get; set; }
                public string item_id { get; set; }
            }

            public class Last_played
            {
                public int season { get; set; }
                public int episode { get; set; }
            }
            /// <summary>
            /// Has the same members as Albums_RES.Data but is a separate type, and count is not
            /// derived from list.
            /// </summary>
            public class General_albums
            {
                public string album_name { get; set; }
                public string album_type { get; set; }
                public string album_id { get; set; }
                public int count { get; set; }
                public List<AlbumInfo> list { get; set; }
            }
        }
        /// <summary>
        /// Uses the same album_id, album_name, album_type, sort_type and is_ascending names as
        /// Query_AlbumsList_RES.AlbumInfo, all with matching types, so one can be filled from the
        /// other member by member. page_size stays 0 unless set.
        /// </summary>
        public class Query_Homepage_Album_Param
        {
            public string album_id { get; set; }
            public string album_name { get; set; }
            public string album_type { get; set; }
            public string sort_type { get; set; }
            public bool is_ascending { get; set; }
            public int page_size { get; set; }
        }
        /// <summary>
        /// Home page and recently played files, with the shape of Base_File_Info.
        /// </summary>
        public class Evtavo_HomePage_RES
        {
            /// <summary>
            /// The outer class has no properties of its own, only these two nested subclasses, so
            /// an instance of it holds nothing.
            /// </summary>
            public class File : Base_File_Info { }
            public class Drive_path_info : Drive_Path_Info { }
        }
        /// <summary>
        /// Follows the same pattern as Evtavo_HomePage_RES, with the file subclass named Files. The
        /// two sets are distinct types even though each adds nothing to its base.
        /// </summary>
        public class Recent_Playing_RES
        {
            public class Files : Base_File_Info { }
            public class Drive_path_info : Drive_Path_Info { }
        }

        /// <summary>
        /// Values of QRCode_State_RES.Data.state, as its comment lists them: waiting for a scan,
        /// scanned and waiting for the phone's confirmation, confirmed (signed in), expired.
        /// </summary>
        public static class QRCodeState
        {
            /// <summary>
            /// These are const strings, so == compares them ordinally and case-sensitively:
            /// "Wait_Scan" does not equal waitscan.
            /// </summary>
            public const string waitscan = "wait_scan";
            public const string scanning = "scanning";
            /// <summary>
            /// The name is confirm but the value is "confirmed", so code that compares by value
            /// must use the constant, not its name.
            /// </summary>
            public const string confirm = "confirmed";
            public const string expired = "expired";
        }

        /// <summary>
        /// Album query values of the film page; the code does not show them.
        /// </summary>
        public const string ksSyncResZone = "";
        /// <summary>
        /// A const, so each caller compiles its value in, and changing it means rebuilding every
        /// assembly that uses it.
        /// </summary>
        public const string ksSyncNodeId = "";

        /// <summary>
        /// An int-backed enum, so matching a reply's int code needs a cast, as in code ==
        /// (int)EmQueryRespState.UnLoggedState. Casting an unlisted code such as 0 to this enum
        /// succeeds and gives a value with no name.
        /// </summary>
        public enum EmQueryRespState
        {
            UnLoggedState = 10011,
            NeedUpdateState = 10019,
        }
    }
}
