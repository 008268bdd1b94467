/*
 * Formats a TimeSpan, or any number read as milliseconds, into a duration string through
 * Humanizer.ToDuration3; null yields null.
 */
using Microsoft.UI.Xaml.Data;
using Evtavo.Helpers;
using System;

namespace Evtavo.Converters.Extra
{
    internal sealed class PreciseDurationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
          object parameter, string language)
        {
            if (value == null)
                return null;
            if (value is TimeSpan span)
                return Humanizer.ToDuration3(span);
            else
                return Humanizer.ToDuration3(TimeSpan.FromMilliseconds(System.Convert.ToDouble(value)));
        }

        public object ConvertBack(object value, Type targetType,
          object parameter, string language)
        {
            throw new NotImplementedException();
        }
    }
}
