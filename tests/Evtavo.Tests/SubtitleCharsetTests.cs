/*
 * Checks that FileCharsetConvertHelper.Convert rewrites a GB18030-encoded subtitle file as UTF-8
 * without a byte order mark, and that the output reads back as exactly the text that was written.
 */
using System.Text;
using Evtavo.Core.Helpers;
using Xunit;

namespace Evtavo.Tests;

public class SubtitleCharsetTests
{
    [Fact]
    public void Gb18030SubtitleIsRewrittenAsUtf8()
    {
        // .NET Core has no GB18030 built in, so GetEncoding("GB18030") below would throw without
        // this provider.
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        var dir = Directory.CreateTempSubdirectory().FullName;
        var input = Path.Combine(dir, "in.srt");
        var output = Path.Combine(dir, "out.srt");
        var text = string.Concat(Enumerable.Repeat("1\n00:00:01,000 --> 00:00:02,000\n你好，世界。这是一个中文字幕文件。\n\n", 20));
        File.WriteAllText(input, text, Encoding.GetEncoding("GB18030"));

        Assert.True(FileCharsetConvertHelper.Convert(input, output, new UTF8Encoding(false)));
        Assert.Equal(text, File.ReadAllText(output, Encoding.UTF8));
    }
}
