/*
 * Parses the process command line once, on first use of the class, and exposes a silent-mode flag
 * and optional link data. The static constructor replaces the initializer's default options with
 * the result of ParseCommandLineArgs. GetShorter and IsSilentMode only read that stored result.
 */
using System.Text.Json;
using System.Text;
using clr.wrapper;

namespace Evtavo.Helpers
{
    /// <summary>
    /// 命令行参数帮助类，用于获取和解析应用程序启动时传入的命令行参数
    /// </summary>
    public class CommandLineHelper
    {
        // 私有静态字段，存储解析后的命令行参数，静态初始化确保全局唯一解析
        private static readonly CommandLineOptions _parsedData = new CommandLineOptions();

        /// <summary>
        /// 获取分享数据（在静态构造时已同步解析）
        /// </summary>
        /// <returns>包含长链接和短链接的数据，如果不存在则返回null</returns>
        public static ShorterData GetShorter()
        {
            // 直接返回已解析的数据，如果解析失败或数据不完整则返回null
            return _parsedData.Shorter;
        }

        /// <summary>
        /// 检查是否通过控制台参数指定了静默模式
        /// </summary>
        public static bool IsSilentMode => _parsedData.SilentMode;

        /// <summary>
        /// 静态构造函数，在类第一次被访问时自动执行
        /// 负责解析和解码命令行参数
        /// </summary>
        static CommandLineHelper()
        {
            // 静态初始化默认值（已在字段声明处完成）
            _parsedData = ParseCommandLineArgs(Environment.GetCommandLineArgs());
        }


        /// <summary>
        /// 解析命令行参数（同步方法）
        /// </summary>
        /// <param name="args">命令行参数数组</param>
        /// <returns>解析结果</returns>
        private static CommandLineOptions ParseCommandLineArgs(string[] args)
        {
            var data = new CommandLineOptions();

            // 处理参数，分离静默模式参数和其他参数
            var processedArgs = new List<string>();

            // 首先添加程序路径（args[0]）
            if (args.Length > 0)
            {
                processedArgs.Add(args[0]);
            }

            // 然后处理其他参数
            for (int i = 1; i < args.Length; i++)
            {
                // A silent switch may appear at any position after the program path and in any
                // letter case. It is removed so that the payload's position does not depend on it.
                // Example: "app.exe -SILENT abc" sets SilentMode and leaves ["app.exe", "abc"].
                if (args[i].Equals("/silent", StringComparison.OrdinalIgnoreCase) ||
                    args[i].Equals("-silent", StringComparison.OrdinalIgnoreCase))
                {
                    data.SilentMode = true;
                }
                else
                {
                    processedArgs.Add(args[i]);
                }
            }

            // 现在处理剩余的参数
            if (processedArgs.Count < 2)
            {
                // With nothing beyond the program path, Shorter stays null while SilentMode keeps
                // any value set above.
                return data;
            }

            // Only the first remaining argument is decoded; any further ones are ignored.
            try
            {
                // processedArgs[1] 为Base64编码的JSON参数
                byte[] jsonBytes = Convert.FromBase64String(processedArgs[1]);

                // 将字节数组转换为UTF-8字符串
                string jsonString = Encoding.UTF8.GetString(jsonBytes);

                using (JsonDocument document = JsonDocument.Parse(jsonString))
                {
                    JsonElement root = document.RootElement;
                    // Both properties must exist and be JSON strings; otherwise Shorter stays null
                    // and no error is raised.
                    if (root.TryGetProperty("longlink", out var longlinkElement) &&
                        longlinkElement.ValueKind == JsonValueKind.String &&
                        root.TryGetProperty("shortlink", out var shortlinkElement) &&
                        shortlinkElement.ValueKind == JsonValueKind.String)
                    {
                        
                        string longString = longlinkElement.GetString();
                        string shortString = shortlinkElement.GetString();
                        data.Shorter = new ShorterData(longString, shortString);
                    }
                }
            }
            catch
            {
                // Invalid Base64 or JSON lands here. The options object is still returned, so a
                // silent switch found earlier is kept.
                Console.WriteLine("解码参数失败，使用默认值");
            }

            return data;
        }
        // 内部类用于存储和管理解析后的命令行参数
        private class CommandLineOptions
        {
            /// <summary>
            /// Stays null until a payload with both links parses.
            /// </summary>
            public ShorterData Shorter = null;
            // 指示是否通过控制台参数指定了静默模式
            public bool SilentMode = false;
        }
    }
}
