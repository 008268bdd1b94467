/*
 * Maps each home section view model to one of the templates set in these properties. The switch
 * tests types top to bottom, so a type that derives from a listed one gets the first template that
 * matches. Any other object, PlaceholderSectionViewModel or null included, gets
 * PlaceholderTemplate.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace Evtavo.ViewModels;

/// <summary>
/// Picks the home page template of a section by the section's view-model type.
/// </summary>
public partial class SectionTemplateSelector : DataTemplateSelector
{
    /// <summary>
    /// A property left unset makes the selector return null for its section type.
    /// </summary>
    public DataTemplate RecentPlayTemplate { get; set; }
    public DataTemplate VideoTemplate { get; set; }
    public DataTemplate CategoryTemplate { get; set; }
    public DataTemplate OthersTemplate { get; set; }
    public DataTemplate EmbyItemTemplate { get; set; }
    public DataTemplate EmbyMediaTemplate { get; set; }
    public DataTemplate JellyfinItemTemplate { get; set; }
    public DataTemplate JellyfinMediaTemplate { get; set; }
    public DataTemplate FnosItemTemplate { get; set; }
    public DataTemplate FnosMediaTemplate { get; set; }
    public DataTemplate ZspaceItemTemplate { get; set; }
    public DataTemplate ZspaceMediaTemplate { get; set; }
    public DataTemplate PlaceholderTemplate { get; set; }

    protected override DataTemplate SelectTemplateCore(object item) => item switch
    {
        RecentPlayListSectionViewModel => RecentPlayTemplate,
        VideoListSectionViewModel => VideoTemplate,
        CategoryListSectionViewModel => CategoryTemplate,
        OtherListSectionViewModel => OthersTemplate,
        EmbyItemListSectionViewModel => EmbyItemTemplate,
        EmbyMediaListSectionViewModel => EmbyMediaTemplate,
        JellyfinItemListSectionViewModel => JellyfinItemTemplate,
        JellyfinMediaListSectionViewModel => JellyfinMediaTemplate,
        FnosItemListSectionViewModel => FnosItemTemplate,
        FnosMediaListSectionViewModel => FnosMediaTemplate,
        ZspaceItemListSectionViewModel => ZspaceItemTemplate,
        ZspaceMediaListSectionViewModel => ZspaceMediaTemplate,
        _ => PlaceholderTemplate,
    };

    /// <summary>
    /// The container is ignored; both overloads return the same template.
    /// </summary>
    protected override DataTemplate SelectTemplateCore(object item, DependencyObject container) => SelectTemplateCore(item);
}
