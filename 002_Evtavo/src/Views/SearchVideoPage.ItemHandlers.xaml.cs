/*
 * Handles the per-item and per-source interactions of the search results page: size properties
 * that notify bindings, image load success and failure, item clicks that navigate to a detail page
 * chosen by item type, and source radio buttons that switch the visible load state. Checking a
 * source radio button sets isOthersScrolling and calls UpdateSelectedSource. That method finds the
 * checked source and passes its querying flag and whether it has items to UpdateViewState.
 * UpdateViewState turns those into a LoadState, skips work when nothing changed, and hands off to
 * ApplyViewState. ApplyViewState toggles the loading ring, loadingGrid and the empty panels, and
 * may run PlayEntranceAnimation. The mediaLoadState and isOthersScrolling fields carry state
 * between these calls.
 */
using CommunityToolkit.Diagnostics;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Windows.Foundation;
using Evtavo.Helpers;
using Evtavo.Services;
using static Evtavo.Services.LogService;
using Evtavo.ViewModels;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;

namespace Evtavo.Views;

public sealed partial class SearchVideoPage : INotifyPropertyChanged
{
    /// <summary>
    /// Raises PropertyChanged only when the incoming value differs from the stored posterWidth, so
    /// bindings refresh only on a change.
    /// </summary>
    public double MediaItemSizeWidth
    {
        get => posterWidth;
        set
        {
            if (posterWidth != value)
            {
                // Values above the SearchVideoPageMediaItemUIMinWidth resource are capped to it:
                // with that resource at 200, setting 250 stores 200 and setting 150 stores 150.
                // The resource must hold a boxed int, or the cast throws InvalidCastException. The
                // check above compares the raw value, so setting 250 again while 200 is stored
                // passes it and raises PropertyChanged once more.
                posterWidth = value > (int)Resources["SearchVideoPageMediaItemUIMinWidth"] ? (int)Resources["SearchVideoPageMediaItemUIMinWidth"] : value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(MediaItemSizeWidth)));
            }
        }
    }
    /// <summary>
    /// Stores posterHeight as given, with no cap, and notifies only on change.
    /// </summary>
    public double CommonItemSizeHeight
    {
        get => posterHeight;
        set
        {
            if (posterHeight != value)
            {
                posterHeight = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CommonItemSizeHeight)));
            }
        }
    }
    public double OtherItemSizeWidth
    {
        get => thumbWidth;
        set
        {
            if (thumbWidth != value)
            {
                // Same capping as the media width, but against SearchVideoPageOtherItemUIMaxWidth:
                // anything above that resource becomes the resource value, and smaller values pass
                // through.
                thumbWidth = value > (int)Resources["SearchVideoPageOtherItemUIMaxWidth"] ? (int)Resources["SearchVideoPageOtherItemUIMaxWidth"] : value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(OtherItemSizeWidth)));
            }
        }
    }
    /// <summary>
    /// Like CommonItemSizeHeight, stores thumbHeight without a cap.
    /// </summary>
    public double OtherItemSizeHeight
    {
        get => thumbHeight;
        set
        {
            if (thumbHeight != value)
            {
                thumbHeight = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(OtherItemSizeHeight)));
            }
        }
    }
    public void ItemImageExceptionRoutedEventHandler(object sender, ExceptionRoutedEventArgs e)
    {
        // The sender's DataContext is expected to be an Image element itself, not a data item. On
        // a load failure that Image gets mediaPlaceholderImage only if it has no Source yet, so a
        // source already assigned is kept. A sender that is not a FrameworkElement makes the cast
        // throw.
        if (((FrameworkElement)sender).DataContext is Image image && image != null)
        {
            if (image.Source == null)
            {
                // ImageSourcePath不存在时显示默认的图像
                image.Source = mediaPlaceholderImage;
            }
        }
    }
    public void ItemImageOpenedRoutedEventHandler(object sender, RoutedEventArgs e)
    {
        if (sender is Image img)
        {
            // Only an Image held in the DataContext is emptied; the Tag of the sender is cleared
            // whether or not that match succeeds.
            if (((FrameworkElement)img).DataContext is Image image && image != null)
            {
                // 图像成功加载,取消加载中的状态
                image.Source = null;
            }

            // 释放 Tag 的引用
            ((FrameworkElement)img).Tag = null;
        }
    }
    void OpenEmbyVideoDetail(object sender, ItemClickEventArgs e)
    {
        // Items that are not ImageFileInfo are logged as a warning with code 1928 and ignored.
        // ImageFileInfo items of another subtype fall through without navigating.
        if (e.ClickedItem is not ImageFileInfo)
        {
            LogService.Log(LogChannel.SearchVideoPage, "this_AllMediaFilmGridView_ItemClick", LogLevel.Warn, 1928);
            return;
        }

        if (e.ClickedItem is EmbyImageFileInfo)
        {
            // Passes false as the last argument, while OpenVideoDetailByType passes true for the
            // same target.
            ShellPage.ShellNavigateToPage(this, typeof(EmbyVideoDetailViewModel).FullName, e.ClickedItem as EmbyImageFileInfo, false);
        }
    }
    void OpenJellyfinVideoDetail(object sender, ItemClickEventArgs e)
    {
        // Same guard as OpenEmbyVideoDetail with its own log code, navigating only for
        // JellyfinImageFileInfo items.
        if (e.ClickedItem is not ImageFileInfo)
        {
            LogService.Log(LogChannel.SearchVideoPage, "this_AllMediaJellyfinGridView_ItemClick", LogLevel.Warn, 1942);
            return;
        }

        if (e.ClickedItem is JellyfinImageFileInfo)
        {
            ShellPage.ShellNavigateToPage(this, typeof(JellyfinVideoDetailViewModel).FullName, e.ClickedItem as JellyfinImageFileInfo, false);
        }
    }
    void OpenFnosVideoDetail(object sender, ItemClickEventArgs e)
    {
        // Same guard pattern, navigating only for FnosImageFileInfo items.
        if (e.ClickedItem is not ImageFileInfo)
        {
            LogService.Log(LogChannel.SearchVideoPage, "this_AllMediaFnosGridView_ItemClick", LogLevel.Warn, 1956);
            return;
        }

        if (e.ClickedItem is FnosImageFileInfo)
        {
            ShellPage.ShellNavigateToPage(this, typeof(FnosVideoDetailViewModel).FullName, e.ClickedItem as FnosImageFileInfo, false);
        }
    }
    void OpenZspaceVideoDetail(object sender, ItemClickEventArgs e)
    {
        // Same guard pattern, navigating only for ZspaceImageFileInfo items.
        if (e.ClickedItem is not ImageFileInfo)
        {
            LogService.Log(LogChannel.SearchVideoPage, "this_AllMediaZspaceGridView_ItemClick", LogLevel.Warn, 1970);
            return;
        }

        if (e.ClickedItem is ZspaceImageFileInfo)
        {
            ShellPage.ShellNavigateToPage(this, typeof(ZspaceVideoDetailViewModel).FullName, e.ClickedItem as ZspaceImageFileInfo, false);
        }
    }
    void OpenVideoDetailByType(object sender, ItemClickEventArgs e)
    {
        // Tests the item type in a fixed order and navigates on the first match, passing true. An
        // item matching none of the six types is ignored without logging. If a listed type derived
        // from one tested earlier, the earlier branch would take it.
        if (e.ClickedItem is TVSeriesImageFileInfo)
        {
            ShellPage.ShellNavigateToPage(this, typeof(TVSeriesVideoDetailViewModel).FullName, e.ClickedItem as TVSeriesImageFileInfo, true);
        }
        else if (e.ClickedItem is FilmImageFileInfo)
        {
            ShellPage.ShellNavigateToPage(this, typeof(FilmVideoDetailViewModel).FullName, e.ClickedItem as FilmImageFileInfo, true);
        }
        else if (e.ClickedItem is EmbyImageFileInfo)
        {
            ShellPage.ShellNavigateToPage(this, typeof(EmbyVideoDetailViewModel).FullName, e.ClickedItem as EmbyImageFileInfo, true);
        }
        else if (e.ClickedItem is JellyfinImageFileInfo)
        {
            ShellPage.ShellNavigateToPage(this, typeof(JellyfinVideoDetailViewModel).FullName, e.ClickedItem as JellyfinImageFileInfo, true);
        }
        else if (e.ClickedItem is FnosImageFileInfo)
        {
            ShellPage.ShellNavigateToPage(this, typeof(FnosVideoDetailViewModel).FullName, e.ClickedItem as FnosImageFileInfo, true);
        }
        else if (e.ClickedItem is ZspaceImageFileInfo)
        {
            ShellPage.ShellNavigateToPage(this, typeof(ZspaceVideoDetailViewModel).FullName, e.ClickedItem as ZspaceImageFileInfo, true);
        }
    }
    void OpenOtherVideoDetail(object sender, ItemClickEventArgs e)
    {
        // The as cast yields null for any item that is not OtherVideosFileInfo, and that null is
        // forwarded to the navigation.
        ShellPage.ShellNavigateToPage(this, typeof(OtherVideoDetailViewModel).FullName, e.ClickedItem as OtherVideosFileInfo, true);
    }
    void OnEmbyRadioChecked(object sender, RoutedEventArgs e)
    {
        // Acts only when the button's Tag is a SearchEmbyRelatedInfo. Setting isOthersScrolling
        // forces UpdateViewState past its unchanged-state early return and makes a Loading result
        // animate in.
        if (sender is RadioButton { Tag: SearchEmbyRelatedInfo })
        {
            isOthersScrolling = true;

            UpdateSelectedSource();
        }
    }
    void OnJellyfinRadioChecked(object sender, RoutedEventArgs e)
    {
        // Same as OnEmbyRadioChecked, gated on a SearchJellyfinRelatedInfo tag.
        if (sender is RadioButton { Tag: SearchJellyfinRelatedInfo })
        {
            isOthersScrolling = true;

            UpdateSelectedSource();
        }
    }
    void OnFnosRadioChecked(object sender, RoutedEventArgs e)
    {
        // Same pattern, gated on a SearchFnosRelatedInfo tag.
        if (sender is RadioButton { Tag: SearchFnosRelatedInfo })
        {
            isOthersScrolling = true;

            UpdateSelectedSource();
        }
    }
    void OnZspaceRadioChecked(object sender, RoutedEventArgs e)
    {
        // Same pattern, gated on a SearchZspaceRelatedInfo tag.
        if (sender is RadioButton { Tag: SearchZspaceRelatedInfo })
        {
            isOthersScrolling = true;

            UpdateSelectedSource();
        }
    }
    void OnMediaRadioChecked(object sender, RoutedEventArgs e)
    {
        // The media and other buttons have no Tag check, so every Checked event on them refreshes
        // the view.
        isOthersScrolling = true;

        UpdateSelectedSource();
    }
    void OnOtherRadioChecked(object sender, RoutedEventArgs e)
    {
        isOthersScrolling = true;

        UpdateSelectedSource();
    }
    private void PlayEntranceAnimation(UIElement image, CompositeTransform translation)
    {
        // With either argument null, nothing is moved or faded.
        if (image == null || translation == null)
            return;

        TimeSpan duration = TimeSpan.FromMilliseconds(167);
        var easingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut };
        // The start pose is set before the storyboard runs, so the element sits 28 units lower and
        // fully transparent from the first frame.
        translation.TranslateY = 28;
        translation.TranslateX = 0;

        image.Opacity = 0;

        var storyboard = new Storyboard();
        // Both animations share the 167 ms duration and ease-out curve, so the element fades from
        // 0 to 1 while rising from 28 to 0.
        var opacityAnimation = new DoubleAnimation { From = 0, To = 1, Duration = new Duration(duration), EasingFunction = easingFunction };
        Storyboard.SetTarget(opacityAnimation, image);
        // Targets are named by property string, so the element must expose Opacity and the
        // transform must expose TranslateY.
        Storyboard.SetTargetProperty(opacityAnimation, "Opacity");
        storyboard.Children.Add(opacityAnimation);

        var translateYAnimation = new DoubleAnimation { From = 28, To = 0, Duration = new Duration(duration), EasingFunction = easingFunction };
        Storyboard.SetTarget(translateYAnimation, translation);
        Storyboard.SetTargetProperty(translateYAnimation, "TranslateY");
        storyboard.Children.Add(translateYAnimation);

        storyboard.Begin();
    }
    void UpdateViewState(bool bDataQuerying, bool bEmpty, bool bServerSource = false)
    {
        // Maps the two flags to a state: querying and empty gives Idle, not querying and empty
        // gives Loaded, and any non-empty source gives Loading whether or not a query is still
        // running. For example, (true, false) becomes Loading and (false, true) becomes Loaded.
        LoadState loadState = LoadState.Idle;
        if (!bDataQuerying || !bEmpty)
        {
            loadState = bEmpty ? LoadState.Loaded : LoadState.Loading;
        }

        // A repeated Idle or Loaded result is skipped unless a radio switch set isOthersScrolling;
        // Loading always goes on to ApplyViewState.
        if (loadState == mediaLoadState && loadState != LoadState.Loading && !isOthersScrolling)
        {
            return;
        }

        mediaLoadState = loadState;

        // Animates only when entering Loading while loadingGrid is hidden or right after a source
        // switch. loadingGrid.Visibility is read here, before ApplyViewState changes it.
        bool bAnimate = loadState == LoadState.Loading && (loadingGrid.Visibility != Visibility.Visible || isOthersScrolling);

        // The flag is consumed once, so later updates on the same source follow the normal skip
        // and animation rules.
        isOthersScrolling = false;

        ApplyViewState(loadState, bServerSource, bAnimate);
    }
    void UpdateSelectedSource()
    {
        var find = false;

        // Media and others are tested first, then the server lists; find records whether any
        // checked button was seen.
        if (mediaRadioButton.IsChecked == true)
        {
            // Local sources pass false, so an empty result shows mediaEmptyPanel.
            UpdateViewState(isMediaLoadStarted, ImagesOfMedia.Count == 0, false);
            find = true;
        }
        else if (othersRadioButton.IsChecked == true)
        {
            UpdateViewState(isOthersLoadStarted, ImagesOfOthers.Count == 0, false);
            find = true;
        }
        else
        {
            foreach (var ssearchEmbyRelatedInfo in SearchEmbyRelatedInfoList)
            {
                if (ssearchEmbyRelatedInfo.EmbyRadioButton.IsChecked == true)
                {
                    // Server sources pass true, so an empty result shows othersEmptyPanel. The
                    // first checked Emby button ends this scan.
                    UpdateViewState(ssearchEmbyRelatedInfo._bEmbyDataQuerying, ssearchEmbyRelatedInfo.ImagesOfEmby.Count == 0, true);
                    ResetMediaScroll();
                    find = true;
                    break;
                }
            }

            // The Jellyfin and Fnos scans run only when no earlier list had a checked button.
            if (!find)
            {
                foreach (var ssearchJellyfinRelatedInfo in SearchJellyfinRelatedInfoList)
                {
                    if (ssearchJellyfinRelatedInfo.JellyfinRadioButton.IsChecked == true)
                    {
                        UpdateViewState(ssearchJellyfinRelatedInfo._bJellyfinDataQuerying, ssearchJellyfinRelatedInfo.ImagesOfJellyfin.Count == 0, true);
                        ResetMediaScroll();
                        find = true;
                        break;
                    }
                }
            }

            if (!find)
            {
                foreach (var ssearchFnosRelatedInfo in SearchFnosRelatedInfoList)
                {
                    if (ssearchFnosRelatedInfo.FnosRadioButton.IsChecked == true)
                    {
                        UpdateViewState(ssearchFnosRelatedInfo._bFnosDataQuerying, ssearchFnosRelatedInfo.ImagesOfFnos.Count == 0, true);
                        ResetMediaScroll();
                        find = true;
                        break;
                    }
                }
            }

            // This Zspace scan has no find guard, so it runs in every server case, including after
            // an earlier match.
            foreach (var ssearchZspaceRelatedInfo in SearchZspaceRelatedInfoList)
            {
                if (ssearchZspaceRelatedInfo.ZspaceRadioButton.IsChecked == true)
                {
                    UpdateViewState(ssearchZspaceRelatedInfo._bZspaceDataQuerying, ssearchZspaceRelatedInfo.ImagesOfZspace.Count == 0, true);
                    ResetMediaScroll();
                    find = true;
                    break;
                }
            }
        }

        // With nothing checked anywhere, the media button is checked as the fallback source.
        if (!find)
        {
            mediaRadioButton.IsChecked = true;
        }
    }
    void ApplyViewState(LoadState loadState, bool bServerSource = false, bool bAnimate = true)
    {
        switch (loadState)
        {
            // Idle shows loadingRing with the radio buttons. radioButtonPanel stays visible in all
            // three states.
            case LoadState.Idle:
                loadingRing.Visibility = Visibility.Visible;
                radioButtonPanel.Visibility = Visibility.Visible;
                loadingGrid.Visibility = Visibility.Collapsed;
                mediaEmptyPanel.Visibility = Visibility.Collapsed;
                othersEmptyPanel.Visibility = Visibility.Collapsed;
                break;
            case LoadState.Loading:
                loadingRing.Visibility = Visibility.Collapsed;
                radioButtonPanel.Visibility = Visibility.Visible;
                mediaEmptyPanel.Visibility = Visibility.Collapsed;
                othersEmptyPanel.Visibility = Visibility.Collapsed;
                // When animating, loadingGrid becomes visible at opacity 0 and the entrance
                // animation fades it in. Otherwise it is shown at once, and setting Opacity to 1
                // replaces the local 0 that the animated branch assigns.
                if (bAnimate)
                {
                    loadingGrid.Opacity = 0;
                    loadingGrid.Visibility = Visibility.Visible;
                    PlayEntranceAnimation(loadingGrid, mediaOverlayTransform);
                }
                else
                {
                    loadingGrid.Opacity = 1;
                    loadingGrid.Visibility = Visibility.Visible;
                }
                break;
            case LoadState.Loaded:
                loadingRing.Visibility = Visibility.Collapsed;
                radioButtonPanel.Visibility = Visibility.Visible;
                loadingGrid.Visibility = Visibility.Collapsed;
                // An empty server source gets othersEmptyPanel, animated with mediaTransform; an
                // empty local source gets mediaEmptyPanel, animated with othersTransform.
                if (bServerSource)
                {
                    mediaEmptyPanel.Visibility = Visibility.Collapsed;
                    othersEmptyPanel.Visibility = Visibility.Visible;
                    PlayEntranceAnimation(othersEmptyPanel, mediaTransform);
                }
                else
                {
                    othersEmptyPanel.Visibility = Visibility.Collapsed;
                    mediaEmptyPanel.Visibility = Visibility.Visible;
                    PlayEntranceAnimation(mediaEmptyPanel, othersTransform);
                }
                break;
        }
    }
    void OnProgressRingLoaded(object? sender, RoutedEventArgs e)
    {
        if (sender is ProgressRing progressRing)
        {
            // IsActive follows Visibility, so a collapsed ring is inactive. The callback keeps the
            // two in step when ApplyViewState later toggles loadingRing. Loaded can fire more than
            // once for an element, and each time another callback is registered.
            progressRing.IsActive = progressRing.Visibility == Visibility.Visible;
            progressRing.RegisterPropertyChangedCallback(UIElement.VisibilityProperty, (s, dp) =>
            {
                if (s is ProgressRing ring)
                {
                    ring.IsActive = ring.Visibility == Visibility.Visible;
                }
            });
        }
    }
}

/// <summary>Log sources of the search page.</summary>
internal static class LogChannel
{
    /// <summary>
    /// nameof makes the value the constant string SearchVideoPage, which is passed as the channel
    /// to LogService.Log.
    /// </summary>
    public const string SearchVideoPage = nameof(SearchVideoPage);
}
