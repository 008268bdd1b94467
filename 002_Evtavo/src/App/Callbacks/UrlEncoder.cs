/*
 * Percent-encodes text for URL parts and decodes Base64 text to a string. Every public encoder
 * passes its text to Encode along with the set of characters that may stay literal. Encode turns
 * the text into UTF-8 bytes, copies allowed ASCII bytes and writes every other byte as %XX in
 * upper-case hex. PathSegmentChars and QueryValueChars are the same set as UnreservedChars, and
 * FragmentChars adds only characters already in it. DecodeBase64 logs and returns an empty string
 * when the input cannot be decoded.
 */
using System.Text;

namespace App.Callbacks
{
    class UrlEncoder
    {
        private static readonly string UnreservedChars = "-_.!~*'()1234567890ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
        private static readonly string PathSegmentChars = UnreservedChars;
        private static readonly string QueryValueChars = PathSegmentChars;
        /// <summary>
        /// The letters, '-' and '_' appear twice, which the HashSet below ignores.
        /// </summary>
        private static readonly string FragmentChars = UnreservedChars + "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz-_";

        public static string EncodeUnreserved(string text)
        {
            return Encode(text, UnreservedChars);
        }

        public static string EncodePathSegment(string text)
        {
            return Encode(text, PathSegmentChars);
        }

        /// <summary>
        /// Encodes each segment of the path on its own, so the '/' between them stays.
        /// </summary>
        public static string EncodePath(string path)
        {
            // Example: "a b/c" splits into "a b" and "c" and yields "a%20b/c". A leading '/' gives
            // an empty first segment, so "/x" stays "/x".
            return string.Join("/", path.Split('/').Select(EncodePathSegment));
        }

        public static string EncodeQueryValue(string text)
        {
            return Encode(text, QueryValueChars);
        }

        public static string EncodeFragment(string text)
        {
            return Encode(text, FragmentChars);
        }

        // 转换主程序
        private static string Encode(string text, string allowedChars)
        {
            // 将UTF8字符串字节化，判断是否在允许的字符集内，否则转换为16进制
            HashSet<char> allowed = new HashSet<char>(allowedChars);
            StringBuilder builder = new StringBuilder();

            // 每判断一位则继续
            foreach (var b in Encoding.UTF8.GetBytes(text))
            {
                // Bytes above 127 belong to multi-byte UTF-8 sequences, so each one is encoded
                // separately: "é" is C3 A9 and becomes "%C3%A9".
                if (b <= 127 && allowed.Contains((char)b)) // 属于允许的字符，原样保留
                {
                    builder.Append((char)b);
                }
                else // 转为百分号编码
                {
                    builder.AppendFormat("%{0:X2}", b);
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// 通过Base64解码方式将base64编码解密成UTF8编码字符串
        /// </summary>
        /// <param name="text">base64编码的字符串</param>
        /// <returns>UTF8编码的字符串</returns>
        public static string DecodeBase64(string text)
        {
            string result = string.Empty;
            try
            {
                // 将Base64编码解码为字节。
                var data = Convert.FromBase64String(text);

                // 将解码后的数据转换为UTF8字符串。
                result = Encoding.UTF8.GetString(data);
            }
            catch
            {
                Evtavo.Services.LogService.Log(
                    "Base64 解码失败: " + text,
                    "",
                    "UrlEncoder",
                    51);
            }
            // On null or malformed Base64 the catch leaves result empty, so callers get "" rather
            // than an exception.
            return result;
        }
    }
}
