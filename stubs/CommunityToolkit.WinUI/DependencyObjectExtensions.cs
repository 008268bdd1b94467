// Stand-in for the CommunityToolkit.WinUI package (not served): visual-tree searches
// FindDescendant, FindDescendants and FindAscendant.
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;

namespace CommunityToolkit.WinUI;

public static class DependencyObjectExtensions
{
    /// <summary>The first descendant of type <typeparamref name="T"/>, depth first, or null.</summary>
    public static T? FindDescendant<T>(this DependencyObject element) where T : DependencyObject
        => element.FindDescendants().OfType<T>().FirstOrDefault();

    /// <summary>All descendants in the visual tree, depth first.</summary>
    public static IEnumerable<DependencyObject> FindDescendants(this DependencyObject element)
    {
        var count = VisualTreeHelper.GetChildrenCount(element);
        for (var i = 0; i < count; i++)
        {
            var child = VisualTreeHelper.GetChild(element, i);
            yield return child;
            foreach (var descendant in child.FindDescendants())
            {
                yield return descendant;
            }
        }
    }

    /// <summary>The nearest visual-tree ancestor of type <typeparamref name="T"/>, or null.</summary>
    public static T? FindAscendant<T>(this DependencyObject element) where T : DependencyObject
    {
        for (var parent = VisualTreeHelper.GetParent(element); parent != null; parent = VisualTreeHelper.GetParent(parent))
        {
            if (parent is T found)
            {
                return found;
            }
        }
        return null;
    }
}
