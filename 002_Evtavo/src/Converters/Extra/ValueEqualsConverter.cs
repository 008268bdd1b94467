/*
 * Returns whether a binding value equals the converter parameter, comparing in the value's own
 * type. Double and float values are compared with a parameter parsed as double, and int and long
 * values with one parsed as long. Strings use ordinal equality against a string parameter. Null
 * and every other type give false.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using System;
using System.Globalization;

namespace Evtavo.Converters.Extra
{
    internal sealed class ValueEqualsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            if (value == null)
                return false;

            // 处理 Double 类型
            if (value is double doubleValue)
            {
                double paramValue = ParseDoubleParameter(parameter);
                // Uses exact floating-point equality, so a computed 0.1 + 0.2 does not match
                // parameter "0.3". A missing parameter compares against 0.
                return doubleValue == paramValue;
            }
            // 处理 Float 类型
            else if (value is float floatValue)
            {
                // The parameter is narrowed to float before comparing, so "0.1" matches a float
                // 0.1f, which a comparison in double precision would not.
                float paramValue = (float)ParseDoubleParameter(parameter);
                return floatValue == paramValue;
            }
            // 处理 Int 和 Long 类型
            else if (value is int || value is long)
            {
                long convertedValue = System.Convert.ToInt64(value); // Convert ensures we catch int values cast to long
                // For example, int 5 with parameter "5" parses to 5L and matches. "5.0" fails long
                // parsing, becomes 0, and matches only a value of 0.
                long paramValue = ParseIntParameter(parameter);
                return convertedValue == paramValue;
            }
            // 处理字符串类型
            else if (value is string stringValue)
            {
                // A non-string parameter becomes null here, so a string value never equals a
                // numeric parameter.
                return stringValue == parameter as string;
            }

            // 默认情况
            return false;
        }

        private static double ParseDoubleParameter(object parameter)
        {
            if (parameter == null)
                return 0;

            if (parameter is double doubleValue)
                return doubleValue;
            else if (parameter is float floatValue)
                return floatValue;
            else if (parameter is int intValue)
                return intValue;
            else if (parameter is long longValue)
                return longValue;

            string paramString = parameter as string ?? parameter.ToString();
            if (string.IsNullOrEmpty(paramString))
                return 0;

            if (!double.TryParse(paramString, NumberStyles.Float, CultureInfo.InvariantCulture, out double result))
                return 0; // 默认值

            return result;
        }

        /// <summary>
        /// NumberStyles.Integer allows a leading sign and surrounding whitespace but no decimal
        /// point or thousands separator.
        /// </summary>
        private static long ParseIntParameter(object parameter)
        {
            if (parameter == null)
                return 0;

            if (parameter is int intValue)
                return intValue;
            else if (parameter is long longValue)
                return longValue;

            string paramString = parameter as string ?? parameter.ToString();
            if (string.IsNullOrEmpty(paramString))
                return 0;

            if (!long.TryParse(paramString, NumberStyles.Integer, CultureInfo.InvariantCulture, out long result))
                return 0;

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            throw new NotImplementedException();
        }
    }
}
