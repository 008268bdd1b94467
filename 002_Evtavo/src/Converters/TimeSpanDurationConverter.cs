/*
 * Formats a TimeSpan, or a numeric value converted to double, into a duration string through
 * Humanizer.ToDuration, returning null for null input.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using System;
using Evtavo.Helpers;

namespace Evtavo.Converters
{
    public class TimeSpanDurationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
          object parameter, string language)
        {
            if (value == null)
                return null;
            if (value is TimeSpan span)
                return Humanizer.ToDuration(span);
            else
                return Humanizer.ToDuration(System.Convert.ToDouble(value));
        }

        public object ConvertBack(object value, Type targetType,
          object parameter, string language)
        {
            throw new NotImplementedException();
        }
    }
}
