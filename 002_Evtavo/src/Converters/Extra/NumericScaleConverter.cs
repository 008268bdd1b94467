/*
 * Multiplies a numeric binding value by a factor from the converter parameter and returns the
 * product as a double. Boxed numeric types are widened directly, and any other value is parsed
 * from its string form with the invariant culture. Null, unparsable, NaN or infinite input returns
 * a boxed int 0 instead of a product.
 */
using Microsoft.UI.Xaml.Data;
using System;
using System.Globalization;

namespace Evtavo.Converters.Extra
{
    internal sealed class NumericScaleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            if (value == null)
            {
                return 0;
            }

            double number;
            switch (value)
            {
                case double doubleValue:
                    number = doubleValue;
                    break;
                case float floatValue:
                    number = floatValue;
                    break;
                case int intValue:
                    number = intValue;
                    break;
                case long longValue:
                    number = longValue;
                    break;
                case uint uintValue:
                    number = uintValue;
                    break;
                case ulong ulongValue:
                    number = ulongValue;
                    break;
                default:
                    // Covers strings and any unlisted type through ToString. For example, "2.5"
                    // parses to 2.5, while "abc" returns 0.
                    if (!double.TryParse(value.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                    {
                        return 0;
                    }
                    break;
            }

            // 处理 NaN 和无穷大
            if (double.IsNaN(number) || double.IsInfinity(number))
            {
                return 0;
            }

            // A missing parameter gives factor 0 and so a result of 0. For example, 3 with "1.5"
            // gives 4.5.
            return number * ParseDoubleParameter(parameter);
        }

        /// <summary>
        /// Boxed double, float and int are used directly. Other parameters are parsed from their
        /// string form with the invariant culture, and 0 is the fallback for empty or unparsable
        /// text.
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
