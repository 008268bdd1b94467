/*
 * Shows an element only when the bound value is a null or empty string and collapses it otherwise.
 * A non-string value becomes null in the cast and is therefore shown.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using System;

namespace Evtavo.Converters
{
    public class StringInvertVisibilityConverter : IValueConverter
    {
        public StringInvertVisibilityConverter() { }

        public object Convert(object value, Type targetType, object parameter, string language)
        {
            return string.IsNullOrEmpty(value as string) ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Always throws, so only one-way bindings can use this converter.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            throw new ArgumentException("Not supported!");
        }
    }
}
