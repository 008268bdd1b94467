/*
 * Maps a bound value to Visibility for one-way XAML bindings. True collapses and false shows; an
 * int of 0 collapses and any other int shows; null or any other type shows. ConvertBack always
 * throws, so two-way bindings cannot use it.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;

namespace Evtavo.Helpers
{
    public class OppositeVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            if (value is bool)
            {
                var boolValue = (bool)value;
                return boolValue ? Visibility.Collapsed : Visibility.Visible;
            }
            else if (value is int)
            {
                var intValue = (int)value;
                return intValue == 0 ? Visibility.Collapsed : Visibility.Visible;
            }
            return Visibility.Visible; // 默认值
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            throw new ArgumentException();
        }
    }
}
