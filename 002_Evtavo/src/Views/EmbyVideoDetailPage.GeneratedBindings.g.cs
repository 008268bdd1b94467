using Evtavo.ViewModels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Markup;
using Resources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using WinRT;

namespace Evtavo.Views
{
	public sealed partial class EmbyVideoDetailPage : Page, IComponentConnector
	{
		private partial class PageBindingConnector : IComponentConnector, IPageBindings
		{
			/// <summary>
			/// Every update step ANDs its change set with this mask and does nothing when the
			/// result is zero. A change set that shares no bit with it therefore leaves the page
			/// untouched.
			/// </summary>
			private const int UpdateMask = -1073741823;

			public void Connect(int connectionId, object target)
			{
				// The connection ids match the markup's element ids. Ids not listed here are
				// ignored.
				switch (connectionId)
				{
					case 13:
						detailScroll = target.As<ScrollViewer>();
						break;
					case 15:
						loadingRing = target.As<ProgressRing>();
						break;
					case 17:
						titleText = target.As<TextBlock>();
						break;
					case 18:
						headerTitleText = target.As<TextBlock>();
						break;
					case 19:
						detailsGrid = target.As<Grid>();
						break;
					case 20:
						actorAvatarPanel = target.As<StackPanel>();
						break;
					case 22:
						fileNameText = target.As<TextBlock>();
						break;
					case 23:
						fileSrcInfoText = target.As<TextBlock>();
						break;
					case 24:
						genreText = target.As<TextBlock>();
						break;
					case 25:
						descriptionPanel = target.As<Grid>();
						break;
					case 26:
						resolutionText = target.As<TextBlock>();
						break;
					case 27:
						episodeGrid = target.As<Grid>();
						break;
					case 28:
						episodeText = target.As<TextBlock>();
						break;
					case 30:
						actorList = target.As<ListBox>();
						break;
					case 35:
						actorPrevButton = target.As<Button>();
						break;
					case 36:
						actorNextButton = target.As<Button>();
						break;
					case 38:
						seasonEpisodeList = target.As<ListBox>();
						break;
					case 41:
						previousButton = target.As<Button>();
						break;
					case 42:
						actorPrevBorder = target.As<Border>();
						break;
					case 43:
						actorNextBorder = target.As<Border>();
						break;
					case 44:
						nextButton = target.As<Button>();
						break;
					case 45:
						favoriteButton = target.As<Button>();
						break;
					case 46:
						currentSeasonText = target.As<TextBlock>();
						break;
					case 50:
						subtitleText = target.As<TextBlock>();
						break;
					case 51:
						playButton = target.As<Button>();
						break;
					case 53:
						actorGrid = target.As<Grid>();
						break;
					case 54:
						coverImage = target.As<Image>();
						break;
					case 55:
						posterLabel = target.As<TextBlock>();
						break;
					case 57:
						castText = target.As<TextBlock>();
						break;
					case 58:
						statusRun = target.As<Microsoft.UI.Xaml.Documents.Run>();
						break;
					case 59:
						durationText = target.As<TextBlock>();
						break;
					case 60:
						dateText = target.As<TextBlock>();
						break;
					case 61:
						statusBorder = target.As<Border>();
						break;
					case 62:
						countText = target.As<TextBlock>();
						break;
					case 63:
						categoryBorder = target.As<Border>();
						break;
					case 64:
						categoryLabelText = target.As<TextBlock>();
						break;
					case 65:
						scoreBorder = target.As<Border>();
						break;
					case 66:
						resolutionLabelText = target.As<TextBlock>();
						break;
					case 67:
						dateBorder = target.As<Border>();
						break;
					case 68:
						directorText = target.As<TextBlock>();
						break;
					case 69:
						startPlayTimeText = target.As<TextBlock>();
						break;
				}
			}

			public IComponentConnector GetBindingConnector(int connectionId, object target)
			{
				// No element supplies its own binding connector here.
				return null;
			}

			public void GetPageItems()
			{
				// Binds only once. Repeated window activations or root loads after the first full
				// update do nothing until GetEpisodeLazies resets isBound.
				if (!isBound)
				{
					GetEpisodeCache();
				}
			}

			public void GetEpisodeCache()
			{
				// Pushes every value with allChangesMask before marking the connector bound, so
				// the first pass fills all targets rather than only the changed ones.
				UpdatePageBindings(owningPage, allChangesMask);
				isBound = true;
			}

			public void GetEpisodeLazies()
			{
				// Drops every tracked source and element before clearing isBound, so the next
				// GetPageItems rebuilds from a clean state.
				bindingState.ClearBindings();
				isBound = false;
			}

			public void SelectEpisode(int index)
			{
				throw new ArgumentException(StringPool.GetBindingIndexError());
			}

			public bool SetPageTarget(object target)
			{
				// Clears the previous page's tracked sources first. This also happens when the new
				// target is null, which leaves the owning page unchanged but returns false.
				bindingState.ClearBindings();
				if (target != null)
				{
					owningPage = target.As<EmbyVideoDetailPage>();
					return true;
				}
				return false;
			}

			/// <summary>
			/// Both activation and root loading route through GetPageItems, so whichever fires
			/// first performs the single initial bind.
			/// </summary>
			public void OnWindowActivated(object sender, WindowActivatedEventArgs args)
			{
				GetPageItems();
			}

			public void OnRootLoaded(FrameworkElement sender, object args)
			{
				GetPageItems();
			}

			public void TrackRootElement(FrameworkElement rootElement)
			{
				// Kept weakly so the connector does not keep the page's visual tree alive.
				rootElementRef = new WeakReference<FrameworkElement>(rootElement);
			}

			public IValueConverter ResolveResource(string key)
			{
				// The page resources are read once from the tracked root, then the weak reference
				// is released. TrackRootElement must therefore run, and the root must still be
				// alive, before the first converter lookup. Later calls use the cached dictionary.
				if (pageResources == null)
				{
					rootElementRef.TryGetTarget(out FrameworkElement rootElement);
					pageResources = rootElement.Resources;
					rootElementRef = null;
				}
				// A key missing from the page resources falls back to the application-wide
				// dictionary. The result must be an IValueConverter or the cast throws.
				return (IValueConverter)(pageResources.ContainsKey(key) ? pageResources[key] : Application.Current.Resources[key]);
			}

			private void UpdatePageBindings(EmbyVideoDetailPage page, int changes)
			{
				// With no page, only the fallback visibility for the cast grid is applied. No view
				// model or element values are read.
				if (page != null)
				{
					if ((changes & UpdateMask) != 0)
					{
						// The view model is handled before the element-to-element steps. Later
						// steps read from elements that these view model values have just set,
						// such as button enablement and text.
						UpdateViewModelBindings(page.ViewModel, changes);
						UpdateSeasonVisibility(page.GetLazySeasonEpisodes(), changes);
						UpdateDescriptionBinding(page.actorCountText, changes);
						UpdateSubtitleBinding(page.actorTitleText, changes);
						UpdateActorList(page.GetActors(), changes);
						UpdateSeasonEpisodeList(page.GetSeasonEpisodes(), changes);
						UpdatePlayButtonBinding(page.playButton, changes);
						UpdateSeasonButtonBinding(page.seasonRightButton, changes);
						UpdateTextTrimmedBinding(page.seasonTitleText, changes);
						UpdatePosterGridBinding(page.contentGrid, changes);
						UpdateCategoryBinding(page.seasonCountText, changes);
						UpdateEpisodeBinding(page.episodeTitleText, changes);
						UpdateScoreBinding(page.episodeCountText, changes);
						UpdateDateBinding(page.episodeDescriptionText, changes);
					}
				}
				else if ((changes & UpdateMask) != 0)
				{
					RefreshAll(changes);
				}
			}

			private void UpdateViewModelBindings(EmbyVideoDetailViewModel viewModel, int changes)
			{
				// The view model is registered in the binding state before its values are read. A
				// null view model clears that registration.
				bindingState.SetViewModel(viewModel);
				if (viewModel != null)
				{
					if ((changes & UpdateMask) != 0)
					{
						UpdateScrollVisibility(viewModel.IsShowLoadingProgress, changes);
						UpdateTitleText(viewModel.VideoDescription, changes);
						UpdateHeaderTitle(viewModel.VideoTitle, changes);
						UpdateHeadCoverHeight(viewModel.PageActualWidth, changes);
						UpdateHeadCoverFlag(viewModel.HeadCoverGridMaxHeight, changes);
						// Each step below sets its targets only when the change set intersects
						// UpdateMask. Every call passes the same changes value on.
						UpdateFileName(viewModel.FileName, changes);
						UpdateFileSrcInfo(viewModel.FileSrcInfo, changes);
						UpdateVideoTime(viewModel.VideoTimeSpan, changes);
						UpdateResolution(viewModel.VideoResolution, changes);
						UpdateFileSize(viewModel.FileSize, changes);
						UpdateActorPrevEnabled(viewModel.IsCanLeftSwichActorAvatarList, changes);
						UpdateActorButtonsVisibility(viewModel.IsShowLeftRightSwichActorAvatarList, changes);
						UpdateActorNextEnabled(viewModel.IsCanRightSwichActorAvatarList, changes);
						UpdateSeasonPrevEnabled(viewModel.IsCanRightSwichSeasonEpisodeList, changes);
						UpdateSeasonButtonsVisibility(viewModel.IsShowLeftRightSwichSeasonEpisodeList, changes);
						UpdateSeasonNextEnabled(viewModel.IsCanLeftSwichSeasonEpisodeList, changes);
						UpdateCurrentSeason(viewModel.CurrentSeasonText, changes);
						UpdateEpisodeButtonEnabled(viewModel.IsDataloadOk, changes);
						UpdateGenre(viewModel.VideoScore, changes);
						UpdateVideoDate(viewModel.VideoDate, changes);
						UpdateEpisodeCount(viewModel.EpisodeTotalShow, changes);
						UpdateCategoryLabel(viewModel.VideoCategoryLabel, changes);
						UpdateStartPlayTime(viewModel.StartPlayTimeSpan, changes);
					}
				}
				else if ((changes & UpdateMask) != 0)
				{
					// Without a view model, the cast grid gets the fallback visibility instead of
					// being driven by the description.
					ApplyPosterGridVisibility(changes);
				}
			}

			private void UpdateScrollVisibility(bool value, int changes)
			{
				if ((changes & UpdateMask) != 0)
				{
					// One flag drives two targets. The scroll viewer's visibility goes through the
					// bool-to-visibility converter with a parameter, and the loading ring's
					// activity takes the raw value.
					ComponentBindings.SetVisibility(detailScroll, (Visibility)ResolveResource(StringPool.GetBoolToVisibilityKey()).Convert(value, typeof(Visibility), StringPool.GetString9(), null));
					ComponentBindings.SetIsActive(loadingRing, value);
				}
			}

			private void UpdateTitleText(string value, int changes)
			{
				if ((changes & UpdateMask) != 0)
				{
					ComponentBindings.SetText(titleText, value, null);
					// The same description text fills the title block and the status run. It also
					// hides the cast grid when the converter reports it as empty.
					ComponentBindings.SetVisibility(actorGrid, (Visibility)ResolveResource(StringPool.GetStringToVisibilityKey()).Convert(value, typeof(Visibility), null, null));
					ComponentBindings.SetRunText(statusRun, value, null);
				}
			}

			private void UpdateHeaderTitle(string value, int changes)
			{
				if ((changes & UpdateMask) != 0)
				{
					ComponentBindings.SetText(headerTitleText, value, null);
					ComponentBindings.SetText(subtitleText, value, null);
				}
			}

			private void UpdateHeadCoverHeight(double value, int changes)
			{
				if ((changes & UpdateMask) != 0)
				{
					// The details grid height is derived from the page width through a ratio
					// converter. The max height set in UpdateHeadCoverFlag still caps the result.
					ComponentBindings.SetHeight(detailsGrid, (double)ResolveResource(StringPool.GetWidthRatioConverterKey()).Convert(value, typeof(double), StringPool.GetWidthRatioParameter(), null));
				}
			}

			private void UpdateHeadCoverFlag(int value, int changes)
			{
				if ((changes & UpdateMask) != 0)
				{
					// The integer view model value becomes the grid's MaxHeight and bounds the
					// width-derived height above.
					ComponentBindings.SetMaxHeight(detailsGrid, value);
				}
			}

			private void UpdateSeasonVisibility(IList<Lazy<EmbySeasonEpisodeInfo>> value, int changes)
			{
				if ((changes & UpdateMask) != 0)
				{
					// The list-to-visibility converter decides both targets from the same list, so
					// they always show or hide together.
					ComponentBindings.SetVisibility(actorAvatarPanel, (Visibility)ResolveResource(StringPool.GetListToVisibilityKey()).Convert(value, typeof(Visibility), null, null));
					ComponentBindings.SetVisibility(previousButton, (Visibility)ResolveResource(StringPool.GetListToVisibilityKey()).Convert(value, typeof(Visibility), null, null));
				}
			}

			private void UpdateFileName(string value, int changes)
			{
				if ((changes & UpdateMask) != 0)
				{
					ComponentBindings.SetText(fileNameText, value, null);
					// The file name block is collapsed when its own text converts to hidden, so an
					// empty name leaves no gap.
					ComponentBindings.SetVisibility(fileNameText, (Visibility)ResolveResource(StringPool.GetStringToVisibilityKey()).Convert(value, typeof(Visibility), null, null));
				}
			}

			private void UpdateFileSrcInfo(string value, int changes)
			{
				if ((changes & UpdateMask) != 0)
				{
					ComponentBindings.SetText(fileSrcInfoText, value, null);
				}
			}

			private void UpdateVideoTime(string value, int changes)
			{
				if ((changes & UpdateMask) != 0)
				{
					ComponentBindings.SetText(genreText, value, null);
				}
			}

			private void UpdateDescriptionBinding(TextBlock textBlock, int changes)
			{
				// Element-sourced steps register the element first, then read its current
				// property. A null element is registered as cleared and its dependent step is
				// skipped.
				bindingState.SetDescriptionTextBlock(textBlock);
				if (textBlock != null && (changes & UpdateMask) != 0)
				{
					UpdateDescriptionVisibility(textBlock.Text, changes);
				}
			}

			private void UpdateDescriptionVisibility(string value, int changes)
			{
				if ((changes & UpdateMask) != 0)
				{
					// The description panel's visibility follows the text already shown in the
					// tracked block, not a view model value.
					ComponentBindings.SetVisibility(descriptionPanel, (Visibility)ResolveResource(StringPool.GetStringToVisibilityKey()).Convert(value, typeof(Visibility), null, null));
				}
			}

			private void UpdateResolution(string value, int changes)
			{
				if ((changes & UpdateMask) != 0)
				{
					ComponentBindings.SetText(resolutionText, value, null);
					ComponentBindings.SetText(resolutionLabelText, value, null);
				}
			}

			private void UpdateSubtitleBinding(TextBlock textBlock, int changes)
			{
				bindingState.SetTitleTextBlock(textBlock);
				if (textBlock != null && (changes & UpdateMask) != 0)
				{
					UpdateSubtitleVisibility(textBlock.Text, changes);
				}
			}

			private void UpdateSubtitleVisibility(string value, int changes)
			{
				if ((changes & UpdateMask) != 0)
				{
					ComponentBindings.SetVisibility(episodeGrid, (Visibility)ResolveResource(StringPool.GetStringToVisibilityKey()).Convert(value, typeof(Visibility), null, null));
				}
			}

			private void UpdateFileSize(string value, int changes)
			{
				if ((changes & UpdateMask) != 0)
				{
					ComponentBindings.SetText(episodeText, value, null);
					ComponentBindings.SetText(directorText, value, null);
				}
			}

			private void UpdateActorList(ObservableCollection<EmbyRelatedActorInfo> actors, int changes)
			{
				bindingState.SetActorAvatars(actors);
				if ((changes & UpdateMask) != 0)
				{
					ComponentBindings.SetItemsSource(actorList, actors, null);
				}
			}

			private void UpdateActorPrevEnabled(bool value, int changes)
			{
				if ((changes & UpdateMask) != 0)
				{
					ComponentBindings.SetIsEnabled(actorPrevButton, value);
				}
			}

			private void UpdateActorButtonsVisibility(bool value, int changes)
			{
				if ((changes & UpdateMask) != 0)
				{
					// Both cast arrows share one visibility flag. Their enabled states come from
					// separate flags in the neighbouring steps.
					ComponentBindings.SetVisibility(actorPrevButton, (Visibility)ResolveResource(StringPool.GetBoolToVisibilityKey()).Convert(value, typeof(Visibility), null, null));
					ComponentBindings.SetVisibility(actorNextButton, (Visibility)ResolveResource(StringPool.GetBoolToVisibilityKey()).Convert(value, typeof(Visibility), null, null));
				}
			}

			private void UpdateActorNextEnabled(bool value, int changes)
			{
				if ((changes & UpdateMask) != 0)
				{
					ComponentBindings.SetIsEnabled(actorNextButton, value);
				}
			}

			private void UpdateSeasonEpisodeList(ObservableCollection<EmbySeasonEpisodeInfo> episodes, int changes)
			{
				bindingState.SetActorAvatars(episodes);
				if ((changes & UpdateMask) != 0)
				{
					ComponentBindings.SetItemsSource(seasonEpisodeList, episodes, null);
				}
			}

			private void UpdatePlayButtonBinding(Button button, int changes)
			{
				bindingState.SetPreviousActorButton(button);
				if (button != null && (changes & UpdateMask) != 0)
				{
					// Opacity follows the button's current IsEnabled, which was set earlier in the
					// same pass. The border dims whenever the button is disabled.
					UpdateActorPrevOpacity(button.IsEnabled, changes);
				}
			}

			private void UpdateActorPrevOpacity(bool value, int changes)
			{
				if ((changes & UpdateMask) != 0)
				{
					// The bool-to-opacity converter maps the enabled flag to a double opacity for
					// the border.
					ComponentBindings.SetOpacity(actorPrevBorder, (double)ResolveResource(StringPool.GetBoolToOpacityKey()).Convert(value, typeof(double), null, null));
				}
			}

			private void UpdateSeasonButtonBinding(Button button, int changes)
			{
				bindingState.SetNextActorButton(button);
				if (button != null && (changes & UpdateMask) != 0)
				{
					UpdateActorNextOpacity(button.IsEnabled, changes);
				}
			}

			private void UpdateActorNextOpacity(bool value, int changes)
			{
				if ((changes & UpdateMask) != 0)
				{
					ComponentBindings.SetOpacity(actorNextBorder, (double)ResolveResource(StringPool.GetBoolToOpacityKey()).Convert(value, typeof(double), null, null));
				}
			}

			private void UpdateSeasonPrevEnabled(bool value, int changes)
			{
				if ((changes & UpdateMask) != 0)
				{
					ComponentBindings.SetIsEnabled(nextButton, value);
				}
			}

			private void UpdateSeasonButtonsVisibility(bool value, int changes)
			{
				if ((changes & UpdateMask) != 0)
				{
					// Both season arrows share one visibility flag. Their enabled states are set
					// separately.
					ComponentBindings.SetVisibility(nextButton, (Visibility)ResolveResource(StringPool.GetBoolToVisibilityKey()).Convert(value, typeof(Visibility), null, null));
					ComponentBindings.SetVisibility(favoriteButton, (Visibility)ResolveResource(StringPool.GetBoolToVisibilityKey()).Convert(value, typeof(Visibility), null, null));
				}
			}

			private void UpdateSeasonNextEnabled(bool value, int changes)
			{
				if ((changes & UpdateMask) != 0)
				{
					ComponentBindings.SetIsEnabled(favoriteButton, value);
				}
			}

			private void UpdateCurrentSeason(string value, int changes)
			{
				if ((changes & UpdateMask) != 0)
				{
					ComponentBindings.SetText(currentSeasonText, value, null);
				}
			}

			private void UpdateEpisodeButtonEnabled(bool value, int changes)
			{
				if ((changes & UpdateMask) != 0)
				{
					ComponentBindings.SetIsEnabled(playButton, value);
				}
			}

			private void UpdateTextTrimmedBinding(TextBlock textBlock, int changes)
			{
				bindingState.SetTrimmedTextBlock(textBlock);
				if (textBlock != null && (changes & UpdateMask) != 0)
				{
					// Reads IsTextTrimmed as it is at the time of the call, so the poster elements
					// reflect trimming at that moment.
					UpdatePosterVisibility(textBlock.IsTextTrimmed, changes);
				}
			}

			private void UpdatePosterVisibility(bool value, int changes)
			{
				if ((changes & UpdateMask) != 0)
				{
					// A trimmed title makes the cover image and label visible. An untrimmed one
					// collapses both.
					ApplyPosterVisibility(value ? Visibility.Visible : Visibility.Collapsed, changes);
				}
			}

			private void ApplyPosterVisibility(Visibility value, int changes)
			{
				if ((changes & UpdateMask) != 0)
				{
					ComponentBindings.SetVisibility(coverImage, value);
					ComponentBindings.SetVisibility(posterLabel, value);
				}
			}

			private void UpdatePosterGridBinding(Grid grid, int changes)
			{
				bindingState.SetHeadCoverGrid(grid);
				if (grid != null && (changes & UpdateMask) != 0)
				{
					// Copies the grid's Width property, not its actual rendered width. An unset
					// width yields NaN.
					UpdatePosterWidth(grid.Width, changes);
				}
			}

			private void UpdatePosterWidth(double value, int changes)
			{
				if ((changes & UpdateMask) != 0)
				{
					ComponentBindings.SetWidth(castText, value);
				}
			}

			private void UpdateGenre(string value, int changes)
			{
				if ((changes & UpdateMask) != 0)
				{
					ComponentBindings.SetText(durationText, value, null);
				}
			}

			private void UpdateVideoDate(string value, int changes)
			{
				if ((changes & UpdateMask) != 0)
				{
					ComponentBindings.SetText(dateText, value, null);
				}
			}

			private void UpdateCategoryBinding(TextBlock textBlock, int changes)
			{
				bindingState.SetSourceInfoTextBlock(textBlock);
				if (textBlock != null && (changes & UpdateMask) != 0)
				{
					UpdateCategoryVisibility(textBlock.Text, changes);
				}
			}

			private void UpdateCategoryVisibility(string value, int changes)
			{
				if ((changes & UpdateMask) != 0)
				{
					ComponentBindings.SetVisibility(statusBorder, (Visibility)ResolveResource(StringPool.GetStringToVisibilityKey()).Convert(value, typeof(Visibility), null, null));
				}
			}

			private void UpdateEpisodeCount(string value, int changes)
			{
				if ((changes & UpdateMask) != 0)
				{
					ComponentBindings.SetText(countText, value, null);
				}
			}

			private void UpdateEpisodeBinding(TextBlock textBlock, int changes)
			{
				bindingState.SetSeasonTextBlock(textBlock);
				if (textBlock != null && (changes & UpdateMask) != 0)
				{
					UpdateEpisodeVisibility(textBlock.Text, changes);
				}
			}

			private void UpdateEpisodeVisibility(string value, int changes)
			{
				if ((changes & UpdateMask) != 0)
				{
					ComponentBindings.SetVisibility(categoryBorder, (Visibility)ResolveResource(StringPool.GetStringToVisibilityKey()).Convert(value, typeof(Visibility), null, null));
				}
			}

			private void UpdateCategoryLabel(string value, int changes)
			{
				if ((changes & UpdateMask) != 0)
				{
					ComponentBindings.SetText(categoryLabelText, value, null);
				}
			}

			private void UpdateScoreBinding(TextBlock textBlock, int changes)
			{
				bindingState.SetScoreTextBlock(textBlock);
				if (textBlock != null && (changes & UpdateMask) != 0)
				{
					UpdateScoreVisibility(textBlock.Text, changes);
				}
			}

			private void UpdateScoreVisibility(string value, int changes)
			{
				if ((changes & UpdateMask) != 0)
				{
					ComponentBindings.SetVisibility(scoreBorder, (Visibility)ResolveResource(StringPool.GetStringToVisibilityKey()).Convert(value, typeof(Visibility), null, null));
				}
			}

			private void UpdateDateBinding(TextBlock textBlock, int changes)
			{
				bindingState.SetCategoryTextBlock(textBlock);
				if (textBlock != null && (changes & UpdateMask) != 0)
				{
					UpdateDateVisibility(textBlock.Text, changes);
				}
			}

			private void UpdateDateVisibility(string value, int changes)
			{
				if ((changes & UpdateMask) != 0)
				{
					ComponentBindings.SetVisibility(dateBorder, (Visibility)ResolveResource(StringPool.GetStringToVisibilityKey()).Convert(value, typeof(Visibility), null, null));
				}
			}

			private void UpdateStartPlayTime(string value, int changes)
			{
				if ((changes & UpdateMask) != 0)
				{
					ComponentBindings.SetText(startPlayTimeText, value, null);
				}
			}

			private void RefreshAll(int changes)
			{
				ApplyPosterGridVisibility(changes);
			}

			private void ApplyPosterGridVisibility(int changes)
			{
				if ((changes & UpdateMask) != 0)
				{
					// The visibility is parsed from a string through XamlBindingHelper, the same
					// way markup would parse it.
					ComponentBindings.SetVisibility(actorGrid, (Visibility)XamlBindingHelper.ConvertValue(typeof(Visibility), StringPool.GetFallbackVisibility()));
				}
			}

			private partial class BindingState
			{
				/// <summary>
				/// Held weakly so the binding state does not keep its connector alive.
				/// </summary>
				private WeakReference<PageBindingConnector> owner;
				private EmbyVideoDetailViewModel viewModel;
				private TextBlock descriptionTextBlock;
				private long descriptionTextCallbackToken;
				private TextBlock subtitleBlock;
				private long subtitleVersion;
				private ObservableCollection<EmbyRelatedActorInfo> actorAvatars;
				private ObservableCollection<EmbySeasonEpisodeInfo> seasonEpisodes;
				private Button actorPreviousButton;
				private long actorPreviousButtonCallbackToken;
				private Button actorNextButton;
				private long actorNextButtonCallbackToken;
				private TextBlock scoreBlock;
				private long scoreVersion;
				private Grid headCoverGrid;
				private long headCoverWidthCallbackToken;
				private TextBlock dateBlock;
				private long dateVersion;
				private TextBlock resolutionBlock;
				private long resolutionVersion;
				private TextBlock scoreTextBlock;
				private long scoreTextCallbackToken;
				private TextBlock categoryTextBlock;
				private long categoryTextCallbackToken;

				/// <summary>
				/// Holds each source and element the connector reads from, with the tokens and
				/// versions recorded beside them.
				/// </summary>
				public BindingState(PageBindingConnector connector)
				{
					owner = new WeakReference<PageBindingConnector>(connector);
				}

				public PageBindingConnector GetOwner()
				{
					// Returns null once the connector has been collected. In that case all tracked
					// sources are also cleared, so nothing keeps reporting to a dead owner.
					PageBindingConnector connector = null;
					if (owner != null)
					{
						owner.TryGetTarget(out connector);
						if (connector == null)
						{
							owner = null;
							ClearBindings();
						}
					}
					return connector;
				}

				/// <summary>
				/// Resets every tracked source and element to null. The casts select the intended
				/// overload of SetActorAvatars, which would otherwise be ambiguous for null.
				/// </summary>
				public void ClearBindings()
				{
					SetViewModel(null);
					SetDescriptionTextBlock(null);
					SetTitleTextBlock(null);
					SetActorAvatars((ObservableCollection<EmbyRelatedActorInfo>)null);
					SetActorAvatars((ObservableCollection<EmbySeasonEpisodeInfo>)null);
					SetPreviousActorButton(null);
					SetNextActorButton(null);
					SetTrimmedTextBlock(null);
					SetHeadCoverGrid(null);
					SetSourceInfoTextBlock(null);
					SetSeasonTextBlock(null);
					SetScoreTextBlock(null);
					SetCategoryTextBlock(null);
				}
			}
		}
	}
}
