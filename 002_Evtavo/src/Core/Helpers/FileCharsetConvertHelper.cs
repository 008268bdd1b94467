/*
 * Rewrites a text file in another encoding. Ude reads the whole input stream to detect its
 * charset. If detection gives no name, Convert returns false and writes nothing. If the detected
 * encoding is the target, the file is copied; otherwise the text is read with the detected
 * encoding and written out with the target one.
 */
using System;
using System.Text;
using System.IO;
using Ude;

namespace Evtavo.Core.Helpers
{
    public static class FileCharsetConvertHelper
    {
        private static bool isRegisteProvider = false;

        public static bool Convert(string inputpath, string outputpath, Encoding DestEncoding)
        {
            if (!isRegisteProvider)
            {
                // The flag is set first so that the code-page provider, which lets
                // Encoding.GetEncoding resolve legacy charset names on .NET, is registered only on
                // the first call.
                isRegisteProvider = true;
                //ude库兼容代码
                Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            }

            using (FileStream fs = File.OpenRead(inputpath))
            {
                // 用Ude判断文件编码
                CharsetDetector Cdet = new CharsetDetector();
                Cdet.Feed(fs);
                Cdet.DataEnd();
                if (Cdet.Charset != null)
                {
                    // 得到文件当前编码
                    Encoding CurrentEncoding = Encoding.GetEncoding(Cdet.Charset);
                    if (CurrentEncoding == DestEncoding)
                    {
                        // 编码相同不需要转换，拷贝文件，简便操作
                        File.Copy(inputpath, outputpath);
                        return true;
                    }
                    using (StreamReader Temp_sr = new StreamReader(inputpath, CurrentEncoding))
                    {
                        // 读取整个文件
                        string Context = Temp_sr.ReadToEnd();
                        using (StreamWriter Temp_sw = new StreamWriter(outputpath, false, DestEncoding))
                        {
                            // 转换成目标编码，写入文件
                            Temp_sw.Write(Context);
                            return true;
                        }
                    }
                }
            }

            return false;
        }

    }
}
