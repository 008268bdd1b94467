/*
 * Scales a numeric binding value by a factor from the converter parameter and returns it as a
 * uniform Thickness. Null, NaN and non-numeric inputs give a zero Thickness. A missing or
 * unparsable parameter makes the factor 0, so the result is zero as well.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using System;
using System.Globalization;

namespace Evtavo.Converters.Extra
{
    internal sealed class ThicknessConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            if (value == null)
            {
                return new Thickness(0);
            }

            // 处理 NaN 值
            if (value is double doubleValue)
            {
                if (double.IsNaN(doubleValue))
                {
                    return new Thickness(0);
                }
            }
            else if (value is float floatValue)
            {
                if (float.IsNaN(floatValue))
                {
                    return new Thickness(0);
                }
            }

            // For example, a value of 8.0 with parameter "2" yields a Thickness of 16 on all four
            // sides.
            double factor = ParseDoubleParameter(parameter);

            if (value is double || value is float)
            {
                return new Thickness(System.Convert.ToDouble(value) * factor);
            }
            else if (value is int || value is uint || value is long || value is ulong)
            {
                // Handle integer types
                return new Thickness(System.Convert.ToDouble(value) * factor);
            }

            return new Thickness(0);
        }

        /// <summary>
        /// Boxed double, float and int are returned directly. Other parameters, such as XAML
        /// strings, are parsed with the invariant culture so the decimal separator is always '.';
        /// empty or unparsable text gives 0.
        /// </summary>
        private static double ParseDoubleParameter(object parameter)
        {
            if (parameter == null)
            {
                return 0;
            }

            if (parameter is double doubleValue)
            {
                return doubleValue;
            }
            else if (parameter is float floatValue)
            {
                return floatValue;
            }
            else if (parameter is int intValue)
            {
                return intValue;
            }

            string paramString = parameter as string ?? parameter.ToString();
            if (string.IsNullOrEmpty(paramString))
            {
                return 0;
            }

            if (double.TryParse(paramString, NumberStyles.Float, CultureInfo.InvariantCulture, out double result))
            {
                return result;
            }

            return 0; // 默认值
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            throw new NotImplementedException();
        }
    }
}
