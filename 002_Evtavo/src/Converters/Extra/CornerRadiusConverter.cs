/*
 * Scales a numeric binding value by a factor from the converter parameter and returns the result
 * as a uniform CornerRadius. Null, NaN and non-numeric values give a zero radius. A missing or
 * unparsable parameter makes the factor 0, which also gives zero.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using System;
using System.Globalization;

namespace Evtavo.Converters.Extra
{
    internal sealed class CornerRadiusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            if (value == null)
            {
                return new CornerRadius(0);
            }

            // 处理 NaN 值
            if (value is double doubleValue)
            {
                if (double.IsNaN(doubleValue))
                {
                    return new CornerRadius(0);
                }
            }
            else if (value is float floatValue)
            {
                if (float.IsNaN(floatValue))
                {
                    return new CornerRadius(0);
                }
            }

            // For example, int 40 with parameter "0.5" gives factor 0.5 and a radius of 20 on
            // every corner.
            double factor = ParseDoubleParameter(parameter);

            if (value is double || value is float)
            {
                return new CornerRadius(System.Convert.ToDouble(value) * factor);
            }
            else if (value is int || value is uint || value is long || value is ulong)
            {
                // Handle integer types
                return new CornerRadius(System.Convert.ToDouble(value) * factor);
            }

            return new CornerRadius(0);
        }

        /// <summary>
        /// Matches boxed double, float and int directly. Any other parameter, including a boxed
        /// long, goes through its string form and invariant-culture parsing, with 0 when that fails
        /// or is empty.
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
