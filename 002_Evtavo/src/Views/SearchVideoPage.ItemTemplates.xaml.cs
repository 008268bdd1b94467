using Evtavo.Controls;
using Evtavo.Enums;
using Evtavo.Helpers;
using Evtavo.Messages;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media.Animation;
using System.ComponentModel;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml.Data;
using Windows.Foundation;
using Windows.Foundation.Collections;


namespace Evtavo.Views;

public sealed partial class SearchVideoPage : Microsoft.UI.Xaml.Controls.Page, INotifyPropertyChanged
{
    #region item templates

    // Tile for a Zspace search result (ZspaceImageFileInfo).
    private DataTemplate ZspaceVideoItemTemplate => CreateCommonVideoItemTemplate("ZspaceScore", "ZspaceSubtitle");

    // Tile for a Fnos search result (FnosImageFileInfo).
    private DataTemplate FnosVideoItemTemplate => CreateCommonVideoItemTemplate("FnosScore", "FnosSubtitle");

    // Tile for a Jellyfin search result (JellyfinImageFileInfo).
    private DataTemplate JellyfinVideoItemTemplate => CreateCommonVideoItemTemplate("JellyfinScore", "JellyfinSubtitle");

    /// <summary>
    /// Builds one tile template shared by all server kinds; only the score and subtitle binding
    /// paths differ. Both strings go into the XAML text as they are, so each must be a valid
    /// binding path with no quotes or braces, or loading fails.
    /// </summary>
    private static DataTemplate CreateCommonVideoItemTemplate(string scorePath, string subtitlePath)
    {
        // Markup built as text, because a {Binding} path cannot be chosen at run time in compiled
        // XAML. The controls prefix must map to Evtavo.Controls for the tile type to resolve.
        string xaml =
            "<DataTemplate xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" " +
            "xmlns:controls=\"using:Evtavo.Controls\">" +
            "<controls:SearchCommonVideoGridViewItem " +
            "Width=\"{Binding ItemSizeWidth}\" " +
            "Caption=\"{Binding ImageName}\" " +
            "VideoScore=\"{Binding " + scorePath + "}\" " +
            "VideoReleaseTime=\"{Binding " + subtitlePath + "}\" " +
            "VideoOriginCountry=\"{Binding OriginCountryForSearch}\" " +
            "VideoTypeLogoImage=\"{Binding VideoTypeLogoImageForSearch}\" " +
            "HighlightWords=\"{Binding HighlightKeywordsForSearch}\" />" +
            "</DataTemplate>";
        // Each property access parses the markup again and returns a new template.
        return (DataTemplate)XamlReader.Load(xaml);
    }

    #endregion item templates
}
