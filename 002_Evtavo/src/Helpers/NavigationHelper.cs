/*
 * Defines a string attached property with typed get and set accessors, so markup can attach a
 * navigation target key to each NavigationViewItem.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace Evtavo.Helpers
{
    public class NavigationHelper
    {
        /// <summary>
        /// The default is null, so GetNavigateTo returns null for items where the property was
        /// never set.
        /// </summary>
        public static readonly DependencyProperty NavigateToProperty =
            DependencyProperty.RegisterAttached(
                "NavigateTo",
                typeof(string),
                typeof(NavigationHelper),
                new PropertyMetadata(null));

        public static string GetNavigateTo(NavigationViewItem item)
            => (string)item.GetValue(NavigateToProperty);

        public static void SetNavigateTo(NavigationViewItem item, string value)
            => item.SetValue(NavigateToProperty, value);
    }
}
