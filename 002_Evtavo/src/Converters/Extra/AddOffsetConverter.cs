/*
 * Adds a numeric offset taken from the converter parameter to a double binding value, returning
 * null and NaN values unchanged. The parameter helper takes boxed double, float, int or long
 * directly, else parses the parameter's string form with invariant culture, and falls back to 0.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using System;
using System.Globalization;

namespace Evtavo.Converters.Extra
{
    internal sealed class AddOffsetConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            // 基础空值检查
            if (value == null)
            {
                return value;
            }

            // 检查 NaN 值
            if (value is double doubleValue)
            {
                if (double.IsNaN(doubleValue))
                {
                    return value;
                }
            }

            double factor = ParseDoubleParameter(parameter);
            // The value is unboxed as double, so here it must be a boxed double. For example, 10.0
            // with parameter "4.5" yields 14.5.
            return (double)value + factor;
        }

        /// <summary>
        /// Numeric boxes are returned as they are; anything else goes through ToString. Because
        /// parsing uses the invariant culture, "1.5" works under any UI culture, while "1,5" fails
        /// the Float style and yields 0.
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
            else if (parameter is long longValue)
            {
                return longValue;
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
