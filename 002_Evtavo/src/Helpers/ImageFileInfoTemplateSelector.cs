using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace Evtavo.Helpers;

/// <summary>
/// Picks the album grid template of an item: cloud items deferred to their drive get their own.
/// </summary>
public partial class ImageFileInfoTemplateSelector : DataTemplateSelector
{
    public DataTemplate DefaultTemplate { get; set; }
    public DataTemplate DeferredCloudTemplate { get; set; }

    protected override DataTemplate SelectTemplateCore(object item)
        => item is DeferredCloudImageFileInfo ? DeferredCloudTemplate : DefaultTemplate;

    protected override DataTemplate SelectTemplateCore(object item, DependencyObject container) => SelectTemplateCore(item);
}
