/*
 * Sets up an HttpClient that decompresses responses and adds a default user-agent header, plus
 * static helpers that turn numbers into display text. Each client constructor builds or adjusts an
 * HttpClientHandler and wraps it in UserAgentHandler, so every request passes through that handler
 * first. The Humanizer helpers format millisecond or TimeSpan durations, scale byte counts into
 * size units, split slash-separated paths, build a source label, pick a resolution tier and
 * combine watched and total times. Their literal text comes from StringPool.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Resources;
using XamlBindings;

namespace Evtavo.Helpers;

public class EvtavoHttpClient : HttpClient
{
    /// <summary>
    /// The fresh handler is owned by the wrapping UserAgentHandler, which disposes it when the
    /// client is disposed.
    /// </summary>
    public EvtavoHttpClient()
        : base(WrapHandler(CreateHandler()))
    {
    }

    /// <summary>
    /// The caller's handler instance is changed in place: decompression flags are added to whatever
    /// it already had.
    /// </summary>
    public EvtavoHttpClient(HttpClientHandler handler)
        : base(WrapHandler(CreateHandlerInternal(handler)))
    {
    }

    /// <summary>
    /// disposeHandler governs the wrapping UserAgentHandler, and disposing a DelegatingHandler also
    /// disposes its inner handler.
    /// </summary>
    public EvtavoHttpClient(HttpClientHandler handler, bool disposeHandler)
        : base(WrapHandler(CreateHandlerInternal(handler)), disposeHandler)
    {
    }

    private sealed class UserAgentHandler : DelegatingHandler
    {
        /// <summary>
        /// The user agent is computed once, on the first request. An exception from AppInfo is
        /// swallowed and the pooled fallback is cached instead, so it is never retried.
        /// </summary>
        private static readonly Lazy<string> LazyUa = new(() =>
        {
            try
            {
                return AppInfo.GetUserAgent();
            }
            catch
            {
                return StringPool.GetString11();
            }
        });

        public UserAgentHandler(HttpMessageHandler inner)
            : base(inner)
        {
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // An explicitly set header on the request wins, because the default is added only when
            // the header is absent. TryAddWithoutValidation skips header-format parsing of the
            // value.
            if (!request.Headers.Contains(StringPool.GetString1707()))
            {
                request.Headers.TryAddWithoutValidation(StringPool.GetString1707(), LazyUa.Value);
            }
            return base.SendAsync(request, cancellationToken);
        }
    }

    private static HttpClientHandler CreateHandler()
    {
        return new HttpClientHandler
        {
            AutomaticDecompression = DecompressionMethods.All
        };
    }

    private static HttpClientHandler CreateHandlerInternal(HttpClientHandler handler)
    {
        // The OR keeps any flags the caller set and adds the full set.
        handler.AutomaticDecompression |= DecompressionMethods.All;
        return handler;
    }

    private static HttpMessageHandler WrapHandler(HttpClientHandler inner)
    {
        return new UserAgentHandler(inner);
    }
}

public static class Humanizer
{
    public static TimeSpan ToTimeSpan(double value)
    {
        // Negative, NaN (every comparison is false) and overlarge values map to Zero instead of
        // reaching FromMilliseconds, which would throw.
        if (value >= 0 && value < TimeSpan.MaxValue.TotalMilliseconds)
        {
            return TimeSpan.FromMilliseconds(value);
        }

        return TimeSpan.Zero;
    }

    public static ulong ToUnixTimestamp(this DateTime value)
    {
        // Whole milliseconds since 1970-01-01 UTC, with the fraction truncated. For example,
        // 1970-01-01 00:00:01.5 UTC gives 1500. A value of Unspecified kind is treated as local
        // time before conversion.
        return (ulong)value.ToUniversalTime().Subtract(new DateTime(1970, 1, 1)).TotalMilliseconds;
    }

    public static string ToDuration(double value)
    {
        // If the value is negative or too large, you have to constrain the range
        var time = TimeSpan.Zero;
        if (value >= 0 && value < TimeSpan.MaxValue.TotalMilliseconds)
        {
            time = TimeSpan.FromMilliseconds(value);
        }

        return ToDuration(time);
    }

    /// <summary>
    /// A negative span is printed as a pooled prefix plus its absolute value. Total hours are not
    /// wrapped into days.
    /// </summary>
    public static string ToDuration(TimeSpan duration)
    {
        var isNegative = duration < TimeSpan.Zero;
        var duration2 = isNegative ? -duration : duration;

        // The cast truncates, so 1.99 hours gives 1 and takes the hours format. Anything under one
        // hour uses the shorter single-format branch.
        var hours = (long)duration2.TotalHours;
        var prefix = isNegative ? StringPool.GetString1() : string.Empty;
        if (hours > 0)
        {
            return $"{prefix}{hours.ToString(StringPool.GetString1856())}{StringPool.GetString1747()}{duration2.ToString(StringPool.GetString1857())}{StringPool.GetString1747()}{duration2.ToString(StringPool.GetString1858())}";
        }

        return $"{prefix}{duration2.ToString(StringPool.GetString1859())}";
    }

    /// <summary>
    /// Unlike ToDuration, the hours part is included even when it is zero.
    /// </summary>
    public static string ToDuration3(TimeSpan duration)
    {
        var isNegative = duration < TimeSpan.Zero;
        var duration2 = isNegative ? -duration : duration;
        var hours = (long)duration2.TotalHours;
        var prefix = isNegative ? StringPool.GetString1() : string.Empty;
        return $"{prefix}{hours.ToString(StringPool.GetString1856())}{StringPool.GetString1747()}{duration2.ToString(StringPool.GetString1857())}{StringPool.GetString1747()}{duration2.ToString(StringPool.GetString1858())}";
    }

    public static string ToDuration4(TimeSpan duration)
    {
        // Hours is the 0–23 component, not the total, so 24h30m has Hours 0 and takes the short
        // branch. A negative span also takes it.
        if (duration.Hours <= 0)
        {
            return $"{duration.ToString(StringPool.GetString1857())}{StringPool.GetString1747()}{duration.ToString(StringPool.GetString1858())}";
        }

        return $"{duration.ToString(StringPool.GetString1860())}{StringPool.GetString1747()}{duration.ToString(StringPool.GetString1857())}{StringPool.GetString1747()}{duration.ToString(StringPool.GetString1858())}";
    }

    public static string ToDuration4(double value)
    {
        // Negative or out-of-range input becomes a zero span.
        return ToDuration4(ToTimeSpan(value));
    }

    public static string ToDuration2(double value)
    {
        if (value < 0)
        {
            return StringPool.GetString1();
        }

        if ((double)0 == value)
        {
            return StringPool.GetString1861();
        }

        int hr = 0, min = 0;
        double sec = 0;
        // Input is seconds. Hours and minutes come from the truncated int, but sec keeps the
        // fraction. For example, 3725.5 gives hr 1, min 2 and sec 5.5.
        hr = (int)value / (3600);
        min = (int)value % 3600 / 60;
        sec = value % 60;

        // Parts below one are left out, so 0.5 returns only the initial pooled string. Separators
        // are added only between parts that are present.
        string timeline = StringPool.GetString5();
        if (hr >= 1)
        {
            timeline = timeline + $"{hr}{StringPool.GetString1862()}";
        }
        if (min >= 1)
        {
            if (hr >= 1)
                timeline = timeline + StringPool.GetString3(); ;
            timeline = timeline + $"{min}{StringPool.GetString1863()}";
        }
        if (sec >= 1.0)
        {
            if (hr >= 1 || min >= 1)
                timeline = timeline + StringPool.GetString3(); ;
            timeline = timeline + $"{sec}{StringPool.GetString1574()}";
        }

        return timeline;
    }

    public static string ByteConversionGBMBKB(ulong KSize)
    {
        if (0 == KSize)
        {
            return StringPool.GetString5();
        }

        const int GB = 1024 * 1024 * 1024; //定义GB的计算常量
        const int MB = 1024 * 1024; //定义MB的计算常量
        const int KB = 1024;  //定义KB的计算常量
        // Integer division selects the largest unit that is at least one. For example, 1536 takes
        // the KB branch and shows 1.5, while 1048575 rounds to 1024 and still uses the KB suffix.
        if (KSize / GB >= 1) //如果当前GB的计算常量能计算出M
        {

            return (Math.Round((float)KSize / GB, 2)).ToString() + StringPool.GetString1864();
        }
        else if (KSize / MB >= 1) //如果当前MB的计算常量能计算出M
        {
            return (Math.Round((float)KSize / MB, 2)).ToString() + StringPool.GetString1865();
        }
        else if (KSize / KB >= 1) //如果当前KB的计算常量能计算出M
        {
            return (Math.Round((float)KSize / KB, 2)).ToString() + StringPool.GetString1866();
        }
        else
        {
            return KSize.ToString() + StringPool.GetString1867();
        }
    }

    public static void SplitFileSrcPath(in string path, out string dirPath, out string fileName)
    {
        if (string.IsNullOrEmpty(path))
        {
            dirPath = fileName = string.Empty;
            return;
        }

        // Only '/' is a separator. "a/b/c.txt" gives "a/b" and "c.txt", and a trailing slash gives
        // an empty fileName.
        int index = path.LastIndexOf('/');
        if (index != -1)
        {
            dirPath = path.Substring(0, index);
            fileName = path.Substring(index + 1);
            return;

        }

        dirPath = StringPool.GetString5();
        fileName = path;
    }

    public static string GetFileSrcInfo(string driveType, string userName, string filePath)
    {
        var szDriveName = NetDiskHelper.GetNetDiskShowName(driveType);
        // With no drive name, no separator is added. String concatenation treats a null name as
        // empty.
        if (!string.IsNullOrEmpty(szDriveName))
        {
            szDriveName += StringPool.GetString184();
        }
        if (!string.IsNullOrEmpty(userName))
        {
            szDriveName = szDriveName + userName + StringPool.GetString1868();
        }

        szDriveName = szDriveName + filePath + StringPool.GetString1673();
        return szDriveName;
    }

    public static string GetFormatResolution(uint width, uint height)
    {
        // Comparing the long and short sides makes portrait and landscape equal: 1080x1920 lands
        // in the second tier. Upper bounds make very large sizes such as 8000x100 fall through to
        // the last label.
        var srcMax = Math.Max(width, height);
        var srcMin = Math.Min(width, height);
        if ((srcMax >= 3840 && srcMax < 7680) || (srcMin >= 2160 && srcMin < 4320))
        {
            return StringPool.GetString1869();
        }
        else if ((srcMax >= 1920 && srcMax < 3840) || (srcMin >= 1080 && srcMin < 2160))
        {
            return StringPool.GetString1870();
        }
        else if ((srcMax >= 1280 && srcMax < 1920) || (srcMin >= 720 && srcMin < 1080))
        {
            return StringPool.GetString1871();
        }
        return StringPool.GetString1872();
    }

    public static string GetVideoTimeSpanText(TimeSpan watchedDuration, TimeSpan totalDuration)
    {
        // A zero total drops the total part and shows a pooled prefix with the watched time only.
        if (0 != totalDuration.TotalMicroseconds)
        {
            return Humanizer.ToDuration(watchedDuration) + StringPool.GetString1673() + Humanizer.ToDuration(totalDuration);
        }
        else
        {
            return StringPool.GetString1873() + Humanizer.ToDuration(watchedDuration);
        }
    }
}
