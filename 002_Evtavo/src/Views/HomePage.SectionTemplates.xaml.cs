/*
 * Builds the home page's section DataTemplates from XAML strings at run time and caches each in a
 * field on first access. Each property calls CreateSectionTemplate, which composes a StackPanel
 * holding a title TextBlock and an ImagesDisplay GridView, optionally with a Visibility binding,
 * then parses it with XamlReader.Load.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Markup;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Evtavo.Helpers;
using Evtavo.ViewModels;
using Resources;

namespace Evtavo.Views
{
    public sealed partial class HomePage : Page, INotifyPropertyChanged
    {
        /// <summary>
        /// Both namespaces are declared on the root element because XamlReader.Load parses the
        /// string on its own, outside the page's markup.
        /// </summary>
        private const string TemplateNamespaces =
            "xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" " +
            "xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\"";

        /// <summary>
        /// Each field stays null until its property is first read; ??= then stores the parsed
        /// template so later reads reuse that instance.
        /// </summary>
        private DataTemplate fnosItemListSectionTemplate;
        private DataTemplate fnosMediaListSectionTemplate;
        private DataTemplate jellyfinItemListSectionTemplate;

        // Section of a FnosItemListSectionViewModel: title and image grid.
        internal DataTemplate FnosItemListSectionTemplate =>
            fnosItemListSectionTemplate ??= CreateSectionTemplate(false);

        // Section of a FnosMediaListSectionViewModel: hidden while ImagesDisplay is empty.
        internal DataTemplate FnosMediaListSectionTemplate =>
            fnosMediaListSectionTemplate ??= CreateSectionTemplate(true);

        // Section of a JellyfinItemListSectionViewModel: title and image grid.
        internal DataTemplate JellyfinItemListSectionTemplate =>
            jellyfinItemListSectionTemplate ??= CreateSectionTemplate(false);

        private static DataTemplate CreateSectionTemplate(bool hideWhenEmpty)
        {
            // With true, Visibility binds ImagesDisplay.Count through the static resource keyed by
            // StringPool.agD(); with false the attribute is omitted.
            string panelVisibility = hideWhenEmpty
                ? " Visibility=\"{Binding ImagesDisplay.Count, Mode=OneWay, Converter={StaticResource " + StringPool.agD() + "}}\""
                : string.Empty;

            string xaml =
                "<DataTemplate " + TemplateNamespaces + ">" +
                "<StackPanel" + panelVisibility + ">" +
                "<TextBlock Text=\"{Binding Title, Mode=OneWay}\"/>" +
                "<GridView ItemsSource=\"{Binding ImagesDisplay, Mode=OneWay}\"/>" +
                "</StackPanel>" +
                "</DataTemplate>";

            return (DataTemplate)XamlReader.Load(xaml);
        }
    }
}
