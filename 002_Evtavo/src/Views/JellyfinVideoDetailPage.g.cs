#pragma warning disable 1591

using WinRT;

namespace Evtavo.Views
{
    public sealed partial class JellyfinVideoDetailPage : global::Microsoft.UI.Xaml.Controls.Page, global::Microsoft.UI.Xaml.Markup.IComponentConnector
    {
        private partial class DetailPageConnector : global::Microsoft.UI.Xaml.Markup.IComponentConnector , JellyfinVideoDetailPage.IPageBindings
        {
            private const int BindingUpdateMask = InitialUpdateFlag | (1 << 30) | 1;

            /// <summary>
            /// Connect()
            /// </summary>
            public void Connect(int connectionId, object target)
            {
                switch (connectionId)
                {
                default:
                    return;
                case 13:
                    this.mainScrollViewer = target.As<global::Microsoft.UI.Xaml.Controls.ScrollViewer>();
                    return;
                case 15:
                    this.loadingRing = target.As<global::Microsoft.UI.Xaml.Controls.ProgressRing>();
                    return;
                case 17:
                    this.titleBlock = target.As<global::Microsoft.UI.Xaml.Controls.TextBlock>();
                    return;
                case 18:
                    this.subtitleBlock = target.As<global::Microsoft.UI.Xaml.Controls.TextBlock>();
                    return;
                case 19:
                    this.contentGrid = target.As<global::Microsoft.UI.Xaml.Controls.Grid>();
                    return;
                case 20:
                    this.actorListPanel = target.As<global::Microsoft.UI.Xaml.Controls.StackPanel>();
                    return;
                case 22:
                    this.fileNameBlock = target.As<global::Microsoft.UI.Xaml.Controls.TextBlock>();
                    return;
                case 23:
                    this.fileSrcBlock = target.As<global::Microsoft.UI.Xaml.Controls.TextBlock>();
                    return;
                case 24:
                    this.runtimeText = target.As<global::Microsoft.UI.Xaml.Controls.TextBlock>();
                    return;
                case 25:
                    this.descriptionPanel = target.As<global::Microsoft.UI.Xaml.Controls.Grid>();
                    return;
                case 26:
                    this.resolutionBlock = target.As<global::Microsoft.UI.Xaml.Controls.TextBlock>();
                    return;
                case 27:
                    this.episodeGrid = target.As<global::Microsoft.UI.Xaml.Controls.Grid>();
                    return;
                case 28:
                    this.episodeTitleText = target.As<global::Microsoft.UI.Xaml.Controls.TextBlock>();
                    return;
                case 30:
                    this.actorListBox = target.As<global::Microsoft.UI.Xaml.Controls.ListBox>();
                    return;
                case 35:
                    this.actorLeftButton = target.As<global::Microsoft.UI.Xaml.Controls.Button>();
                    return;
                case 36:
                    this.actorRightButton = target.As<global::Microsoft.UI.Xaml.Controls.Button>();
                    return;
                case 38:
                    this.episodeListBox = target.As<global::Microsoft.UI.Xaml.Controls.ListBox>();
                    return;
                case 41:
                    this.actorsToggleButton = target.As<global::Microsoft.UI.Xaml.Controls.Button>();
                    return;
                case 42:
                    this.actorLeftBorder = target.As<global::Microsoft.UI.Xaml.Controls.Border>();
                    return;
                case 43:
                    this.actorRightBorder = target.As<global::Microsoft.UI.Xaml.Controls.Border>();
                    return;
                case 44:
                    this.episodeLeftButton = target.As<global::Microsoft.UI.Xaml.Controls.Button>();
                    return;
                case 45:
                    this.episodeRightButton = target.As<global::Microsoft.UI.Xaml.Controls.Button>();
                    return;
                case 46:
                    this.overviewText = target.As<global::Microsoft.UI.Xaml.Controls.TextBlock>();
                    return;
                case 50:
                    this.genreText = target.As<global::Microsoft.UI.Xaml.Controls.TextBlock>();
                    return;
                case 51:
                    this.moreButton = target.As<global::Microsoft.UI.Xaml.Controls.Button>();
                    return;
                case 53:
                    this.actorGrid = target.As<global::Microsoft.UI.Xaml.Controls.Grid>();
                    return;
                case 54:
                    this.coverImage = target.As<global::Microsoft.UI.Xaml.Controls.Image>();
                    return;
                case 55:
                    this.coverLabel = target.As<global::Microsoft.UI.Xaml.Controls.TextBlock>();
                    return;
                case 57:
                    this.coverWidthText = target.As<global::Microsoft.UI.Xaml.Controls.TextBlock>();
                    return;
                case 58:
                    this.descriptionRun = target.As<global::Microsoft.UI.Xaml.Documents.Run>();
                    return;
                case 59:
                    this.castText = target.As<global::Microsoft.UI.Xaml.Controls.TextBlock>();
                    return;
                case 60:
                    this.dateBlock = target.As<global::Microsoft.UI.Xaml.Controls.TextBlock>();
                    return;
                case 61:
                    this.backdropBorder = target.As<global::Microsoft.UI.Xaml.Controls.Border>();
                    return;
                case 62:
                    this.countryText = target.As<global::Microsoft.UI.Xaml.Controls.TextBlock>();
                    return;
                case 63:
                    this.logoBorder = target.As<global::Microsoft.UI.Xaml.Controls.Border>();
                    return;
                case 64:
                    this.categoryBlock = target.As<global::Microsoft.UI.Xaml.Controls.TextBlock>();
                    return;
                case 65:
                    this.scoreBorder = target.As<global::Microsoft.UI.Xaml.Controls.Border>();
                    return;
                case 66:
                    this.durationText = target.As<global::Microsoft.UI.Xaml.Controls.TextBlock>();
                    return;
                case 67:
                    this.headerBorder = target.As<global::Microsoft.UI.Xaml.Controls.Border>();
                    return;
                case 68:
                    this.dateText = target.As<global::Microsoft.UI.Xaml.Controls.TextBlock>();
                    return;
                case 69:
                    this.sizeText = target.As<global::Microsoft.UI.Xaml.Controls.TextBlock>();
                    return;
                }
            }

            /// <summary>
            /// GetBindingConnector(int connectionId, object target)
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2602")]
            public global::Microsoft.UI.Xaml.Markup.IComponentConnector GetBindingConnector(int connectionId, object target)
            {
                return null;
            }
            public void GetEpisodeInfos ()
            {
                if (!isBound) { this.GetPlaybackItems(); }
            }
            public void GetPlaybackItems()
            {
                this.UpdatePage(page, InitialUpdateFlag);
                isBound = true;
            }
            public void GetEpisodeLazies()
            {
                bindingTracker.Reset();
                isBound = false;
            }
            public void SelectEpisode(int p)
            {
                throw new global::System.ArgumentException(global::Resources.StringPool.aGY());
            }
            public bool TryBindPage(object p)
            {
                bindingTracker.Reset();
                if   (p != null)
                {
                    page = p.As<JellyfinVideoDetailPage>();
                    return true;
                }
                return false;
            }
            public void OnWindowActivated(object p, global::Microsoft.UI.Xaml.WindowActivatedEventArgs q)
            {
                this.GetEpisodeInfos();
            }
            public void OnLoaded(global::Microsoft.UI.Xaml.FrameworkElement p, object q)
            {
                this.GetEpisodeInfos();
            }
            public void SetRootElement( global::Microsoft.UI.Xaml.FrameworkElement p )
            {
                rootElement = (new global::System.WeakReference<global::Microsoft.UI.Xaml.FrameworkElement>((p)));
            }
            public global::Microsoft.UI.Xaml.Data.IValueConverter FindConverter(string p)
            {
                if(resources == null)
                {
                    global::Microsoft.UI.Xaml.FrameworkElement q;
                    rootElement.TryGetTarget(out q);
                    resources = q.Resources;
                    this.rootElement = null;
                }
                return ((resources.ContainsKey(p) ? (global::Microsoft.UI.Xaml.Data.IValueConverter)(resources[p]) : (global::Microsoft.UI.Xaml.Data.IValueConverter)(global::Microsoft.UI.Xaml.Application.Current.Resources[p])));
            }
            private void UpdatePage(global::Evtavo.Views.JellyfinVideoDetailPage p, int q)
            {
                if(p != null)
                {
                    if ((q & BindingUpdateMask) != 0)
                    {
                        this.UpdateViewModel(p.ViewModel, q);
                        this.UpdateActorsVisibility(p.GetAllSeasonEpisodes(), q);
                        this.UpdateDescriptionBlock(p.titleText, q);
                        this.UpdateEpisodeTextBlock(p.overviewText, q);
                        this.UpdateActorList(p.GetRelatedActors(), q);
                        this.UpdateActorList(p.GetSeasonEpisodes(), q);
                        this.UpdateActorButtonState(p.playButton, q);
                        this.UpdateEpisodeButtonState(p.episodeNextButton, q);
                        this.UpdateTrimmedState(p.nameText, q);
                        this.UpdateCoverWidthFromGrid(p.episodeGrid, q);
                        this.UpdateTagState(p.yearText, q);
                        this.UpdateTimeSpanState(p.ratingText, q);
                        this.UpdateScoreState(p.runtimeText, q);
                        this.UpdateResolutionState(p.summaryText, q);
                    }
                }
                else if ((q & BindingUpdateMask) != 0)
                {
                    this.UpdateHeadCover(q);
                }
            }
            private void UpdateViewModel(global::Evtavo.ViewModels.JellyfinVideoDetailViewModel p, int q)
            {
                bindingTracker.SetViewModel(p);
                if(p != null)
                {
                    if ((q & BindingUpdateMask) != 0)
                    {
                        this.UpdateLoading(p.IsShowLoadingProgress, q);
                        this.UpdateTitle(p.VideoDescription, q);
                        this.UpdateSubtitle(p.VideoTitle, q);
                        this.UpdateCoverWidth(p.PageActualWidth, q);
                        this.UpdateCoverHeight(p.HeadCoverGridMaxHeight, q);
                        this.UpdateFileName(p.FileName, q);
                        this.UpdateFileSrc(p.FileSrcInfo, q);
                        this.UpdateTimeSpan(p.VideoTimeSpan, q);
                        this.UpdateResolution(p.VideoResolution, q);
                        this.UpdateFileSize(p.FileSize, q);
                        this.SetActorLeftEnabled(p.IsCanLeftSwichActorAvatarList, q);
                        this.UpdateActorButtonsVisibility(p.IsShowLeftRightSwichActorAvatarList, q);
                        this.SetActorRightEnabled(p.IsCanRightSwichActorAvatarList, q);
                        this.SetEpisodeLeftEnabled(p.IsCanLeftSwichSeasonEpisodeList, q);
                        this.UpdateEpisodeButtonsVisibility(p.IsShowLeftRightSwichSeasonEpisodeList, q);
                        this.SetEpisodeRightEnabled(p.IsCanRightSwichSeasonEpisodeList, q);
                        this.UpdateSeasonText(p.CurrentSeasonText, q);
                        this.SetSeasonToggleEnabled(p.IsDataloadOk, q);
                        this.UpdateTagText(p.VideoScore, q);
                        this.UpdateDate(p.VideoDate, q);
                        this.UpdateEpisodeCount(p.EpisodeTotalShow, q);
                        this.UpdateCategory(p.VideoCategoryLabel, q);
                        this.UpdateStartPlayTime(p.StartPlayTimeSpan, q);
                    }
                }
                else if ((q & BindingUpdateMask) != 0)
                {
                    this.UpdateLoadingPanelVisibility(q);
                }
            }
            private void UpdateLoading(bool p, int q)
            {
                if ((q & BindingUpdateMask) != 0)
                {
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetVisibility  (this.mainScrollViewer, (global::Microsoft.UI.Xaml.Visibility)this.FindConverter(global::Resources.StringPool.OC()).Convert(p, typeof(global::Microsoft.UI.Xaml.Visibility), global::Resources.StringPool.GetString9(), null));
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetIsActive  (this.loadingRing, p);
                }
            }
            private void UpdateTitle(string p, int q)
            {
                if ((q & BindingUpdateMask) != 0)
                {
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetText  (this.titleBlock, p, null);
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetVisibility  (this.actorGrid, (global::Microsoft.UI.Xaml.Visibility)this.FindConverter(global::Resources.StringPool.aGy()).Convert(p, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetRunText  (this.descriptionRun, p, null);
                }
            }
            private void UpdateSubtitle(string p, int q)
            {
                if ((q & BindingUpdateMask) != 0)
                {
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetText  (this.subtitleBlock, p, null);
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetText  (this.genreText, p, null);
                }
            }
            private void UpdateCoverWidth(double p, int q)
            {
                if ((q & BindingUpdateMask) != 0)
                {
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetHeight  (this.contentGrid, (double)this.FindConverter(global::Resources.StringPool.aGZ()).Convert(p, typeof(double), global::Resources.StringPool.aGz(), null));
                }
            }
            private void UpdateCoverHeight(int p, int q)
            {
                if ((q & BindingUpdateMask) != 0)
                {
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetMaxHeight  (this.contentGrid, p);
                }
            }
            private void UpdateActorsVisibility(System.Collections.Generic.IList<global::System.Lazy<JellyfinSeasonEpisodeInfo>> p, int q)
            {
                if ((q & BindingUpdateMask) != 0)
                {
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetVisibility  (this.actorListPanel, (global::Microsoft.UI.Xaml.Visibility)this.FindConverter(global::Resources.StringPool.agA()).Convert(p, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetVisibility  (this.actorsToggleButton, (global::Microsoft.UI.Xaml.Visibility)this.FindConverter(global::Resources.StringPool.agA()).Convert(p, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                }
            }
            private void UpdateFileName(string p, int q)
            {
                if ((q & BindingUpdateMask) != 0)
                {
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetText  (this.fileNameBlock, p, null);
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetVisibility  (this.fileNameBlock, (global::Microsoft.UI.Xaml.Visibility)this.FindConverter(global::Resources.StringPool.aGy()).Convert(p, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                }
            }
            private void UpdateFileSrc(string p, int q)
            {
                if ((q & BindingUpdateMask) != 0)
                {
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetText  (this.fileSrcBlock, p, null);
                }
            }
            private void UpdateTimeSpan(string p, int q)
            {
                if ((q & BindingUpdateMask) != 0)
                {
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetText  (this.runtimeText, p, null);
                }
            }
            private void UpdateDescriptionBlock(global::Microsoft.UI.Xaml.Controls.TextBlock p, int q)
            {
                bindingTracker.SetTitleBlock  ( p );
                if(p != null)
                {
                    if ((q & BindingUpdateMask) != 0)
                    {
                        this.UpdateDescriptionPanel(p.Text, q);
                    }
                }
            }
            private void UpdateDescriptionPanel(string p, int q)
            {
                if ((q & BindingUpdateMask) != 0)
                {
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetVisibility  (this.descriptionPanel, (global::Microsoft.UI.Xaml.Visibility)this.FindConverter(global::Resources.StringPool.aGy()).Convert(p, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                }
            }
            private void UpdateResolution(string p, int q)
            {
                if ((q & BindingUpdateMask) != 0)
                {
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetText  (this.resolutionBlock, p, null);
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetText  (this.durationText, p, null);
                }
            }
            private void UpdateEpisodeTextBlock(global::Microsoft.UI.Xaml.Controls.TextBlock p, int q)
            {
                bindingTracker.SetSubtitleBlock  ( p );
                if(p != null)
                {
                    if ((q & BindingUpdateMask) != 0)
                    {
                        this.UpdateEpisodePanel(p.Text, q);
                    }
                }
            }
            private void UpdateEpisodePanel(string p, int q)
            {
                if ((q & BindingUpdateMask) != 0)
                {
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetVisibility  (this.episodeGrid, (global::Microsoft.UI.Xaml.Visibility)this.FindConverter(global::Resources.StringPool.aGy()).Convert(p, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                }
            }
            private void UpdateFileSize(string p, int q)
            {
                if ((q & BindingUpdateMask) != 0)
                {
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetText  (this.episodeTitleText, p, null);
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetText  (this.dateText, p, null);
                }
            }
            private void UpdateActorList(global::System.Collections.ObjectModel.ObservableCollection<JellyfinRelatedActorInfo> p, int q)
            {
                bindingTracker.SetRelatedActors(p);
                if ((q & BindingUpdateMask) != 0)
                {
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetItemsSource  (this.actorListBox, p, null);
                }
            }
            private void SetActorLeftEnabled(bool p, int q)
            {
                if ((q & BindingUpdateMask) != 0)
                {
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetIsEnabled  (this.actorLeftButton, p);
                }
            }
            private void UpdateActorButtonsVisibility(bool p, int q)
            {
                if ((q & BindingUpdateMask) != 0)
                {
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetVisibility  (this.actorLeftButton, (global::Microsoft.UI.Xaml.Visibility)this.FindConverter(global::Resources.StringPool.OC()).Convert(p, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetVisibility  (this.actorRightButton, (global::Microsoft.UI.Xaml.Visibility)this.FindConverter(global::Resources.StringPool.OC()).Convert(p, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                }
            }
            private void SetActorRightEnabled(bool p, int q)
            {
                if ((q & BindingUpdateMask) != 0)
                {
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetIsEnabled  (this.actorRightButton, p);
                }
            }
            private void UpdateActorList(global::System.Collections.ObjectModel.ObservableCollection<JellyfinSeasonEpisodeInfo> p, int q)
            {
                bindingTracker.SetRelatedActors(p);
                if ((q & BindingUpdateMask) != 0)
                {
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetItemsSource  (this.episodeListBox, p, null);
                }
            }
            private void UpdateActorButtonState(global::Microsoft.UI.Xaml.Controls.Button p, int q)
            {
                bindingTracker.SetPrevButton  ( p );
                if(p != null)
                {
                    if ((q & BindingUpdateMask) != 0)
                    {
                        this.UpdateActorLeftOpacity(p.IsEnabled, q);
                    }
                }
            }
            private void UpdateActorLeftOpacity(bool p, int q)
            {
                if ((q & BindingUpdateMask) != 0)
                {
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetOpacity  (this.actorLeftBorder, (double)this.FindConverter(global::Resources.StringPool.aga()).Convert(p, typeof(double), null, null));
                }
            }
            private void UpdateEpisodeButtonState(global::Microsoft.UI.Xaml.Controls.Button p, int q)
            {
                bindingTracker.SetNextButton  ( p );
                if(p != null)
                {
                    if ((q & BindingUpdateMask) != 0)
                    {
                        this.UpdateActorRightOpacity(p.IsEnabled, q);
                    }
                }
            }
            private void UpdateActorRightOpacity(bool p, int q)
            {
                if ((q & BindingUpdateMask) != 0)
                {
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetOpacity  (this.actorRightBorder, (double)this.FindConverter(global::Resources.StringPool.aga()).Convert(p, typeof(double), null, null));
                }
            }
            private void SetEpisodeLeftEnabled(bool p, int q)
            {
                if ((q & BindingUpdateMask) != 0)
                {
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetIsEnabled  (this.episodeLeftButton, p);
                }
            }
            private void UpdateEpisodeButtonsVisibility(bool p, int q)
            {
                if ((q & BindingUpdateMask) != 0)
                {
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetVisibility  (this.episodeLeftButton, (global::Microsoft.UI.Xaml.Visibility)this.FindConverter(global::Resources.StringPool.OC()).Convert(p, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetVisibility  (this.episodeRightButton, (global::Microsoft.UI.Xaml.Visibility)this.FindConverter(global::Resources.StringPool.OC()).Convert(p, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                }
            }
            private void SetEpisodeRightEnabled(bool p, int q)
            {
                if ((q & BindingUpdateMask) != 0)
                {
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetIsEnabled  (this.episodeRightButton, p);
                }
            }
            private void UpdateSeasonText(string p, int q)
            {
                if ((q & BindingUpdateMask) != 0)
                {
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetText  (this.overviewText, p, null);
                }
            }
            private void SetSeasonToggleEnabled(bool p, int q)
            {
                if ((q & BindingUpdateMask) != 0)
                {
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetIsEnabled  (this.moreButton, p);
                }
            }
            private void UpdateTrimmedState(global::Microsoft.UI.Xaml.Controls.TextBlock p, int q)
            {
                bindingTracker.SetTrimmedBlock  ( p );
                if(p != null)
                {
                    if ((q & BindingUpdateMask) != 0)
                    {
                        this.UpdateTrimmedVisibility(p.IsTextTrimmed, q);
                    }
                }
            }
            private void UpdateTrimmedVisibility(bool p, int q)
            {
                if ((q & BindingUpdateMask) != 0)
                {
                    this.UpdateCoverImageVisibility(p ? global::Microsoft.UI.Xaml.Visibility.Visible : global::Microsoft.UI.Xaml.Visibility.Collapsed, q);
                }
            }
            private void UpdateCoverImageVisibility(global::Microsoft.UI.Xaml.Visibility p, int q)
            {
                if ((q & BindingUpdateMask) != 0)
                {
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetVisibility  (this.coverImage, p);
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetVisibility  (this.coverLabel, p);
                }
            }
            private void UpdateCoverWidthFromGrid(global::Microsoft.UI.Xaml.Controls.Grid p, int q)
            {
                bindingTracker.SetHeaderGrid  ( p );
                if(p != null)
                {
                    if ((q & BindingUpdateMask) != 0)
                    {
                        this.SetCoverWidth(p.Width, q);
                    }
                }
            }
            private void SetCoverWidth(double p, int q)
            {
                if ((q & BindingUpdateMask) != 0)
                {
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetWidth  (this.coverWidthText, p);
                }
            }
            private void UpdateTagText(string p, int q)
            {
                if ((q & BindingUpdateMask) != 0)
                {
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetText  (this.castText, p, null);
                }
            }
            private void UpdateDate(string p, int q)
            {
                if ((q & BindingUpdateMask) != 0)
                {
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetText  (this.dateBlock, p, null);
                }
            }
            private void UpdateTagState(global::Microsoft.UI.Xaml.Controls.TextBlock p, int q)
            {
                bindingTracker.SetRatingBlock  ( p );
                if(p != null)
                {
                    if ((q & BindingUpdateMask) != 0)
                    {
                        this.UpdateTagVisibility(p.Text, q);
                    }
                }
            }
            private void UpdateTagVisibility(string p, int q)
            {
                if ((q & BindingUpdateMask) != 0)
                {
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetVisibility  (this.backdropBorder, (global::Microsoft.UI.Xaml.Visibility)this.FindConverter(global::Resources.StringPool.aGy()).Convert(p, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                }
            }
            private void UpdateEpisodeCount(string p, int q)
            {
                if ((q & BindingUpdateMask) != 0)
                {
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetText  (this.countryText, p, null);
                }
            }
            private void UpdateTimeSpanState(global::Microsoft.UI.Xaml.Controls.TextBlock p, int q)
            {
                bindingTracker.SetDateBlock  ( p );
                if(p != null)
                {
                    if ((q & BindingUpdateMask) != 0)
                    {
                        this.UpdateTimeSpanVisibility(p.Text, q);
                    }
                }
            }
            private void UpdateTimeSpanVisibility(string p, int q)
            {
                if ((q & BindingUpdateMask) != 0)
                {
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetVisibility  (this.logoBorder, (global::Microsoft.UI.Xaml.Visibility)this.FindConverter(global::Resources.StringPool.aGy()).Convert(p, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                }
            }
            private void UpdateCategory(string p, int q)
            {
                if ((q & BindingUpdateMask) != 0)
                {
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetText  (this.categoryBlock, p, null);
                }
            }
            private void UpdateScoreState(global::Microsoft.UI.Xaml.Controls.TextBlock p, int q)
            {
                bindingTracker.SetResolutionBlock  ( p );
                if(p != null)
                {
                    if ((q & BindingUpdateMask) != 0)
                    {
                        this.UpdateScoreVisibility(p.Text, q);
                    }
                }
            }
            private void UpdateScoreVisibility(string p, int q)
            {
                if ((q & BindingUpdateMask) != 0)
                {
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetVisibility  (this.scoreBorder, (global::Microsoft.UI.Xaml.Visibility)this.FindConverter(global::Resources.StringPool.aGy()).Convert(p, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                }
            }
            private void UpdateResolutionState(global::Microsoft.UI.Xaml.Controls.TextBlock p, int q)
            {
                bindingTracker.SetSizeBlock  ( p );
                if(p != null)
                {
                    if ((q & BindingUpdateMask) != 0)
                    {
                        this.UpdateResolutionVisibility(p.Text, q);
                    }
                }
            }
            private void UpdateResolutionVisibility(string p, int q)
            {
                if ((q & BindingUpdateMask) != 0)
                {
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetVisibility  (this.headerBorder, (global::Microsoft.UI.Xaml.Visibility)this.FindConverter(global::Resources.StringPool.aGy()).Convert(p, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                }
            }
            private void UpdateStartPlayTime(string p, int q)
            {
                if ((q & BindingUpdateMask) != 0)
                {
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetText  (this.sizeText, p, null);
                }
            }
            private void UpdateHeadCover(int p)
            {
                this.UpdateLoadingPanelVisibility(p);
            }
            private void UpdateLoadingPanelVisibility(int p)
            {
                if ((p & BindingUpdateMask) != 0)
                {
                    global::Evtavo.Views.JellyfinVideoDetailPage.BindingHelper.SetVisibility  (this.actorGrid, (global::Microsoft.UI.Xaml.Visibility)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(global::Microsoft.UI.Xaml.Visibility), global::Resources.StringPool.hb()));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2602")]
            private partial class BindingState
            {
                private global::System.WeakReference<JellyfinVideoDetailPage.DetailPageConnector> pageRef;
                private global::Evtavo.ViewModels.JellyfinVideoDetailViewModel viewModel;
                private global::Microsoft.UI.Xaml.Controls.TextBlock titleBlock;
                private long titleCallbackToken;
                private global::Microsoft.UI.Xaml.Controls.TextBlock subtitleBlock;
                private long subtitleCallbackToken;
                private global::System.Collections.ObjectModel.ObservableCollection<JellyfinRelatedActorInfo> actorList;
                private global::System.Collections.ObjectModel.ObservableCollection<JellyfinSeasonEpisodeInfo> episodeList;
                private global::Microsoft.UI.Xaml.Controls.Button actorLeftButton;
                private long actorLeftVersion;
                private global::Microsoft.UI.Xaml.Controls.Button actorRightButton;
                private long actorRightVersion;
                private global::Microsoft.UI.Xaml.Controls.TextBlock fileNameBlock;
                private long fileNameVersion;
                private global::Microsoft.UI.Xaml.Controls.Grid headCoverGrid;
                private long gridWidthToken;
                private global::Microsoft.UI.Xaml.Controls.TextBlock fileSrcBlock;
                private long fileSrcVersion;
                private global::Microsoft.UI.Xaml.Controls.TextBlock dateBlock;
                private long dateToken;
                private global::Microsoft.UI.Xaml.Controls.TextBlock descriptionBlock;
                private long descriptionVersion;
                private global::Microsoft.UI.Xaml.Controls.TextBlock scoreBlock;
                private long scoreVersion;

                public BindingState(JellyfinVideoDetailPage.DetailPageConnector p)
                {
                    pageRef = new global::System.WeakReference<JellyfinVideoDetailPage.DetailPageConnector>(p);
                }

                public JellyfinVideoDetailPage.DetailPageConnector GetPage()
                {
                    JellyfinVideoDetailPage.DetailPageConnector p = null;
                    if (pageRef != null)
                    {
                        pageRef.TryGetTarget(out p);
                        if (p == null)
                        {
                            pageRef = null;
                            this.Reset();
                        }
                    }
                    return p;
                }

                public void Reset()
                {
                    this.SetViewModel((global::Evtavo.ViewModels.JellyfinVideoDetailViewModel)null);
                    this.SetTitleBlock((global::Microsoft.UI.Xaml.Controls.TextBlock)null);
                    this.SetSubtitleBlock((global::Microsoft.UI.Xaml.Controls.TextBlock)null);
                    this.SetRelatedActors((global::System.Collections.ObjectModel.ObservableCollection<JellyfinRelatedActorInfo>)null);
                    this.SetRelatedActors((global::System.Collections.ObjectModel.ObservableCollection<JellyfinSeasonEpisodeInfo>)null);
                    this.SetPrevButton((global::Microsoft.UI.Xaml.Controls.Button)null);
                    this.SetNextButton((global::Microsoft.UI.Xaml.Controls.Button)null);
                    this.SetTrimmedBlock((global::Microsoft.UI.Xaml.Controls.TextBlock)null);
                    this.SetHeaderGrid((global::Microsoft.UI.Xaml.Controls.Grid)null);
                    this.SetRatingBlock((global::Microsoft.UI.Xaml.Controls.TextBlock)null);
                    this.SetDateBlock((global::Microsoft.UI.Xaml.Controls.TextBlock)null);
                    this.SetResolutionBlock((global::Microsoft.UI.Xaml.Controls.TextBlock)null);
                    this.SetSizeBlock((global::Microsoft.UI.Xaml.Controls.TextBlock)null);
                }
            }
        }
    }
}

#pragma warning restore 1591
