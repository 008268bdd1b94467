#pragma warning disable CS1591, CS0169, CS0414

namespace Evtavo.Views;

partial class ZspaceVideoDetailPage : global::Microsoft.UI.Xaml.Controls.Page, global::Microsoft.UI.Xaml.Markup.IComponentConnector
{
    private partial class PageBindings : global::Microsoft.UI.Xaml.Markup.IComponentConnector, IBindingConnector
    {
        /// <summary>
        /// Ids with no case are ignored. Each case converts the target through the WinRT projection
        /// into the field's control type.
        /// </summary>
        public void Connect(int connectionId, global::System.Object target)
        {
            switch(connectionId)
            {
                case 13:
                    this.contentScroller = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ScrollViewer>(target);
                    break;
                case 15:
                    this.loadingRing = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ProgressRing>(target);
                    break;
                case 17:
                    this.titleBlock = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 18:
                    this.originalTitleBlock = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 19:
                    this.episodeGrid = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
                    break;
                case 20:
                    this.actorListPanel = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.StackPanel>(target);
                    break;
                case 22:
                    this.fileNameBlock = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 23:
                    this.fileSrcBlock = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 24:
                    this.ratingText = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 25:
                    this.detailGrid = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
                    break;
                case 26:
                    this.genreText = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 27:
                    this.dateInfoGrid = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
                    break;
                case 28:
                    this.fileSizeBlock = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 30:
                    this.actorListBox = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ListBox>(target);
                    break;
                case 35:
                    this.leftActorButton = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                    break;
                case 36:
                    this.nextButton = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                    break;
                case 38:
                    this.episodeListBox = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ListBox>(target);
                    break;
                case 41:
                    this.episodeListToggle = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                    break;
                case 42:
                    this.leftActorBorder = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Border>(target);
                    break;
                case 43:
                    this.episodeBorder = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Border>(target);
                    break;
                case 44:
                    this.leftEpisodeButton = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                    break;
                case 45:
                    this.retryButton = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                    break;
                case 46:
                    this.errorText = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 50:
                    this.errorDetailText = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 51:
                    this.closeButton = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                    break;
                case 53:
                    this.contentGrid = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
                    break;
                case 54:
                    this.coverImage = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Image>(target);
                    break;
                case 55:
                    this.coverLabel = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 57:
                    this.codecText = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 58:
                    this.titleRun = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Documents.Run>(target);
                    break;
                case 59:
                    this.categoryBlock = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 60:
                    this.airDateText = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 61:
                    this.castBorder = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Border>(target);
                    break;
                case 62:
                    this.castText = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 63:
                    this.directorBorder = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Border>(target);
                    break;
                case 64:
                    this.categoryLabelBlock = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 65:
                    this.labelBorder = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Border>(target);
                    break;
                case 66:
                    this.resolutionLabel = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 67:
                    this.sizeBorder = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Border>(target);
                    break;
                case 68:
                    this.fileSizeLabel = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 69:
                    this.networkText = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                default:
                    break;
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2602")]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public global::Microsoft.UI.Xaml.Markup.IComponentConnector GetBindingConnector(int connectionId, object target)
        {
                  return null;
        }

        /// <summary>
        /// The isBound flag makes repeated Loaded and window-activation calls cheap: only the first
        /// call after an unbind performs a full update.
        /// </summary>
        public void ReloadEpisodes()
        {
            // A second call while bound does nothing.
            if (!isBound) {
                this.ClearEpisodeCache();
            }
        }

        /// <summary>
        /// This runs the full first-time update and only then marks the bindings as bound. If an
        /// update throws, isBound stays false and the next Loaded or activation retries.
        /// </summary>
        public void ClearEpisodeCache()
        {
            this.UpdatePage(this.page, FirstTimeFlag);
            isBound = true;
        }

        /// <summary>
        /// This releases every tracked element and clears the flag, so the next ReloadEpisodes call
        /// rebinds from scratch.
        /// </summary>
        public void GetEpisodeEntries()
        {
            this.trackerCache.ReleaseAll();
            isBound = false;
        }

        /// <summary>
        /// This always throws. The connection id is never examined.
        /// </summary>
        public void SetEpisodeStartIndex(int connectionId)
        {
            throw new global::System.ArgumentException(global::Resources.StringPool.GetDisconnectErrorMessage());
        }

        /// <summary>
        /// The trackers are released before the page is swapped, so handlers tied to the previous
        /// page never fire into the new one. For null the trackers are still released, the old page
        /// reference stays in place, and the result is false.
        /// </summary>
        public bool TrySetPage(global::System.Object o)
        {
            this.trackerCache.ReleaseAll();
            // A null argument is reported through the return value, not by throwing.
            if (o != null) {
                this.page = global::WinRT.CastExtensions.As<global::Evtavo.Views.ZspaceVideoDetailPage>(o);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Window activation and Loaded both route through ReloadEpisodes, so neither one rebinds
        /// while the bindings are already bound.
        /// </summary>
        public void OnWindowActivated(global::System.Object sender, global::Microsoft.UI.Xaml.WindowActivatedEventArgs args) {
            this.ReloadEpisodes();
        }

        public void OnLoaded(global::Microsoft.UI.Xaml.FrameworkElement sender, global::System.Object args) {
            this.ReloadEpisodes();
        }

        /// <summary>
        /// The root is kept weakly until the first resource lookup reads its Resources.
        /// </summary>
        public void TrackRoot(global::Microsoft.UI.Xaml.FrameworkElement element) {
            rootElement = new global::System.WeakReference<global::Microsoft.UI.Xaml.FrameworkElement>(element);
        }

        /// <summary>
        /// On the first lookup this reads the root element's Resources once, caches them and drops
        /// the weak root reference. Every later lookup uses the cached dictionary, even if the
        /// root's resources change afterwards. A key missing locally falls back to the
        /// application-wide resources. The explicit cast throws InvalidCastException if the found
        /// resource is not an IValueConverter.
        /// </summary>
        public global::Microsoft.UI.Xaml.Data.IValueConverter FindResource(global::System.String key)
        {
            if (resources is null) {
                global::Microsoft.UI.Xaml.FrameworkElement element;
                rootElement.TryGetTarget(out element);
                resources = element.Resources;
                rootElement = null;
            }
            // The local dictionary wins over the application dictionary when both define the same
            // key.
            return resources.ContainsKey(key) ? (global::Microsoft.UI.Xaml.Data.IValueConverter) resources[key] : (global::Microsoft.UI.Xaml.Data.IValueConverter) global::Microsoft.UI.Xaml.Application.Current.Resources[key];
        }

        /// <summary>
        /// Every update below runs only when phase shares a bit with FirstTimeFlag or 0x40000001.
        /// Any other phase value leaves all targets untouched.
        /// </summary>
        private void UpdatePage(global::Evtavo.Views.ZspaceVideoDetailPage obj, int phase)
        {
            if (obj != null)
            {
                // The order matters only for the tracker registrations. Each child update
                // registers its source element or collection before it reads a value from it.
                if ((phase & (FirstTimeFlag | 0x40000001)) != 0)
                {
                    this.UpdateViewModel(obj.ViewModel, phase);
                    this.UpdateEpisodeListVisibility(obj.GetLazyEpisodes(), phase);
                    this.UpdateFromTextBlock(obj.actorTitleText, phase);
                    this.UpdateDateFromBlock(obj.actorCountText, phase);
                    this.UpdateActorList(obj.GetActorList(), phase);
                    this.UpdateActorList(obj.GetSeasonEpisodes(), phase);
                    this.UpdateDataLoadButton(obj.favoriteButton, phase);
                    this.UpdateRightOpacityFromButton(obj.episodeNextButton, phase);
                    this.UpdateTrimmedText(obj.titleText, phase);
                    this.UpdateHeadCoverWidth(obj.infoGrid, phase);
                    this.UpdateDurationFromBlock(obj.overviewText, phase);
                    this.UpdateResolutionFromBlock(obj.runtimeText, phase);
                    this.UpdateLabelFromBlock(obj.genreText, phase);
                    this.UpdateSizeFromBlock(obj.yearText, phase);
                }

            } else {
                // This path is taken when the page itself is null.
                if ((phase & (FirstTimeFlag | 0x40000001)) != 0)  {
                    this.RefreshPlayer(phase);
                }
            }
        }

        /// <summary>
        /// The view model is handed to the tracker before the null check. This lets a null view
        /// model still detach the handlers of the previous one.
        /// </summary>
        private void UpdateViewModel(global::Evtavo.ViewModels.ZspaceVideoDetailViewModel obj, int phase)
        {
            this.trackerCache.SetViewModel(obj);
            // Child updates run only when a view model is present.
            if (obj != null)
            {
                if ((phase & (FirstTimeFlag | 0x40000001)) != 0)
                {
                    this.UpdateLoadingState(obj.IsShowLoadingProgress, phase);
                    this.UpdateTitle(obj.VideoDescription, phase);
                    this.UpdateSubtitle(obj.VideoTitle, phase);
                    this.UpdateCoverHeight(obj.PageActualWidth, phase);
                    this.UpdateMaxHeight(obj.HeadCoverGridMaxHeight, phase);
                    this.UpdateFileName(obj.FileName, phase);
                    this.UpdateFileSource(obj.FileSrcInfo, phase);
                    this.UpdateTimeSpan(obj.VideoTimeSpan, phase);
                    this.UpdateResolution(obj.VideoResolution, phase);
                    this.UpdateFileSize(obj.FileSize, phase);
                    this.UpdateLeftActorButton(obj.IsCanLeftSwichActorAvatarList, phase);
                    this.UpdateActorButtonVisibility(obj.IsShowLeftRightSwichActorAvatarList, phase);
                    this.UpdateRightActorButton(obj.IsCanRightSwichActorAvatarList, phase);
                    this.UpdateLeftEpisodeButton(obj.IsCanRightSwichSeasonEpisodeList, phase);
                    this.UpdateEpisodeButtonsVisibility(obj.IsShowLeftRightSwichSeasonEpisodeList, phase);
                    this.UpdateRightEpisodeButton(obj.IsCanLeftSwichSeasonEpisodeList, phase);
                    this.UpdateSeasonText(obj.CurrentSeasonText, phase);
                    this.UpdateDataLoadButtonEnabled(obj.IsDataloadOk, phase);
                    this.UpdateCategory(obj.VideoScore, phase);
                    this.UpdateDate(obj.VideoDate, phase);
                    this.UpdateEpisodeTotal(obj.EpisodeTotalShow, phase);
                    this.UpdateCategoryLabel(obj.VideoCategoryLabel, phase);
                    this.UpdateStartTime(obj.StartPlayTimeSpan, phase);
                }

            } else {
                if ((phase & (FirstTimeFlag | 0x40000001)) != 0)  {
                    this.UpdatePlayerVisibility(phase);
                }
            }
        }

        /// <summary>
        /// One flag drives two targets: the scroller's visibility goes through the bool converter
        /// with a string-pool parameter, and the ring's IsActive is set directly.
        /// </summary>
        private void UpdateLoadingState(global::System.Boolean value, int phase)
        {
            if ((phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetVisibility(this.contentScroller, (global::Microsoft.UI.Xaml.Visibility)
                this.FindResource(global::Resources.StringPool.GetBoolVisibilityConverterKey()).Convert(value, typeof(global::Microsoft.UI.Xaml.Visibility), global::Resources.StringPool.GetString9(), null));
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetIsActive(this.loadingRing, value);
            }
        }

        /// <summary>
        /// The same string feeds the title block, the title run and, through the text converter,
        /// the content grid's visibility.
        /// </summary>
        private void UpdateTitle(global::System.String value, int phase)
        {
            if ((phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetText(this.titleBlock, value, null);
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetVisibility(this.contentGrid, (global::Microsoft.UI.Xaml.Visibility)
                this.FindResource(global::Resources.StringPool.GetTextVisibilityConverterKey()).Convert(value, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetRunText(this.titleRun, value, null);
            }
        }

        /// <summary>
        /// One string fills both the original-title block and the error-detail block.
        /// </summary>
        private void UpdateSubtitle(global::System.String value, int phase)
        {
            if ((phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetText(this.originalTitleBlock, value, null);
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetText(this.errorDetailText, value, null);
            }
        }

        /// <summary>
        /// The width is converted into the episode grid's height with a parameter from the string
        /// pool. The converter's result must be a double, because the unboxing cast fails on any
        /// other type.
        /// </summary>
        private void UpdateCoverHeight(global::System.Double value, int phase)
        {
            if ((phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetHeight(this.episodeGrid, (global::System.Double)
                this.FindResource(global::Resources.StringPool.GetHeightConverterKey()).Convert(value, typeof(global::System.Double), global::Resources.StringPool.GetHeightConverterParameter(), null));
            }
        }

        /// <summary>
        /// The int widens implicitly to the double that MaxHeight takes.
        /// </summary>
        private void UpdateMaxHeight(global::System.Int32 value, int phase)
        {
            if ((phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetMaxHeight(this.episodeGrid, value);
            }
        }

        /// <summary>
        /// One list drives the visibility of both the actor panel and the episode toggle through
        /// the list converter.
        /// </summary>
        private void UpdateEpisodeListVisibility(global::System.Collections.Generic.IList<global::System.Lazy<global::Evtavo.Views.ZspaceSeasonEpisodeInfo>> value, int phase)
        {
            if ((phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetVisibility(this.actorListPanel, (global::Microsoft.UI.Xaml.Visibility)
                this.FindResource(global::Resources.StringPool.GetListVisibilityConverterKey()).Convert(value, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetVisibility(this.episodeListToggle, (global::Microsoft.UI.Xaml.Visibility)
                this.FindResource(global::Resources.StringPool.GetListVisibilityConverterKey()).Convert(value, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
            }
        }

        /// <summary>
        /// The file name sets both the text and, through the text converter, the block's own
        /// visibility.
        /// </summary>
        private void UpdateFileName(global::System.String value, int phase)
        {
            if ((phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetText(this.fileNameBlock, value, null);
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetVisibility(this.fileNameBlock, (global::Microsoft.UI.Xaml.Visibility)
                this.FindResource(global::Resources.StringPool.GetTextVisibilityConverterKey()).Convert(value, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
            }
        }

        private void UpdateFileSource(global::System.String value, int phase)
        {
            if ((phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetText(this.fileSrcBlock, value, null);
            }
        }

        private void UpdateTimeSpan(global::System.String value, int phase)
        {
            if ((phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetText(this.ratingText, value, null);
            }
        }

        /// <summary>
        /// Tracker registration happens even for a null block, so the previous block's handler is
        /// removed. The Text is read only when a block exists.
        /// </summary>
        private void UpdateFromTextBlock(global::Microsoft.UI.Xaml.Controls.TextBlock value, int phase)
        {
            this.trackerCache.SetHeaderTextBlock(value);
            if (value != null && (phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                this.UpdateSeasonVisibility(value.Text, phase);
            }
        }

        private void UpdateSeasonVisibility(global::System.String value, int phase)
        {
            if ((phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetVisibility(this.detailGrid, (global::Microsoft.UI.Xaml.Visibility)
                this.FindResource(global::Resources.StringPool.GetTextVisibilityConverterKey()).Convert(value, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
            }
        }

        /// <summary>
        /// The resolution string appears in two places, the genre block and the resolution label.
        /// </summary>
        private void UpdateResolution(global::System.String value, int phase)
        {
            if ((phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetText(this.genreText, value, null);
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetText(this.resolutionLabel, value, null);
            }
        }

        /// <summary>
        /// This follows the same pattern: register first, then read Text only from a non-null
        /// block.
        /// </summary>
        private void UpdateDateFromBlock(global::Microsoft.UI.Xaml.Controls.TextBlock value, int phase)
        {
            this.trackerCache.SetSubtitleTextBlock(value);
            if (value != null && (phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                this.UpdateDateVisibility(value.Text, phase);
            }
        }

        private void UpdateDateVisibility(global::System.String value, int phase)
        {
            if ((phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetVisibility(this.dateInfoGrid, (global::Microsoft.UI.Xaml.Visibility)
                this.FindResource(global::Resources.StringPool.GetTextVisibilityConverterKey()).Convert(value, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
            }
        }

        /// <summary>
        /// The size string appears in both the size block and the size label.
        /// </summary>
        private void UpdateFileSize(global::System.String value, int phase)
        {
            if ((phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetText(this.fileSizeBlock, value, null);
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetText(this.fileSizeLabel, value, null);
            }
        }

        /// <summary>
        /// The actor collection is registered with the tracker before the phase check, so replacing
        /// it always unhooks the old collection.
        /// </summary>
        private void UpdateActorList(global::System.Collections.ObjectModel.ObservableCollection<global::Evtavo.Views.ZspaceRelatedActorInfo> value, int phase)
        {
            // A null collection detaches the old one and also clears the list box's items source.
            this.trackerCache.SetRelatedActors(value);
            if ((phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetItemsSource(this.actorListBox, (global::System.Object) value, null);
            }
        }

        private void UpdateLeftActorButton(global::System.Boolean value, int phase)
        {
            if ((phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetIsEnabled(this.leftActorButton, value);
            }
        }

        /// <summary>
        /// One flag shows or hides both actor navigation buttons together.
        /// </summary>
        private void UpdateActorButtonVisibility(global::System.Boolean value, int phase)
        {
            if ((phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetVisibility(this.leftActorButton, (global::Microsoft.UI.Xaml.Visibility)
                this.FindResource(global::Resources.StringPool.GetBoolVisibilityConverterKey()).Convert(value, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetVisibility(this.nextButton, (global::Microsoft.UI.Xaml.Visibility)
                this.FindResource(global::Resources.StringPool.GetBoolVisibilityConverterKey()).Convert(value, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
            }
        }

        private void UpdateRightActorButton(global::System.Boolean value, int phase)
        {
            if ((phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetIsEnabled(this.nextButton, value);
            }
        }

        /// <summary>
        /// This is the episode overload. It tracks the collection the same way and feeds the
        /// episode list box.
        /// </summary>
        private void UpdateActorList(global::System.Collections.ObjectModel.ObservableCollection<global::Evtavo.Views.ZspaceSeasonEpisodeInfo> value, int phase)
        {
            this.trackerCache.SetRelatedActors(value);
            if ((phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetItemsSource(this.episodeListBox, (global::System.Object) value, null);
            }
        }

        /// <summary>
        /// The button's IsEnabled is tracked so that the border opacity follows it. A null button
        /// only clears the old registration.
        /// </summary>
        private void UpdateDataLoadButton(global::Microsoft.UI.Xaml.Controls.Button value, int phase)
        {
            // The previous button is registered even when it is null.
            this.trackerCache.SetPrevButton(value);
            if (value != null && (phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                this.UpdateLeftActorOpacity(value.IsEnabled, phase);
            }
        }

        private void UpdateLeftActorOpacity(global::System.Boolean value, int phase)
        {
            if ((phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetOpacity(this.leftActorBorder, (global::System.Double)
                this.FindResource(global::Resources.StringPool.GetOpacityConverterKey()).Convert(value, typeof(global::System.Double), null, null));
            }
        }

        /// <summary>
        /// The next button is mirrored the same way. Its enabled state is converted to the opacity
        /// of the episode border.
        /// </summary>
        private void UpdateRightOpacityFromButton(global::Microsoft.UI.Xaml.Controls.Button value, int phase)
        {
            this.trackerCache.SetNextButton(value);
            if (value != null && (phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                this.UpdateRightActorOpacity(value.IsEnabled, phase);
            }
        }

        private void UpdateRightActorOpacity(global::System.Boolean value, int phase)
        {
            if ((phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetOpacity(this.episodeBorder, (global::System.Double)
                this.FindResource(global::Resources.StringPool.GetOpacityConverterKey()).Convert(value, typeof(global::System.Double), null, null));
            }
        }

        private void UpdateLeftEpisodeButton(global::System.Boolean value, int phase)
        {
            if ((phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetIsEnabled(this.leftEpisodeButton, value);
            }
        }

        /// <summary>
        /// One flag shows or hides both episode navigation buttons together.
        /// </summary>
        private void UpdateEpisodeButtonsVisibility(global::System.Boolean value, int phase)
        {
            if ((phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetVisibility(this.leftEpisodeButton, (global::Microsoft.UI.Xaml.Visibility)
                this.FindResource(global::Resources.StringPool.GetBoolVisibilityConverterKey()).Convert(value, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetVisibility(this.retryButton, (global::Microsoft.UI.Xaml.Visibility)
                this.FindResource(global::Resources.StringPool.GetBoolVisibilityConverterKey()).Convert(value, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
            }
        }

        private void UpdateRightEpisodeButton(global::System.Boolean value, int phase)
        {
            if ((phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetIsEnabled(this.retryButton, value);
            }
        }

        private void UpdateSeasonText(global::System.String value, int phase)
        {
            if ((phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetText(this.errorText, value, null);
            }
        }

        private void UpdateDataLoadButtonEnabled(global::System.Boolean value, int phase)
        {
            if ((phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetIsEnabled(this.closeButton, value);
            }
        }

        /// <summary>
        /// IsTextTrimmed is tracked so the cover image and label appear only while the summary text
        /// is cut off.
        /// </summary>
        private void UpdateTrimmedText(global::Microsoft.UI.Xaml.Controls.TextBlock value, int phase)
        {
            this.trackerCache.SetSummaryTextBlock(value);
            if (value != null && (phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                this.UpdateTextTrimmedVisibility(value.IsTextTrimmed, phase);
            }
        }

        /// <summary>
        /// True maps to Visible and false maps to Collapsed. No converter is involved here.
        /// </summary>
        private void UpdateTextTrimmedVisibility(global::System.Boolean value, int phase)
        {
            if ((phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                // The mapped visibility is applied to both the cover image and the cover label.
                this.UpdateCoverVisibility((value) ? (global::Microsoft.UI.Xaml.Visibility.Visible) : (global::Microsoft.UI.Xaml.Visibility.Collapsed), phase);
            }
        }

        private void UpdateCoverVisibility(global::Microsoft.UI.Xaml.Visibility value, int phase)
        {
            if ((phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetVisibility(this.coverImage, value);
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetVisibility(this.coverLabel, value);
            }
        }

        /// <summary>
        /// The grid's Width is copied to the codec text as is. A NaN width from an unset Width
        /// passes through unchanged.
        /// </summary>
        private void UpdateHeadCoverWidth(global::Microsoft.UI.Xaml.Controls.Grid value, int phase)
        {
            // The grid is registered before its Width is read.
            this.trackerCache.SetCoverGrid(value);
            if (value != null && (phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                this.UpdateRatingWidth(value.Width, phase);
            }
        }

        private void UpdateRatingWidth(global::System.Double value, int phase)
        {
            if ((phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetWidth(this.codecText, value);
            }
        }

        private void UpdateCategory(global::System.String value, int phase)
        {
            if ((phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetText(this.categoryBlock, value, null);
            }
        }

        private void UpdateDate(global::System.String value, int phase)
        {
            if ((phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetText(this.airDateText, value, null);
            }
        }

        /// <summary>
        /// The overview block's Text decides the cast border's visibility. A null block only clears
        /// the registration.
        /// </summary>
        private void UpdateDurationFromBlock(global::Microsoft.UI.Xaml.Controls.TextBlock value, int phase)
        {
            this.trackerCache.SetDurationTextBlock(value);
            if (value != null && (phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                this.UpdateDurationVisibility(value.Text, phase);
            }
        }

        private void UpdateDurationVisibility(global::System.String value, int phase)
        {
            if ((phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetVisibility(this.castBorder, (global::Microsoft.UI.Xaml.Visibility)
                this.FindResource(global::Resources.StringPool.GetTextVisibilityConverterKey()).Convert(value, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
            }
        }

        private void UpdateEpisodeTotal(global::System.String value, int phase)
        {
            if ((phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetText(this.castText, value, null);
            }
        }

        /// <summary>
        /// The runtime block's Text decides the director border's visibility.
        /// </summary>
        private void UpdateResolutionFromBlock(global::Microsoft.UI.Xaml.Controls.TextBlock value, int phase)
        {
            this.trackerCache.SetResolutionTextBlock(value);
            if (value != null && (phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                this.UpdateResolutionVisibility(value.Text, phase);
            }
        }

        private void UpdateResolutionVisibility(global::System.String value, int phase)
        {
            if ((phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetVisibility(this.directorBorder, (global::Microsoft.UI.Xaml.Visibility)
                this.FindResource(global::Resources.StringPool.GetTextVisibilityConverterKey()).Convert(value, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
            }
        }

        private void UpdateCategoryLabel(global::System.String value, int phase)
        {
            if ((phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetText(this.categoryLabelBlock, value, null);
            }
        }

        /// <summary>
        /// The genre block's Text decides the label border's visibility.
        /// </summary>
        private void UpdateLabelFromBlock(global::Microsoft.UI.Xaml.Controls.TextBlock value, int phase)
        {
            this.trackerCache.SetSizeTextBlock(value);
            if (value != null && (phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                this.UpdateLabelVisibility(value.Text, phase);
            }
        }

        private void UpdateLabelVisibility(global::System.String value, int phase)
        {
            if ((phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetVisibility(this.labelBorder, (global::Microsoft.UI.Xaml.Visibility)
                this.FindResource(global::Resources.StringPool.GetTextVisibilityConverterKey()).Convert(value, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
            }
        }

        /// <summary>
        /// The year block's Text decides the size border's visibility.
        /// </summary>
        private void UpdateSizeFromBlock(global::Microsoft.UI.Xaml.Controls.TextBlock value, int phase)
        {
            this.trackerCache.SetScoreTextBlock(value);
            if (value != null && (phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                this.UpdateSizeVisibility(value.Text, phase);
            }
        }

        private void UpdateSizeVisibility(global::System.String value, int phase)
        {
            if ((phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetVisibility(this.sizeBorder, (global::Microsoft.UI.Xaml.Visibility)
                this.FindResource(global::Resources.StringPool.GetTextVisibilityConverterKey()).Convert(value, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
            }
        }

        private void UpdateStartTime(global::System.String value, int phase)
        {
            if ((phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetText(this.networkText, value, null);
            }
        }

        /// <summary>
        /// With no page there is nothing to read, so only the fallback visibility is applied. This
        /// keeps the content grid in a defined state instead of leaving whatever the last bound
        /// value was.
        /// </summary>
        private void RefreshPlayer(global::System.Int32 phase)
        {
            this.UpdatePlayerVisibility(phase);
        }

        /// <summary>
        /// The fallback visibility string is parsed into a Visibility value by XamlBindingHelper,
        /// not by a resource converter.
        /// </summary>
        private void UpdatePlayerVisibility(int phase)
        {
            if ((phase & (FirstTimeFlag | 0x40000001)) != 0)
            {
                // The converted value replaces any title-driven visibility on the content grid.
                global::Evtavo.Views.ZspaceVideoDetailPage.ElementSetters.SetVisibility(this.contentGrid, (global::Microsoft.UI.Xaml.Visibility) global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(global::Microsoft.UI.Xaml.Visibility), global::Resources.StringPool.GetFallbackVisibility()));
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2602")]
        [global::System.Diagnostics.DebuggerNonUserCode]
        private partial class BindingTrackerCache
        {
            /// <summary>
            /// Each tracked element is paired with a long token, used to unhook the change callback
            /// registered on that element when it is replaced or released.
            /// </summary>
            private global::System.WeakReference<PageBindings> pageRef;
            private global::Evtavo.ViewModels.ZspaceVideoDetailViewModel ViewModel9;
            private global::Microsoft.UI.Xaml.Controls.TextBlock HeaderTextBlock;
            private long HeaderTextToken;
            private global::Microsoft.UI.Xaml.Controls.TextBlock SubtitleTextBlock;
            private long SubtitleTextToken;
            private global::System.Collections.ObjectModel.ObservableCollection<global::Evtavo.Views.ZspaceRelatedActorInfo> RelatedActors;
            private global::System.Collections.ObjectModel.ObservableCollection<global::Evtavo.Views.ZspaceSeasonEpisodeInfo> SeasonEpisodes;
            private global::Microsoft.UI.Xaml.Controls.Button PrevButton;
            private long PrevButtonToken;
            private global::Microsoft.UI.Xaml.Controls.Button NextButton;
            private long NextButtonToken;
            private global::Microsoft.UI.Xaml.Controls.TextBlock SummaryTextBlock;
            private long SummaryTextToken;
            private global::Microsoft.UI.Xaml.Controls.Grid CoverGrid;
            private long CoverGridToken;
            private global::Microsoft.UI.Xaml.Controls.TextBlock DurationTextBlock;
            private long DurationTextToken;
            private global::Microsoft.UI.Xaml.Controls.TextBlock ResolutionTextBlock;
            private long ResolutionTextToken;
            private global::Microsoft.UI.Xaml.Controls.TextBlock SizeTextBlock;
            private long SizeTextToken;
            private global::Microsoft.UI.Xaml.Controls.TextBlock ScoreTextBlock;
            private long ScoreTextToken;

            public BindingTrackerCache(PageBindings owner)
            {
                // The owner is held weakly so that this cache, which the trackers' handlers reach,
                // does not keep the bindings and the page alive after the page goes away.
                pageRef = new global::System.WeakReference<PageBindings>(owner);
            }

            /// <summary>
            /// This returns the owning bindings, or null once they have been collected. On the
            /// first call that finds the owner gone, the reference is dropped and every tracker is
            /// released, so the cache stops holding handlers for a dead page. Later calls see a
            /// null reference, skip the release and return null straight away.
            /// </summary>
            public PageBindings GetPage()
            {
                // The owner stays null when the reference was already cleared.
                PageBindings owner = null;
                if (pageRef != null)
                {
                    pageRef.TryGetTarget(out owner);
                    if (owner == null)
                    {
                        // The reference is cleared before releasing, so later calls skip straight
                        // to returning null.
                        pageRef = null;
                        this.ReleaseAll();
                    }
                }
                return owner;
            }

            /// <summary>
            /// Each setter is passed null, which detaches whatever was tracked before and leaves
            /// nothing to track. The two SetRelatedActors calls need the casts to pick the actor
            /// overload and the episode overload. Without the casts a bare null would not select
            /// between them. Calling this when nothing is tracked is a no-op pass over null values.
            /// </summary>
            public void ReleaseAll()
            {
                this.SetViewModel(null);
                this.SetHeaderTextBlock(null);
                this.SetSubtitleTextBlock(null);
                this.SetRelatedActors((global::System.Collections.ObjectModel.ObservableCollection<global::Evtavo.Views.ZspaceRelatedActorInfo>)null);
                this.SetRelatedActors((global::System.Collections.ObjectModel.ObservableCollection<global::Evtavo.Views.ZspaceSeasonEpisodeInfo>)null);
                this.SetPrevButton(null);
                this.SetNextButton(null);
                this.SetSummaryTextBlock(null);
                this.SetCoverGrid(null);
                this.SetDurationTextBlock(null);
                this.SetResolutionTextBlock(null);
                this.SetSizeTextBlock(null);
                this.SetScoreTextBlock(null);
            }
        }
    }
}

#pragma warning restore CS1591, CS0169, CS0414
