/*
 * Builds the result grids for the search page and keeps their item widths matched to the page
 * width. CreateItemsGridView assembles a GridView from page resources. Its visibility follows a
 * radio button, and its footer holds a progress ring bound to the context's IsLoadingNextPage.
 * OnActualWidthChanged runs when the width differs from the cached value. It applies one
 * row-fitting formula to the four groups of related-info image lists and to the two local grids,
 * writing the results to ItemSizeWidth, MediaItemSizeWidth and OtherItemSizeWidth. The
 * radio-button handlers call UpdateSelectedSource, gated by checked state or by
 * isRefreshRequested.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Microsoft.UI.Xaml.Navigation;
using CommunityToolkit.WinUI;
using Evtavo.Controls;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Data;
using System.Linq;
using Microsoft.UI.Input;
using Windows.UI.Core;
using Evtavo.Helpers;
using Microsoft.UI;
using Microsoft.Web.WebView2.Core;
using Windows.Foundation;
using CommunityToolkit.Mvvm.Input;
using System.Net.Http;
using Microsoft.UI.Text;
using System;

namespace Evtavo.Views;

public sealed partial class SearchVideoPage : Page, INotifyPropertyChanged
{
    #region xaml变量
    /// <summary>
    /// Creates one result grid. The item template is looked up by the key in itemtemplate, and the
    /// other resource keys used here must exist in the page resources with the cast types. The
    /// grid, its footer ring and its footer height all bind to context, so context must expose
    /// IsLoadingNextPage and should raise change notifications for the footer to follow loading
    /// state.
    /// </summary>
    private GridView CreateItemsGridView(object source, string itemtemplate, RadioButton viewbutton, TypedEventHandler<ListViewBase, ContainerContentChangingEventArgs> containerChanging,
        ItemClickEventHandler embyitemclick, RoutedEventHandler itemloaded, object context)
    {
        #region 新GridView属性
        var gridview = new GridView();
        gridview.IsItemClickEnabled = true;
        // Selection is off and item clicks are on, so taps reach the ItemClick handler rather than
        // changing a selection.
        gridview.SelectionMode = ListViewSelectionMode.None;
        gridview.IsSwipeEnabled = true;
        gridview.Padding = (Thickness)Resources["DragAndDropGridViewPadding"];
        gridview.ItemsPanel = (ItemsPanelTemplate)Resources["AnimatedItemsStackPanelTemplate"];
        gridview.ItemTemplate = (DataTemplate)Resources[itemtemplate];
        gridview.ItemContainerStyle = (Style)Resources["GridViewItemExpanded"];
        // Item template bindings resolve against this context unless an item supplies its own.
        gridview.DataContext = context;
        gridview.ItemContainerTransitions = new Microsoft.UI.Xaml.Media.Animation.TransitionCollection() { new ContentThemeTransition() };
        #endregion 新GridView属性

        #region 绑定项
        ScrollViewer.SetVerticalScrollBarVisibility(gridview, Microsoft.UI.Xaml.Controls.ScrollBarVisibility.Visible);
        ScrollViewer.SetVerticalScrollMode(gridview, Microsoft.UI.Xaml.Controls.ScrollMode.Enabled);
        gridview.ItemsSource = source;
        // The grid is shown or hidden as the radio button's IsChecked changes, mapped to
        // Visibility by the application-level converter; several grids built this way can share
        // one page slot, each tied to its own button.
        gridview.SetBinding(
            UIElement.VisibilityProperty,
            new Microsoft.UI.Xaml.Data.Binding
            {
                Source = viewbutton,
                Path = new PropertyPath(nameof(viewbutton.IsChecked)),
                Mode = BindingMode.OneWay,
                Converter = Application.Current.Resources["NullVisibilityConverter"] as IValueConverter
            });
        #endregion 绑定项

        #region 新GridView事件
        // The caller's handlers are attached directly, so each grid calls back into the page for
        // container updates, clicks and load.
        gridview.ContainerContentChanging += containerChanging;
        gridview.ItemClick += embyitemclick;
        gridview.Loaded += itemloaded;
        #endregion 新GridView事件

        #region 将Footer改为ProgressRing控件
        var ProgressGrid = new Grid();
        var ProgressRing = new ProgressRing
        {
            Width = 40,
            Height = 40,
            Foreground = new Microsoft.UI.Xaml.Media.SolidColorBrush(Microsoft.UI.Colors.Gray)
        };
        // The path only borrows the property name from SearchEmbyRelatedInfo; binding resolves it
        // by name at run time, so any context type with an IsLoadingNextPage property works.
        ProgressRing.SetBinding(
            ProgressRing.IsActiveProperty,
            new Microsoft.UI.Xaml.Data.Binding
            {
                Source = context,
                Path = new PropertyPath(nameof(SearchEmbyRelatedInfo.IsLoadingNextPage)),
                Mode = BindingMode.OneWay
            });
        // The footer height follows the same flag through BoolTo100IntConverter, so the footer's
        // space changes together with the ring's activity.
        ProgressGrid.SetBinding(
            Grid.HeightProperty,
            new Microsoft.UI.Xaml.Data.Binding
            {
                Source = context,
                Path = new PropertyPath(nameof(SearchEmbyRelatedInfo.IsLoadingNextPage)),
                Mode = BindingMode.OneWay,
                Converter = Application.Current.Resources["BoolTo100IntConverter"] as IValueConverter
            });
        ProgressGrid.Children.Add(ProgressRing);
        gridview.Footer = ProgressGrid;
        #endregion

        return gridview;
    }
    #endregion xaml变量

    #region 自动布局更新
    /// <summary>
    /// mediaScrollOffset holds the last width the sizes were computed for, which skips recomputing
    /// when a change notice carries an unchanged width. The comparison is exact on doubles.
    /// </summary>
    private void OnActualWidthChanged()
    {
        // 仅在宽度变化时更新
        if (mediaScrollOffset != ActualWidth)
        {
            mediaScrollOffset = ActualWidth;
            ResizeEmbyImages();
            ResizeJellyfinImages();
            ResizeFnosImages();
            ResizeZspaceImages();
            UpdateMediaItemSize();
            UpdateOtherItemSize();
        }
    }
    #region Emby
    /// <summary>
    /// Worked example: ActualWidth 1000, MediaItemMargin 20, padding 10 and 10 gives 960 available;
    /// image width 200 plus margins 5 and 5 gives 210 per container; 960/210 = 4.57 truncates to 4
    /// per row; 960 − 4×10 = 920; each width is 920/4 = 230. Math.Max keeps at least one item per
    /// row on narrow pages.
    /// </summary>
    private void ResizeEmbyImages()
    {
        foreach (var info in SearchEmbyRelatedInfoList)
        {
            // Every list takes its padding from mediaGridView, not from the grid that displays it.
            var padding = mediaGridView.Padding;
            double availableWidth = ActualWidth - (int)Resources["MediaItemMargin"] - padding.Right - padding.Left;
            double itemContainerWidth = (int)Resources["DefaultMediaImageWidth"] + ((Thickness)Resources["MediaItemImageMargin"]).Right + ((Thickness)Resources["MediaItemImageMargin"]).Left;
            int itemsPerRow = (int)Math.Max(availableWidth / itemContainerWidth, 1);
            // Empty lists are skipped, so they keep no computed width.
            if (info.ImagesOfEmby.Count > 0)
            {
                double availableItemWidth = availableWidth - itemsPerRow * (((Thickness)Resources["MediaItemImageMargin"]).Right + ((Thickness)Resources["MediaItemImageMargin"]).Left);
                for (int i = 0; i < info.ImagesOfEmby.Count; i++)
                {
                    // Only entries of the matching image type receive a width; anything else in
                    // the list keeps its current value.
                    if (info.ImagesOfEmby[i] is EmbyImageFileInfo imageFileInfo)
                    {
                        imageFileInfo.ItemSizeWidth = availableItemWidth / itemsPerRow;
                    }
                }
            }
        }
    }
    #endregion Emby

    #region Jellyfin
    /// <summary>
    /// Uses the same arithmetic as the first group, applied to the second group of lists and their
    /// own image type.
    /// </summary>
    private void ResizeJellyfinImages()
    {
        foreach (var info in SearchJellyfinRelatedInfoList)
        {
            var padding = mediaGridView.Padding;
            double availableWidth = ActualWidth - (int)Resources["MediaItemMargin"] - padding.Right - padding.Left;
            double itemContainerWidth = (int)Resources["DefaultMediaImageWidth"] + ((Thickness)Resources["MediaItemImageMargin"]).Right + ((Thickness)Resources["MediaItemImageMargin"]).Left;
            int itemsPerRow = (int)Math.Max(availableWidth / itemContainerWidth, 1);
            if (info.ImagesOfJellyfin.Count > 0)
            {
                double availableItemWidth = availableWidth - itemsPerRow * (((Thickness)Resources["MediaItemImageMargin"]).Right + ((Thickness)Resources["MediaItemImageMargin"]).Left);
                for (int i = 0; i < info.ImagesOfJellyfin.Count; i++)
                {
                    if (info.ImagesOfJellyfin[i] is JellyfinImageFileInfo imageFileInfo)
                    {
                        imageFileInfo.ItemSizeWidth = availableItemWidth / itemsPerRow;
                    }
                }
            }
        }
    }
    #endregion Jellyfin

    #region Fnos
    /// <summary>
    /// Uses the same arithmetic, applied to the third group of lists.
    /// </summary>
    private void ResizeFnosImages()
    {
        foreach (var info in SearchFnosRelatedInfoList)
        {
            var padding = mediaGridView.Padding;
            double availableWidth = ActualWidth - (int)Resources["MediaItemMargin"] - padding.Right - padding.Left;
            double itemContainerWidth = (int)Resources["DefaultMediaImageWidth"] + ((Thickness)Resources["MediaItemImageMargin"]).Right + ((Thickness)Resources["MediaItemImageMargin"]).Left;
            int itemsPerRow = (int)Math.Max(availableWidth / itemContainerWidth, 1);
            if (info.ImagesOfFnos.Count > 0)
            {
                double availableItemWidth = availableWidth - itemsPerRow * (((Thickness)Resources["MediaItemImageMargin"]).Right + ((Thickness)Resources["MediaItemImageMargin"]).Left);
                for (int i = 0; i < info.ImagesOfFnos.Count; i++)
                {
                    if (info.ImagesOfFnos[i] is FnosImageFileInfo imageFileInfo)
                    {
                        imageFileInfo.ItemSizeWidth = availableItemWidth / itemsPerRow;
                    }
                }
            }
        }
    }
    #endregion Fnos

    #region Zspace
    /// <summary>
    /// Uses the same arithmetic, applied to the fourth group of lists.
    /// </summary>
    private void ResizeZspaceImages()
    {
        foreach (var info in SearchZspaceRelatedInfoList)
        {
            var padding = mediaGridView.Padding;
            double availableWidth = ActualWidth - (int)Resources["MediaItemMargin"] - padding.Right - padding.Left;
            double itemContainerWidth = (int)Resources["DefaultMediaImageWidth"] + ((Thickness)Resources["MediaItemImageMargin"]).Right + ((Thickness)Resources["MediaItemImageMargin"]).Left;
            int itemsPerRow = (int)Math.Max(availableWidth / itemContainerWidth, 1);
            if (info.ImagesOfZspace.Count > 0)
            {
                double availableItemWidth = availableWidth - itemsPerRow * (((Thickness)Resources["MediaItemImageMargin"]).Right + ((Thickness)Resources["MediaItemImageMargin"]).Left);
                for (int i = 0; i < info.ImagesOfZspace.Count; i++)
                {
                    if (info.ImagesOfZspace[i] is ZspaceImageFileInfo imageFileInfo)
                    {
                        imageFileInfo.ItemSizeWidth = availableItemWidth / itemsPerRow;
                    }
                }
            }
        }
    }
    #endregion Zspace

    #region 本地
    /// <summary>
    /// Computes one shared width for the local media grid with the image-list formula. The property
    /// is set on every call, even when the result is unchanged.
    /// </summary>
    private void UpdateMediaItemSize()
    {
        var padding = mediaGridView.Padding;
        double availableWidth = ActualWidth - (int)Resources["MediaItemMargin"] - padding.Right - padding.Left;
        double itemContainerWidth = (int)Resources["DefaultMediaImageWidth"] + ((Thickness)Resources["MediaItemImageMargin"]).Right + ((Thickness)Resources["MediaItemImageMargin"]).Left;
        int itemsPerRow = (int)Math.Max(availableWidth / itemContainerWidth, 1);
        double availableItemWidth = availableWidth - itemsPerRow * (((Thickness)Resources["MediaItemImageMargin"]).Right + ((Thickness)Resources["MediaItemImageMargin"]).Left);
        MediaItemSizeWidth = availableItemWidth / itemsPerRow;
    }

    /// <summary>
    /// Differs from the image formula in three ways: it uses othersGridView padding, it sizes by
    /// DefaultMediaVideoWidth, and it allows at most two columns. Example: 960 available with video
    /// width 300 and margins 5 and 5 gives 3.09, truncated to 3 and capped to 2; the width is then
    /// (960 − 2×10)/2 = 470.
    /// </summary>
    private void UpdateOtherItemSize()
    {
        var padding = othersGridView.Padding;
        double availableWidth = ActualWidth - (int)Resources["MediaItemMargin"] - padding.Right - padding.Left;
        double itemContainerWidth = (int)Resources["DefaultMediaVideoWidth"] + ((Thickness)Resources["MediaItemImageMargin"]).Right + ((Thickness)Resources["MediaItemImageMargin"]).Left;
        int itemsPerRow = (int)Math.Max(availableWidth / itemContainerWidth, 1);
        if (itemsPerRow > 2)
            itemsPerRow = 2;
        double availableItemWidth = availableWidth - itemsPerRow * (((Thickness)Resources["MediaItemImageMargin"]).Right + ((Thickness)Resources["MediaItemImageMargin"]).Left);
        OtherItemSizeWidth = availableItemWidth / itemsPerRow;
    }
    #endregion 本地
    #endregion 自动布局更新

    #region 事件
    /// <summary>
    /// While isRefreshRequested is set, this trigger is ignored, so a refresh already under way is
    /// not restarted by it.
    /// </summary>
    private void RefreshIfNotLocked()
    {
        if (!isRefreshRequested)
        {
            UpdateSelectedSource();
        }
    }

    /// <summary>
    /// Both radio buttons raise events when they lose their check as well as when they gain it;
    /// acting only on the checked one gives a single refresh per switch. A null IsChecked counts as
    /// unchecked.
    /// </summary>
    private void RefreshWhenFirstChecked()
    {
        if (mediaRadioButton.IsChecked ?? false)
        {
            UpdateSelectedSource();
        }
    }

    /// <summary>
    /// Does the same for the second button, refreshing only when it has become the checked one.
    /// </summary>
    private void RefreshWhenSecondChecked()
    {
        if (othersRadioButton.IsChecked ?? false)
        {
            UpdateSelectedSource();
        }
    }

    #endregion
}
