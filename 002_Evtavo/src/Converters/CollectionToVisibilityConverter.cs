/*
 * Maps a binding value to Visibility by whether it is an empty enumerable: empty collections
 * collapse and non-empty ones show. A parameter that parses as true inverts the choice. The class
 * derives from DependencyObject so that TrueValue and FalseValue can be declared as dependency
 * properties settable from XAML.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Evtavo.Converters
{
    public class CollectionToVisibilityConverter : DependencyObject, IValueConverter
    {
        // TrueValue dependency property
        public static readonly DependencyProperty TrueValueProperty =
            DependencyProperty.Register(
                nameof(TrueValue),
                typeof(object),
                typeof(CollectionToVisibilityConverter),
                new PropertyMetadata(null));

        public object TrueValue
        {
            get { return GetValue(TrueValueProperty); }
            set { SetValue(TrueValueProperty, value); }
        }

        // FalseValue dependency property
        public static readonly DependencyProperty FalseValueProperty =
            DependencyProperty.Register(
                nameof(FalseValue),
                typeof(object),
                typeof(CollectionToVisibilityConverter),
                new PropertyMetadata(null));

        public object FalseValue
        {
            get { return GetValue(FalseValueProperty); }
            set { SetValue(FalseValueProperty, value); }
        }

        public object Convert(object value, Type targetType, object parameter, string language)
        {
            // Starts as true, which means treated as empty. Null and any non-enumerable value
            // therefore collapse unless the parameter inverts the result.
            bool result = true;

            // Check if value is a collection and determine if it's empty
            if (value is IEnumerable collection)
            {
                // Reads at most the first element. A string is enumerable too, so "" collapses and
                // "abc" is visible.
                var enumerator = collection.GetEnumerator();
                result = !enumerator.MoveNext(); // Empty collection if no items
            }

            // Invert result if parameter parses as true
            if (ToBoolean(parameter))
            {
                result = !result;
            }
            Console.WriteLine($"Converted result: {result}");
            return result ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Parses the parameter's string form with bool.TryParse. Null, or any text other than a
        /// true or false word (case ignored), leaves false, so only a true-like parameter inverts.
        /// </summary>
        internal static bool ToBoolean(object parameter)
        {
            bool target = false;
            if (parameter != null)
            {
                bool.TryParse(parameter.ToString(), out target);
            }
            return target;
        }
    }
}
