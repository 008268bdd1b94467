/*
 * Picks one of two margins from a pipe-separated converter parameter, choosing by the bound
 * boolean, and parses the chosen text into a Thickness.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using System;

namespace Evtavo.Converters
{
    public class BoolToMarginConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            // Null and non-bool values count as false, so they select the second margin.
            bool boolValue = value is bool v && v;
            // With no string parameter, the fallback "16" has no pipe and splits into one part, so
            // the result is a zero Thickness. For example, "8|0,4" gives 8 on every side when true
            // and horizontal 0, vertical 4 when false.
            var parts = (parameter as string ?? "16").Split('|');
            if (parts.Length != 2) return new Thickness(0);
            string marginParam = boolValue ? parts[0] : parts[1];
            return ParseMargin(marginParam);
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Accepts one number (uniform), two (horizontal, vertical) or four (left, top, right,
        /// bottom); any other count or an unparsable number gives zero.
        /// </summary>
        private static Thickness ParseMargin(string param)
        {
            try
            {
                var arr = param.Split(',');
                if (arr.Length == 1) return new Thickness(double.Parse(arr[0]));
                if (arr.Length == 2) { var h = double.Parse(arr[0]); var v = double.Parse(arr[1]); return new Thickness(h, v, h, v); }
                if (arr.Length == 4) return new Thickness(double.Parse(arr[0]), double.Parse(arr[1]), double.Parse(arr[2]), double.Parse(arr[3]));
            }
            catch { }
            return new Thickness(0);
        }
    }
}
