/*
 * Hides an element when a time string represents zero. It takes the part before any '/', keeps
 * only digits and colons, and collapses if nothing remains or only zeros and colons remain.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using System;
using System.Linq;

namespace Evtavo.Converters
{
    public class TimeSpanZeroToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            // Non-string values, including a boxed TimeSpan, always collapse, as do
            // whitespace-only strings.
            if (!(value is string timeString) || string.IsNullOrWhiteSpace(timeString))
                return Visibility.Collapsed;

            // 提取斜杠之前的时间部分（如有斜杠），否则全部为时间
            string timePart = timeString.Contains('/') ? timeString.Split('/')[0] : timeString;

            // 只保留数字和冒号
            string numericPart = System.Text.RegularExpressions.Regex.Replace(timePart, @"[^\d:]", "");

            // For example, "00:00 / 03:25" reduces to "00:00" and collapses, while "00:01/03:25"
            // becomes "00:01" and shows. "--:--" leaves an empty string and collapses.
            if (string.IsNullOrEmpty(numericPart) || numericPart.All(c => c == '0' || c == ':'))
                return Visibility.Collapsed;
            else
                return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            throw new NotImplementedException();
        }
    }
}
