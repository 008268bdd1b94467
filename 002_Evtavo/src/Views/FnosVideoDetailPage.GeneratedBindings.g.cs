using Evtavo.Core;
using Evtavo.ViewModels;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media.Imaging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Windows.UI.Core;
using WinRT;
using StringPool = Resources.StringPool;

namespace Evtavo.Views
{
    public sealed partial class FnosVideoDetailPage : Page, IComponentConnector
    {
        private partial class ComponentBinder : IComponentConnector, ContextMenuState
        {
            /// <summary>
            /// Every update step runs only when its phase shares at least one set bit with this
            /// mask. A phase of zero never passes, so nothing is written for it.
            /// </summary>
            private const int UpdateMask = -1073741823;

            /// <summary>
            /// Stores each named element the markup hands over, keyed by its connection id. Ids
            /// without a case are ignored, so an element whose id is missing here keeps its field
            /// null and later setters get null.
            /// </summary>
            public void Connect(int connectionId, object target)
            {
                switch (connectionId)
                {
                    case 13:
                        episodeScroller = target.As<ScrollViewer>();
                        break;
                    case 15:
                        loadingRing = target.As<ProgressRing>();
                        break;
                    case 17:
                        titleBlock = target.As<TextBlock>();
                        break;
                    case 18:
                        subtitleBlock = target.As<TextBlock>();
                        break;
                    case 19:
                        detailGrid = target.As<Grid>();
                        break;
                    case 20:
                        actionPanel = target.As<StackPanel>();
                        break;
                    case 22:
                        nameBlock = target.As<TextBlock>();
                        break;
                    case 23:
                        fileSrcBlock = target.As<TextBlock>();
                        break;
                    case 24:
                        runtimeText = target.As<TextBlock>();
                        break;
                    case 25:
                        castGrid = target.As<Grid>();
                        break;
                    case 26:
                        genreText = target.As<TextBlock>();
                        break;
                    case 27:
                        seasonGrid = target.As<Grid>();
                        break;
                    case 28:
                        overviewText = target.As<TextBlock>();
                        break;
                    case 30:
                        actorList = target.As<ListBox>();
                        break;
                    case 35:
                        playButton = target.As<Button>();
                        break;
                    case 36:
                        favoriteButton = target.As<Button>();
                        break;
                    case 38:
                        episodeList = target.As<ListBox>();
                        break;
                    case 41:
                        episodeButton = target.As<Button>();
                        break;
                    case 42:
                        leftSwitchBorder = target.As<Border>();
                        break;
                    case 43:
                        backdropBorder = target.As<Border>();
                        break;
                    case 44:
                        nextButton = target.As<Button>();
                        break;
                    case 45:
                        nextSeasonButton = target.As<Button>();
                        break;
                    case 46:
                        seasonLabel = target.As<TextBlock>();
                        break;
                    case 50:
                        episodeLabel = target.As<TextBlock>();
                        break;
                    case 51:
                        moreButton = target.As<Button>();
                        break;
                    case 53:
                        headerGrid = target.As<Grid>();
                        break;
                    case 54:
                        coverImage = target.As<Image>();
                        break;
                    case 55:
                        coverBlock = target.As<TextBlock>();
                        break;
                    case 57:
                        codecText = target.As<TextBlock>();
                        break;
                    case 58:
                        linkRun = target.As<Run>();
                        break;
                    case 59:
                        categoryBlock = target.As<TextBlock>();
                        break;
                    case 60:
                        dateBlock = target.As<TextBlock>();
                        break;
                    case 61:
                        chipBorder = target.As<Border>();
                        break;
                    case 62:
                        chipText = target.As<TextBlock>();
                        break;
                    case 63:
                        badgeBorder = target.As<Border>();
                        break;
                    case 64:
                        badgeText = target.As<TextBlock>();
                        break;
                    case 65:
                        statusBorder = target.As<Border>();
                        break;
                    case 66:
                        resolutionLabel = target.As<TextBlock>();
                        break;
                    case 67:
                        flagBorder = target.As<Border>();
                        break;
                    case 68:
                        flagText = target.As<TextBlock>();
                        break;
                    case 69:
                        footerText = target.As<TextBlock>();
                        break;
                }
            }

            /// <summary>
            /// No element gets its own binding connector, so every element is bound through this
            /// class.
            /// </summary>
            public IComponentConnector GetBindingConnector(int connectionId, object target)
            {
                return null;
            }

            /// <summary>
            /// Runs the full update only when none is pending. Activation and load events can fire
            /// many times, and after the first full update they do nothing until ClearEpisodeList
            /// clears the flag.
            /// </summary>
            public void ResetBindings()
            {
                if (!hasPendingUpdate)
                {
                    ClearEpisodeCache();
                }
            }

            /// <summary>
            /// Pushes every bound value from the owner page, then marks the update as done. The
            /// flag is set after the update, so an exception inside the update leaves it unset and
            /// the next ResetBindings tries again.
            /// </summary>
            public void ClearEpisodeCache()
            {
                UpdateFromPage(ownerPage, AllChangedFlags);
                hasPendingUpdate = true;
            }

            /// <summary>
            /// Drops every tracked source in the binder and clears the flag, so the next
            /// ResetBindings or ClearEpisodeCache call redoes the whole update.
            /// </summary>
            public void ClearEpisodeList()
            {
                binder.Reset();
                hasPendingUpdate = false;
            }

            /// <summary>
            /// Always throws. Nothing can be selected through this method.
            /// </summary>
            public void SelectEpisode(int index)
            {
                throw new ArgumentException(StringPool.aGY());
            }

            /// <summary>
            /// The binder is reset before the new page is taken, so values from a previous page
            /// stop being tracked even when the call returns false. On null the old page reference
            /// is kept and false is returned.
            /// </summary>
            public bool TrySetPage(object item)
            {
                binder.Reset();
                if (item != null)
                {
                    ownerPage = item.As<FnosVideoDetailPage>();
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Each activation goes through the pending-update check, so only the first activation
            /// after a reset writes values.
            /// </summary>
            public void OnWindowActivated(object sender, Microsoft.UI.Xaml.WindowActivatedEventArgs args)
            {
                ResetBindings();
            }

            /// <summary>
            /// Same rule as activation: repeated loads write values only when no update is pending.
            /// </summary>
            public void OnElementLoaded(FrameworkElement element, object args)
            {
                ResetBindings();
            }

            /// <summary>
            /// Held weakly so this binder does not keep the root element alive. It must be set
            /// before the first GetConverter call.
            /// </summary>
            public void SetRootElement(FrameworkElement element)
            {
                rootElement = new WeakReference<FrameworkElement>(element);
            }

            /// <summary>
            /// On the first call the root's resource dictionary is cached and the weak reference is
            /// dropped. Later calls use only the cached dictionary, so changing the root afterwards
            /// has no effect.
            /// </summary>
            public IValueConverter GetConverter(string key)
            {
                if (resources == null)
                {
                    rootElement.TryGetTarget(out FrameworkElement element);
                    resources = element.Resources;
                    rootElement = null;
                }
                // A key missing from the root's resources is looked up in the application
                // resources. A key in neither dictionary is not caught here.
                return (IValueConverter)(resources.ContainsKey(key) ? resources[key] : Application.Current.Resources[key]);
            }

            /// <summary>
            /// The view model is applied before the page-level parts, so its text and visibility
            /// values are set first. With no page, only the header visibility is reset.
            /// </summary>
            private void UpdateFromPage(FnosVideoDetailPage page, int phase)
            {
                if (page != null)
                {
                    if ((phase & UpdateMask) != 0)
                    {
                        // Both collection overloads of UpdateActorList are called; the argument's
                        // element type picks the overload and thus whether actorList or
                        // episodeList is filled.
                        UpdateFromViewModel(page.ViewModel, phase);
                        UpdateActorListVisibility(page.GetLazyEpisodes(), phase);
                        // These helpers receive the page's own controls and take visibility or
                        // width from their current state, so they see whatever those controls hold
                        // at this moment.
                        OnDescriptionChanged(page.titleText, phase);
                        OnSeasonTextChanged(page.subtitleText, phase);
                        UpdateActorList(page.GetActorItems(), phase);
                        UpdateActorList(page.GetEpisodeItems(), phase);
                        OnPlayButtonChanged(page.episodeHeaderButton, phase);
                        OnFavoriteButtonChanged(page.episodeRightButton, phase);
                        OnOverflowChanged(page.seasonText, phase);
                        OnHeadGridChanged(page.detailGrid, phase);
                        OnDateChanged(page.yearText, phase);
                        OnCountChanged(page.ratingText, phase);
                        OnStatusChanged(page.genreText, phase);
                        OnProgressChanged(page.runtimeText, phase);
                    }
                }
                else if ((phase & UpdateMask) != 0)
                {
                    RefreshLayout(phase);
                }
            }

            /// <summary>
            /// The binder is given the view model even when it is null, so a previous view model
            /// stops being tracked before anything else happens.
            /// </summary>
            private void UpdateFromViewModel(FnosVideoDetailViewModel viewModel, int phase)
            {
                binder.SetViewModel(viewModel);
                if (viewModel != null)
                {
                    if ((phase & UpdateMask) != 0)
                    {
                        // The order below matches the view-model properties one to one. Several
                        // setters write more than one element, so moving a call also moves when
                        // those elements change.
                        UpdateLoadingVisibility(viewModel.IsShowLoadingProgress, phase);
                        UpdateTitleText(viewModel.VideoDescription, phase);
                        UpdateSubtitleText(viewModel.VideoTitle, phase);
                        UpdatePageWidth(viewModel.PageActualWidth, phase);
                        UpdateHeadCoverHeight(viewModel.HeadCoverGridMaxHeight, phase);
                        UpdateNameText(viewModel.FileName, phase);
                        UpdateFileSrcText(viewModel.FileSrcInfo, phase);
                        UpdateTimeSpanText(viewModel.VideoTimeSpan, phase);
                        UpdateResolutionText(viewModel.VideoResolution, phase);
                        UpdateSizeText(viewModel.FileSize, phase);
                        UpdatePlayButtonEnabled(viewModel.IsCanLeftSwichActorAvatarList, phase);
                        UpdatePlayButtonVisibility(viewModel.IsShowLeftRightSwichActorAvatarList, phase);
                        UpdateFavoriteButtonEnabled(viewModel.IsCanRightSwichActorAvatarList, phase);
                        UpdateNextButtonEnabled(viewModel.IsCanRightSwichSeasonEpisodeList, phase);
                        UpdateNextButtonVisibility(viewModel.IsShowLeftRightSwichSeasonEpisodeList, phase);
                        UpdatePrevButtonEnabled(viewModel.IsCanLeftSwichSeasonEpisodeList, phase);
                        UpdateTagText(viewModel.CurrentSeasonText, phase);
                        UpdateRatingButtonEnabled(viewModel.IsDataloadOk, phase);
                        UpdateCategoryText(viewModel.VideoScore, phase);
                        UpdateDateText(viewModel.VideoDate, phase);
                        UpdateScoreText(viewModel.EpisodeTotalShow, phase);
                        UpdateCountText(viewModel.VideoCategoryLabel, phase);
                        UpdateStartTimeText(viewModel.StartPlayTimeSpan, phase);
                    }
                }
                else if ((phase & UpdateMask) != 0)
                {
                    // With no view model only the header visibility is written, from a fixed
                    // value. The other elements keep what they last showed.
                    UpdateHeaderVisibility(phase);
                }
            }

            /// <summary>
            /// The scroller's visibility and the ring's active state both come from the same flag,
            /// so they always change together.
            /// </summary>
            private void UpdateLoadingVisibility(bool isLoading, int phase)
            {
                if ((phase & UpdateMask) != 0)
                {
                    // A converter parameter is passed here and not in the other
                    // boolean-to-visibility calls that use this converter key.
                    BindingSetters.SetVisibility(episodeScroller, (Visibility)GetConverter(StringPool.OC()).Convert(isLoading, typeof(Visibility), StringPool.GetString9(), null));
                    BindingSetters.SetProgressActive(loadingRing, isLoading);
                }
            }

            private void UpdateTitleText(string text, int phase)
            {
                if ((phase & UpdateMask) != 0)
                {
                    BindingSetters.SetTextBlockText(titleBlock, text, null);
                    // The header's visibility and the link run follow the same text as the title
                    // block, so an empty title also affects the header.
                    BindingSetters.SetVisibility(headerGrid, (Visibility)GetConverter(StringPool.aGy()).Convert(text, typeof(Visibility), null, null));
                    BindingSetters.SetRunText(linkRun, text, null);
                }
            }

            private void UpdateSubtitleText(string text, int phase)
            {
                if ((phase & UpdateMask) != 0)
                {
                    BindingSetters.SetTextBlockText(subtitleBlock, text, null);
                    BindingSetters.SetTextBlockText(episodeLabel, text, null);
                }
            }

            /// <summary>
            /// The page width is turned into the grid's height through a converter with a
            /// parameter; the grid's width is not set here.
            /// </summary>
            private void UpdatePageWidth(double width, int phase)
            {
                if ((phase & UpdateMask) != 0)
                {
                    BindingSetters.SetHeight(detailGrid, (double)GetConverter(StringPool.aGZ()).Convert(width, typeof(double), StringPool.aGz(), null));
                }
            }

            /// <summary>
            /// Only a maximum is set on the same grid whose height UpdatePageWidth writes, so the
            /// converted height is capped by this value.
            /// </summary>
            private void UpdateHeadCoverHeight(int maxHeight, int phase)
            {
                if ((phase & UpdateMask) != 0)
                {
                    BindingSetters.SetMaxHeight(detailGrid, maxHeight);
                }
            }

            /// <summary>
            /// The action panel and the episode button get their visibility from the same converter
            /// and the same lazy episode list, so they are always shown or hidden together.
            /// </summary>
            private void UpdateActorListVisibility(IList<Lazy<FnosSeasonEpisodeInfo>> episodes, int phase)
            {
                if ((phase & UpdateMask) != 0)
                {
                    BindingSetters.SetVisibility(actionPanel, (Visibility)GetConverter(StringPool.agA()).Convert(episodes, typeof(Visibility), null, null));
                    BindingSetters.SetVisibility(episodeButton, (Visibility)GetConverter(StringPool.agA()).Convert(episodes, typeof(Visibility), null, null));
                }
            }

            private void UpdateNameText(string text, int phase)
            {
                if ((phase & UpdateMask) != 0)
                {
                    BindingSetters.SetTextBlockText(nameBlock, text, null);
                    // The name block's visibility follows its own text through the converter
                    // shared with the other text-driven sections.
                    BindingSetters.SetVisibility(nameBlock, (Visibility)GetConverter(StringPool.aGy()).Convert(text, typeof(Visibility), null, null));
                }
            }

            private void UpdateFileSrcText(string text, int phase)
            {
                if ((phase & UpdateMask) != 0)
                {
                    BindingSetters.SetTextBlockText(fileSrcBlock, text, null);
                }
            }

            private void UpdateTimeSpanText(string text, int phase)
            {
                if ((phase & UpdateMask) != 0)
                {
                    BindingSetters.SetTextBlockText(runtimeText, text, null);
                }
            }

            /// <summary>
            /// The block is handed to the binder before its text is read, so later text changes
            /// keep being tracked. A null block is still handed over, which stops tracking the old
            /// one, but no visibility is written.
            /// </summary>
            private void OnDescriptionChanged(TextBlock textBlock, int phase)
            {
                binder.SetTitleTextBlock(textBlock);
                if (textBlock != null && (phase & UpdateMask) != 0)
                {
                    UpdateDescriptionVisibility(textBlock.Text, phase);
                }
            }

            private void UpdateDescriptionVisibility(string text, int phase)
            {
                if ((phase & UpdateMask) != 0)
                {
                    BindingSetters.SetVisibility(castGrid, (Visibility)GetConverter(StringPool.aGy()).Convert(text, typeof(Visibility), null, null));
                }
            }

            /// <summary>
            /// The resolution appears in two places, the genre text block and the resolution label.
            /// </summary>
            private void UpdateResolutionText(string text, int phase)
            {
                if ((phase & UpdateMask) != 0)
                {
                    BindingSetters.SetTextBlockText(genreText, text, null);
                    BindingSetters.SetTextBlockText(resolutionLabel, text, null);
                }
            }

            private void OnSeasonTextChanged(TextBlock textBlock, int phase)
            {
                binder.SetSubtitleTextBlock(textBlock);
                if (textBlock != null && (phase & UpdateMask) != 0)
                {
                    UpdateSeasonVisibility(textBlock.Text, phase);
                }
            }

            private void UpdateSeasonVisibility(string text, int phase)
            {
                if ((phase & UpdateMask) != 0)
                {
                    BindingSetters.SetVisibility(seasonGrid, (Visibility)GetConverter(StringPool.aGy()).Convert(text, typeof(Visibility), null, null));
                }
            }

            /// <summary>
            /// The file size is written to both the overview text and the flag text.
            /// </summary>
            private void UpdateSizeText(string text, int phase)
            {
                if ((phase & UpdateMask) != 0)
                {
                    BindingSetters.SetTextBlockText(overviewText, text, null);
                    BindingSetters.SetTextBlockText(flagText, text, null);
                }
            }

            /// <summary>
            /// Gives the binder the list before any check on phase, so the tracked list is replaced
            /// even when nothing is written to the control. A null list clears the items source.
            /// </summary>
            private void UpdateActorList(ObservableCollection<FnosRelatedActorInfo> actors, int phase)
            {
                binder.SetActorAvatarList(actors);
                if ((phase & UpdateMask) != 0)
                {
                    BindingSetters.SetItemsSource(actorList, actors, null);
                }
            }

            private void UpdatePlayButtonEnabled(bool isEnabled, int phase)
            {
                if ((phase & UpdateMask) != 0)
                {
                    BindingSetters.SetIsEnabled(playButton, isEnabled);
                }
            }

            /// <summary>
            /// One flag sets the visibility of both buttons, while each button's enabled state has
            /// its own view-model flag.
            /// </summary>
            private void UpdatePlayButtonVisibility(bool isVisible, int phase)
            {
                if ((phase & UpdateMask) != 0)
                {
                    BindingSetters.SetVisibility(playButton, (Visibility)GetConverter(StringPool.OC()).Convert(isVisible, typeof(Visibility), null, null));
                    BindingSetters.SetVisibility(favoriteButton, (Visibility)GetConverter(StringPool.OC()).Convert(isVisible, typeof(Visibility), null, null));
                }
            }

            private void UpdateFavoriteButtonEnabled(bool isEnabled, int phase)
            {
                if ((phase & UpdateMask) != 0)
                {
                    BindingSetters.SetIsEnabled(favoriteButton, isEnabled);
                }
            }

            /// <summary>
            /// Overload for season episodes. The binder's overload is chosen by element type, so
            /// the actor list and the episode list are tracked apart.
            /// </summary>
            private void UpdateActorList(ObservableCollection<FnosSeasonEpisodeInfo> episodes, int phase)
            {
                binder.SetActorAvatarList(episodes);
                if ((phase & UpdateMask) != 0)
                {
                    BindingSetters.SetItemsSource(episodeList, episodes, null);
                }
            }

            /// <summary>
            /// The left switch border's opacity follows the enabled state of the page's episode
            /// header button, not of playButton.
            /// </summary>
            private void OnPlayButtonChanged(Button button, int phase)
            {
                binder.SetNextButton(button);
                if (button != null && (phase & UpdateMask) != 0)
                {
                    UpdateLeftSwitchOpacity(button.IsEnabled, phase);
                }
            }

            /// <summary>
            /// Enabled state becomes an opacity through a converter, so a disabled arrow fades out
            /// and stays in the layout.
            /// </summary>
            private void UpdateLeftSwitchOpacity(bool isEnabled, int phase)
            {
                if ((phase & UpdateMask) != 0)
                {
                    BindingSetters.SetOpacity(leftSwitchBorder, (double)GetConverter(StringPool.aga()).Convert(isEnabled, typeof(double), null, null));
                }
            }

            /// <summary>
            /// Same rule for the right side: the backdrop border's opacity follows the page's right
            /// episode button.
            /// </summary>
            private void OnFavoriteButtonChanged(Button button, int phase)
            {
                binder.SetPreviousButton(button);
                if (button != null && (phase & UpdateMask) != 0)
                {
                    UpdateRightSwitchOpacity(button.IsEnabled, phase);
                }
            }

            private void UpdateRightSwitchOpacity(bool isEnabled, int phase)
            {
                if ((phase & UpdateMask) != 0)
                {
                    BindingSetters.SetOpacity(backdropBorder, (double)GetConverter(StringPool.aga()).Convert(isEnabled, typeof(double), null, null));
                }
            }

            private void UpdateNextButtonEnabled(bool isEnabled, int phase)
            {
                if ((phase & UpdateMask) != 0)
                {
                    BindingSetters.SetIsEnabled(nextButton, isEnabled);
                }
            }

            /// <summary>
            /// Next and next-season buttons share one visibility flag; only their enabled states
            /// differ.
            /// </summary>
            private void UpdateNextButtonVisibility(bool isVisible, int phase)
            {
                if ((phase & UpdateMask) != 0)
                {
                    BindingSetters.SetVisibility(nextButton, (Visibility)GetConverter(StringPool.OC()).Convert(isVisible, typeof(Visibility), null, null));
                    BindingSetters.SetVisibility(nextSeasonButton, (Visibility)GetConverter(StringPool.OC()).Convert(isVisible, typeof(Visibility), null, null));
                }
            }

            /// <summary>
            /// The previous-list flag sets the enabled state of nextSeasonButton.
            /// </summary>
            private void UpdatePrevButtonEnabled(bool isEnabled, int phase)
            {
                if ((phase & UpdateMask) != 0)
                {
                    BindingSetters.SetIsEnabled(nextSeasonButton, isEnabled);
                }
            }

            private void UpdateTagText(string text, int phase)
            {
                if ((phase & UpdateMask) != 0)
                {
                    BindingSetters.SetTextBlockText(seasonLabel, text, null);
                }
            }

            private void UpdateRatingButtonEnabled(bool isEnabled, int phase)
            {
                if ((phase & UpdateMask) != 0)
                {
                    BindingSetters.SetIsEnabled(moreButton, isEnabled);
                }
            }

            /// <summary>
            /// The cover image and block are shown only while the page's season text is trimmed, so
            /// they show only when that text is cut off.
            /// </summary>
            private void OnOverflowChanged(TextBlock textBlock, int phase)
            {
                binder.SetTrimmedTextBlock(textBlock);
                if (textBlock != null && (phase & UpdateMask) != 0)
                {
                    UpdateTrimmedVisibility(textBlock.IsTextTrimmed, phase);
                }
            }

            private void UpdateTrimmedVisibility(bool isTrimmed, int phase)
            {
                if ((phase & UpdateMask) != 0)
                {
                    // A boolean maps straight to Visible or Collapsed here, without a converter.
                    SetCoverVisibility(isTrimmed ? Visibility.Visible : Visibility.Collapsed, phase);
                }
            }

            private void SetCoverVisibility(Visibility visibility, int phase)
            {
                if ((phase & UpdateMask) != 0)
                {
                    BindingSetters.SetVisibility(coverImage, visibility);
                    BindingSetters.SetVisibility(coverBlock, visibility);
                }
            }

            /// <summary>
            /// The codec text takes its width from the head cover grid's Width property, which is
            /// NaN while that grid has no explicit width.
            /// </summary>
            private void OnHeadGridChanged(Grid grid, int phase)
            {
                binder.SetHeadCoverGrid(grid);
                if (grid != null && (phase & UpdateMask) != 0)
                {
                    UpdateHeadGridWidth(grid.Width, phase);
                }
            }

            private void UpdateHeadGridWidth(double width, int phase)
            {
                if ((phase & UpdateMask) != 0)
                {
                    BindingSetters.SetWidth(codecText, width);
                }
            }

            private void UpdateCategoryText(string text, int phase)
            {
                if ((phase & UpdateMask) != 0)
                {
                    BindingSetters.SetTextBlockText(categoryBlock, text, null);
                }
            }

            private void UpdateDateText(string text, int phase)
            {
                if ((phase & UpdateMask) != 0)
                {
                    BindingSetters.SetTextBlockText(dateBlock, text, null);
                }
            }

            /// <summary>
            /// The chip border's visibility follows the page's year text, while the chip's text
            /// comes from the view model's episode total.
            /// </summary>
            private void OnDateChanged(TextBlock textBlock, int phase)
            {
                binder.SetDurationTextBlock(textBlock);
                if (textBlock != null && (phase & UpdateMask) != 0)
                {
                    UpdateScoreVisibility(textBlock.Text, phase);
                }
            }

            private void UpdateScoreVisibility(string text, int phase)
            {
                if ((phase & UpdateMask) != 0)
                {
                    BindingSetters.SetVisibility(chipBorder, (Visibility)GetConverter(StringPool.aGy()).Convert(text, typeof(Visibility), null, null));
                }
            }

            private void UpdateScoreText(string text, int phase)
            {
                if ((phase & UpdateMask) != 0)
                {
                    BindingSetters.SetTextBlockText(chipText, text, null);
                }
            }

            /// <summary>
            /// The badge border's visibility follows the page's rating text, while the badge text
            /// comes from the view model's category label.
            /// </summary>
            private void OnCountChanged(TextBlock textBlock, int phase)
            {
                binder.SetResolutionTextBlock(textBlock);
                if (textBlock != null && (phase & UpdateMask) != 0)
                {
                    UpdateCountVisibility(textBlock.Text, phase);
                }
            }

            private void UpdateCountVisibility(string text, int phase)
            {
                if ((phase & UpdateMask) != 0)
                {
                    BindingSetters.SetVisibility(badgeBorder, (Visibility)GetConverter(StringPool.aGy()).Convert(text, typeof(Visibility), null, null));
                }
            }

            private void UpdateCountText(string text, int phase)
            {
                if ((phase & UpdateMask) != 0)
                {
                    BindingSetters.SetTextBlockText(badgeText, text, null);
                }
            }

            /// <summary>
            /// The status border's visibility follows the page's genre text.
            /// </summary>
            private void OnStatusChanged(TextBlock textBlock, int phase)
            {
                binder.SetInfoTextBlock(textBlock);
                if (textBlock != null && (phase & UpdateMask) != 0)
                {
                    UpdateStatusVisibility(textBlock.Text, phase);
                }
            }

            private void UpdateStatusVisibility(string text, int phase)
            {
                if ((phase & UpdateMask) != 0)
                {
                    BindingSetters.SetVisibility(statusBorder, (Visibility)GetConverter(StringPool.aGy()).Convert(text, typeof(Visibility), null, null));
                }
            }

            /// <summary>
            /// The flag border's visibility follows the page's runtime text, while the flag text
            /// itself holds the file size.
            /// </summary>
            private void OnProgressChanged(TextBlock textBlock, int phase)
            {
                binder.SetSummaryTextBlock(textBlock);
                if (textBlock != null && (phase & UpdateMask) != 0)
                {
                    UpdateProgressVisibility(textBlock.Text, phase);
                }
            }

            private void UpdateProgressVisibility(string text, int phase)
            {
                if ((phase & UpdateMask) != 0)
                {
                    BindingSetters.SetVisibility(flagBorder, (Visibility)GetConverter(StringPool.aGy()).Convert(text, typeof(Visibility), null, null));
                }
            }

            private void UpdateStartTimeText(string text, int phase)
            {
                if ((phase & UpdateMask) != 0)
                {
                    BindingSetters.SetTextBlockText(footerText, text, null);
                }
            }

            private void RefreshLayout(int phase)
            {
                UpdateHeaderVisibility(phase);
            }

            /// <summary>
            /// The visibility comes from a fixed string converted by the XAML helper, not from any
            /// bound value.
            /// </summary>
            private void UpdateHeaderVisibility(int phase)
            {
                if ((phase & UpdateMask) != 0)
                {
                    BindingSetters.SetVisibility(headerGrid, (Visibility)XamlBindingHelper.ConvertValue(typeof(Visibility), StringPool.hb()));
                }
            }

            private partial class ConnectionState
            {
                /// <summary>
                /// The owner is held weakly so tracked controls and collections do not keep the
                /// binder alive.
                /// </summary>
                private WeakReference<ComponentBinder> owner;
                private FnosVideoDetailViewModel viewModel;
                private TextBlock descriptionBlock;
                private long descriptionVersion;
                private TextBlock subtitleTextBlock;
                private long subtitleTextToken;
                private ObservableCollection<FnosRelatedActorInfo> actorAvatarList;
                private ObservableCollection<FnosSeasonEpisodeInfo> seasonEpisodeList;
                private Button nextButton;
                private long nextButtonToken;
                private Button favoriteButton;
                private long favoriteButtonVersion;
                private TextBlock nameBlock;
                private long nameVersion;
                private Grid headCoverGrid;
                private long headCoverGridToken;
                private TextBlock dateBlock;
                private long dateVersion;
                private TextBlock resolutionTextBlock;
                private long resolutionTextToken;
                private TextBlock countBlock;
                private long countVersion;
                private TextBlock resolutionBlock;
                private long resolutionVersion;

                public ConnectionState(ComponentBinder binder)
                {
                    owner = new WeakReference<ComponentBinder>(binder);
                }

                /// <summary>
                /// When the binder has been collected, the owner is cleared and every tracked
                /// source is released, so later calls return null and do nothing.
                /// </summary>
                public ComponentBinder GetOwner()
                {
                    ComponentBinder binder = null;
                    if (owner != null)
                    {
                        owner.TryGetTarget(out binder);
                        if (binder == null)
                        {
                            owner = null;
                            Reset();
                        }
                    }
                    return binder;
                }

                /// <summary>
                /// Each source is set to null in turn, which stops tracking it. The casts on null
                /// pick the actor and the episode overloads, so both lists are released.
                /// </summary>
                public void Reset()
                {
                    SetViewModel(null);
                    SetTitleTextBlock(null);
                    SetSubtitleTextBlock(null);
                    SetActorAvatarList((ObservableCollection<FnosRelatedActorInfo>)null);
                    SetActorAvatarList((ObservableCollection<FnosSeasonEpisodeInfo>)null);
                    SetNextButton(null);
                    SetPreviousButton(null);
                    SetTrimmedTextBlock(null);
                    SetHeadCoverGrid(null);
                    SetDurationTextBlock(null);
                    SetResolutionTextBlock(null);
                    SetInfoTextBlock(null);
                    SetSummaryTextBlock(null);
                }
            }
        }
    }
}
