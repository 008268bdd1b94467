#pragma warning disable 1591

namespace Evtavo.Views
{
    /// <summary>
    /// ZspaceVideoDetailPage.
    /// </summary>
    public sealed partial class ZspaceVideoDetailPage : global::Microsoft.UI.Xaml.Controls.Page, global::Microsoft.UI.Xaml.Markup.IComponentConnector
    {
        private partial class PageBindings : global::Microsoft.UI.Xaml.Markup.IComponentConnector, IBindingConnector
        {
        private partial class BindingTrackerCache
        {
            public void OnViewModelPropertyChanged(object o, global::System.ComponentModel.PropertyChangedEventArgs p)
            {
                ZspaceVideoDetailPage.PageBindings q = this.GetPage();
                if (q != null)
                {
                    string r = p.PropertyName;
                    global::Evtavo.ViewModels.ZspaceVideoDetailViewModel s = o as global::Evtavo.ViewModels.ZspaceVideoDetailViewModel;
                    if (string.IsNullOrEmpty(r))
                    {
                        if (s != (global::Evtavo.ViewModels.ZspaceVideoDetailViewModel)null)
                        {
                            q.UpdateLoadingState(s.IsShowLoadingProgress, ChangedFlag);
                            q.UpdateTitle(s.VideoDescription, ChangedFlag);
                            q.UpdateSubtitle(s.VideoTitle, ChangedFlag);
                            q.UpdateCoverHeight(s.PageActualWidth, ChangedFlag);
                            q.UpdateMaxHeight(s.HeadCoverGridMaxHeight, ChangedFlag);
                            q.UpdateFileName(s.FileName, ChangedFlag);
                            q.UpdateFileSource(s.FileSrcInfo, ChangedFlag);
                            q.UpdateTimeSpan(s.VideoTimeSpan, ChangedFlag);
                            q.UpdateResolution(s.VideoResolution, ChangedFlag);
                            q.UpdateFileSize(s.FileSize, ChangedFlag);
                            q.UpdateLeftActorButton(s.IsCanLeftSwichActorAvatarList, ChangedFlag);
                            q.UpdateActorButtonVisibility(s.IsShowLeftRightSwichActorAvatarList, ChangedFlag);
                            q.UpdateRightActorButton(s.IsCanRightSwichActorAvatarList, ChangedFlag);
                            q.UpdateLeftEpisodeButton(s.IsCanRightSwichSeasonEpisodeList, ChangedFlag);
                            q.UpdateEpisodeButtonsVisibility(s.IsShowLeftRightSwichSeasonEpisodeList, ChangedFlag);
                            q.UpdateRightEpisodeButton(s.IsCanLeftSwichSeasonEpisodeList, ChangedFlag);
                            q.UpdateSeasonText(s.CurrentSeasonText, ChangedFlag);
                            q.UpdateDataLoadButtonEnabled(s.IsDataloadOk, ChangedFlag);
                            q.UpdateCategory(s.VideoScore, ChangedFlag);
                            q.UpdateDate(s.VideoDate, ChangedFlag);
                            q.UpdateEpisodeTotal(s.EpisodeTotalShow, ChangedFlag);
                            q.UpdateCategoryLabel(s.VideoCategoryLabel, ChangedFlag);
                            q.UpdateStartTime(s.StartPlayTimeSpan, ChangedFlag);
                        }
                        else
                        {
                            q.UpdatePlayerVisibility(ChangedFlag);
                        }
                        return;
                    }
                    if (r == global::Resources.StringPool.GetString68())
                    {
                        if (s != (global::Evtavo.ViewModels.ZspaceVideoDetailViewModel)null)
                        {
                            q.UpdateLoadingState(s.IsShowLoadingProgress, ChangedFlag);
                        }
                    }
                    else if (r == global::Resources.StringPool.GetString78())
                    {
                        if (s != (global::Evtavo.ViewModels.ZspaceVideoDetailViewModel)null)
                        {
                            q.UpdateTitle(s.VideoDescription, ChangedFlag);
                        }
                        else
                        {
                            q.UpdatePlayerVisibility(ChangedFlag);
                        }
                    }
                    else if (r == global::Resources.StringPool.GetString73())
                    {
                        if (s != (global::Evtavo.ViewModels.ZspaceVideoDetailViewModel)null)
                        {
                            q.UpdateSubtitle(s.VideoTitle, ChangedFlag);
                        }
                    }
                    else if (r == global::Resources.StringPool.GetString93())
                    {
                        if (s != (global::Evtavo.ViewModels.ZspaceVideoDetailViewModel)null)
                        {
                            q.UpdateCoverHeight(s.PageActualWidth, ChangedFlag);
                        }
                    }
                    else if (r == global::Resources.StringPool.GetString86())
                    {
                        if (s != (global::Evtavo.ViewModels.ZspaceVideoDetailViewModel)null)
                        {
                            q.UpdateMaxHeight(s.HeadCoverGridMaxHeight, ChangedFlag);
                        }
                    }
                    else if (r == global::Resources.StringPool.GetString80())
                    {
                        if (s != (global::Evtavo.ViewModels.ZspaceVideoDetailViewModel)null)
                        {
                            q.UpdateFileName(s.FileName, ChangedFlag);
                        }
                    }
                    else if (r == global::Resources.StringPool.GetString81())
                    {
                        if (s != (global::Evtavo.ViewModels.ZspaceVideoDetailViewModel)null)
                        {
                            q.UpdateFileSource(s.FileSrcInfo, ChangedFlag);
                        }
                    }
                    else if (r == global::Resources.StringPool.GetString56())
                    {
                        if (s != (global::Evtavo.ViewModels.ZspaceVideoDetailViewModel)null)
                        {
                            q.UpdateTimeSpan(s.VideoTimeSpan, ChangedFlag);
                        }
                    }
                    else if (r == global::Resources.StringPool.GetString84())
                    {
                        if (s != (global::Evtavo.ViewModels.ZspaceVideoDetailViewModel)null)
                        {
                            q.UpdateResolution(s.VideoResolution, ChangedFlag);
                        }
                    }
                    else if (r == global::Resources.StringPool.GetString79())
                    {
                        if (s != (global::Evtavo.ViewModels.ZspaceVideoDetailViewModel)null)
                        {
                            q.UpdateFileSize(s.FileSize, ChangedFlag);
                        }
                    }
                    else if (r == global::Resources.StringPool.GetString87())
                    {
                        if (s != (global::Evtavo.ViewModels.ZspaceVideoDetailViewModel)null)
                        {
                            q.UpdateLeftActorButton(s.IsCanLeftSwichActorAvatarList, ChangedFlag);
                        }
                    }
                    else if (r == global::Resources.StringPool.GetString89())
                    {
                        if (s != (global::Evtavo.ViewModels.ZspaceVideoDetailViewModel)null)
                        {
                            q.UpdateActorButtonVisibility(s.IsShowLeftRightSwichActorAvatarList, ChangedFlag);
                        }
                    }
                    else if (r == global::Resources.StringPool.GetString88())
                    {
                        if (s != (global::Evtavo.ViewModels.ZspaceVideoDetailViewModel)null)
                        {
                            q.UpdateRightActorButton(s.IsCanRightSwichActorAvatarList, ChangedFlag);
                        }
                    }
                    else if (r == global::Resources.StringPool.GetString91())
                    {
                        if (s != (global::Evtavo.ViewModels.ZspaceVideoDetailViewModel)null)
                        {
                            q.UpdateLeftEpisodeButton(s.IsCanRightSwichSeasonEpisodeList, ChangedFlag);
                        }
                    }
                    else if (r == global::Resources.StringPool.GetString92())
                    {
                        if (s != (global::Evtavo.ViewModels.ZspaceVideoDetailViewModel)null)
                        {
                            q.UpdateEpisodeButtonsVisibility(s.IsShowLeftRightSwichSeasonEpisodeList, ChangedFlag);
                        }
                    }
                    else if (r == global::Resources.StringPool.GetString90())
                    {
                        if (s != (global::Evtavo.ViewModels.ZspaceVideoDetailViewModel)null)
                        {
                            q.UpdateRightEpisodeButton(s.IsCanLeftSwichSeasonEpisodeList, ChangedFlag);
                        }
                    }
                    else if (r == global::Resources.StringPool.GetString94())
                    {
                        if (s != (global::Evtavo.ViewModels.ZspaceVideoDetailViewModel)null)
                        {
                            q.UpdateSeasonText(s.CurrentSeasonText, ChangedFlag);
                        }
                    }
                    else if (r == global::Resources.StringPool.GetString85())
                    {
                        if (s != (global::Evtavo.ViewModels.ZspaceVideoDetailViewModel)null)
                        {
                            q.UpdateDataLoadButtonEnabled(s.IsDataloadOk, ChangedFlag);
                        }
                    }
                    else if (r == global::Resources.StringPool.GetString75())
                    {
                        if (s != (global::Evtavo.ViewModels.ZspaceVideoDetailViewModel)null)
                        {
                            q.UpdateCategory(s.VideoScore, ChangedFlag);
                        }
                    }
                    else if (r == global::Resources.StringPool.GetString76())
                    {
                        if (s != (global::Evtavo.ViewModels.ZspaceVideoDetailViewModel)null)
                        {
                            q.UpdateDate(s.VideoDate, ChangedFlag);
                        }
                    }
                    else if (r == global::Resources.StringPool.GetString83())
                    {
                        if (s != (global::Evtavo.ViewModels.ZspaceVideoDetailViewModel)null)
                        {
                            q.UpdateEpisodeTotal(s.EpisodeTotalShow, ChangedFlag);
                        }
                    }
                    else if (r == global::Resources.StringPool.GetString77())
                    {
                        if (s != (global::Evtavo.ViewModels.ZspaceVideoDetailViewModel)null)
                        {
                            q.UpdateCategoryLabel(s.VideoCategoryLabel, ChangedFlag);
                        }
                    }
                    else if (r == global::Resources.StringPool.GetString82())
                    {
                        if (s != (global::Evtavo.ViewModels.ZspaceVideoDetailViewModel)null)
                        {
                            q.UpdateStartTime(s.StartPlayTimeSpan, ChangedFlag);
                        }
                    }
                }
            }
            public void SetViewModel(global::Evtavo.ViewModels.ZspaceVideoDetailViewModel o)
            {
                if (o != ViewModel9)
                {
                    if (ViewModel9 != (global::Evtavo.ViewModels.ZspaceVideoDetailViewModel)null)
                    {
                        ((global::System.ComponentModel.INotifyPropertyChanged)ViewModel9).PropertyChanged -= OnViewModelPropertyChanged;
                        ViewModel9 = null;
                    }
                    if (o != (global::Evtavo.ViewModels.ZspaceVideoDetailViewModel)null)
                    {
                        ViewModel9 = o;
                        ((global::System.ComponentModel.INotifyPropertyChanged)o).PropertyChanged += OnViewModelPropertyChanged;
                    }
                }
            }
            public void OnHeaderTextChanged(global::Microsoft.UI.Xaml.DependencyObject o, global::Microsoft.UI.Xaml.DependencyProperty p)
            {
                ZspaceVideoDetailPage.PageBindings q = this.GetPage();
                if (q != null)
                {
                    global::Microsoft.UI.Xaml.Controls.TextBlock r = o as global::Microsoft.UI.Xaml.Controls.TextBlock;
                    if (r != (global::Microsoft.UI.Xaml.Controls.TextBlock)null)
                    {
                        q.UpdateSeasonVisibility(r.Text, ChangedFlag);
                    }
                }
            }
            public void SetHeaderTextBlock(global::Microsoft.UI.Xaml.Controls.TextBlock o)
            {
                if (o != HeaderTextBlock)
                {
                    if (HeaderTextBlock != (global::Microsoft.UI.Xaml.Controls.TextBlock)null)
                    {
                        HeaderTextBlock.UnregisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.TextBlock.TextProperty, HeaderTextToken);
                        HeaderTextBlock = null;
                    }
                    if (o != (global::Microsoft.UI.Xaml.Controls.TextBlock)null)
                    {
                        HeaderTextBlock = o;
                        HeaderTextToken = o.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.TextBlock.TextProperty, OnHeaderTextChanged);
                    }
                }
            }
            public void OnSubtitleTextChanged(global::Microsoft.UI.Xaml.DependencyObject o, global::Microsoft.UI.Xaml.DependencyProperty p)
            {
                ZspaceVideoDetailPage.PageBindings q = this.GetPage();
                if (q != null)
                {
                    global::Microsoft.UI.Xaml.Controls.TextBlock r = o as global::Microsoft.UI.Xaml.Controls.TextBlock;
                    if (r != (global::Microsoft.UI.Xaml.Controls.TextBlock)null)
                    {
                        q.UpdateDateVisibility(r.Text, ChangedFlag);
                    }
                }
            }
            public void SetSubtitleTextBlock(global::Microsoft.UI.Xaml.Controls.TextBlock o)
            {
                if (o != SubtitleTextBlock)
                {
                    if (SubtitleTextBlock != (global::Microsoft.UI.Xaml.Controls.TextBlock)null)
                    {
                        SubtitleTextBlock.UnregisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.TextBlock.TextProperty, SubtitleTextToken);
                        SubtitleTextBlock = null;
                    }
                    if (o != (global::Microsoft.UI.Xaml.Controls.TextBlock)null)
                    {
                        SubtitleTextBlock = o;
                        SubtitleTextToken = o.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.TextBlock.TextProperty, OnSubtitleTextChanged);
                    }
                }
            }
            public void OnRelatedActorsPropertyChanged(object o, global::System.ComponentModel.PropertyChangedEventArgs p)
            {
                if (this.GetPage() != null)
                {
                    string.IsNullOrEmpty(p.PropertyName);
                }
            }
            public void OnRelatedActorsCollectionChanged(object o, global::System.Collections.Specialized.NotifyCollectionChangedEventArgs p)
            {
                this.GetPage();
            }
            public void SetRelatedActors(global::System.Collections.ObjectModel.ObservableCollection<ZspaceRelatedActorInfo> o)
            {
                if (o != RelatedActors)
                {
                    if (RelatedActors != null)
                    {
                        ((global::System.ComponentModel.INotifyPropertyChanged)RelatedActors).PropertyChanged -= OnRelatedActorsPropertyChanged;
                        RelatedActors.CollectionChanged -= OnRelatedActorsCollectionChanged;
                        RelatedActors = null;
                    }
                    if (o != null)
                    {
                        RelatedActors = o;
                        ((global::System.ComponentModel.INotifyPropertyChanged)o).PropertyChanged += OnRelatedActorsPropertyChanged;
                        o.CollectionChanged += OnRelatedActorsCollectionChanged;
                    }
                }
            }
            public void OnSeasonEpisodesPropertyChanged(object o, global::System.ComponentModel.PropertyChangedEventArgs p)
            {
                if (this.GetPage() != null)
                {
                    string.IsNullOrEmpty(p.PropertyName);
                }
            }
            public void OnSeasonEpisodesCollectionChanged(object o, global::System.Collections.Specialized.NotifyCollectionChangedEventArgs p)
            {
                this.GetPage();
            }
            public void SetRelatedActors(global::System.Collections.ObjectModel.ObservableCollection<ZspaceSeasonEpisodeInfo> o)
            {
                if (o != SeasonEpisodes)
                {
                    if (SeasonEpisodes != null)
                    {
                        ((global::System.ComponentModel.INotifyPropertyChanged)SeasonEpisodes).PropertyChanged -= OnSeasonEpisodesPropertyChanged;
                        SeasonEpisodes.CollectionChanged -= OnSeasonEpisodesCollectionChanged;
                        SeasonEpisodes = null;
                    }
                    if (o != null)
                    {
                        SeasonEpisodes = o;
                        ((global::System.ComponentModel.INotifyPropertyChanged)o).PropertyChanged += OnSeasonEpisodesPropertyChanged;
                        o.CollectionChanged += OnSeasonEpisodesCollectionChanged;
                    }
                }
            }
            public void OnPrevButtonEnabledChanged(global::Microsoft.UI.Xaml.DependencyObject o, global::Microsoft.UI.Xaml.DependencyProperty p)
            {
                ZspaceVideoDetailPage.PageBindings q = this.GetPage();
                if (q != null)
                {
                    global::Microsoft.UI.Xaml.Controls.Button r = o as global::Microsoft.UI.Xaml.Controls.Button;
                    if (r != (global::Microsoft.UI.Xaml.Controls.Button)null)
                    {
                        q.UpdateLeftActorOpacity(r.IsEnabled, ChangedFlag);
                    }
                }
            }
            public void SetPrevButton(global::Microsoft.UI.Xaml.Controls.Button o)
            {
                if (o != PrevButton)
                {
                    if (PrevButton != (global::Microsoft.UI.Xaml.Controls.Button)null)
                    {
                        PrevButton.UnregisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.Control.IsEnabledProperty, PrevButtonToken);
                        PrevButton = null;
                    }
                    if (o != (global::Microsoft.UI.Xaml.Controls.Button)null)
                    {
                        PrevButton = o;
                        PrevButtonToken = o.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.Control.IsEnabledProperty, OnPrevButtonEnabledChanged);
                    }
                }
            }
            public void OnNextButtonEnabledChanged(global::Microsoft.UI.Xaml.DependencyObject o, global::Microsoft.UI.Xaml.DependencyProperty p)
            {
                ZspaceVideoDetailPage.PageBindings q = this.GetPage();
                if (q != null)
                {
                    global::Microsoft.UI.Xaml.Controls.Button r = o as global::Microsoft.UI.Xaml.Controls.Button;
                    if (r != (global::Microsoft.UI.Xaml.Controls.Button)null)
                    {
                        q.UpdateRightActorOpacity(r.IsEnabled, ChangedFlag);
                    }
                }
            }
            public void SetNextButton(global::Microsoft.UI.Xaml.Controls.Button o)
            {
                if (o != NextButton)
                {
                    if (NextButton != (global::Microsoft.UI.Xaml.Controls.Button)null)
                    {
                        NextButton.UnregisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.Control.IsEnabledProperty, NextButtonToken);
                        NextButton = null;
                    }
                    if (o != (global::Microsoft.UI.Xaml.Controls.Button)null)
                    {
                        NextButton = o;
                        NextButtonToken = o.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.Control.IsEnabledProperty, OnNextButtonEnabledChanged);
                    }
                }
            }
            public void OnSummaryTextTrimmedChanged(global::Microsoft.UI.Xaml.DependencyObject o, global::Microsoft.UI.Xaml.DependencyProperty p)
            {
                ZspaceVideoDetailPage.PageBindings q = this.GetPage();
                if (q != null)
                {
                    global::Microsoft.UI.Xaml.Controls.TextBlock r = o as global::Microsoft.UI.Xaml.Controls.TextBlock;
                    if (r != (global::Microsoft.UI.Xaml.Controls.TextBlock)null)
                    {
                        q.UpdateTextTrimmedVisibility(r.IsTextTrimmed, ChangedFlag);
                    }
                }
            }
            public void SetSummaryTextBlock(global::Microsoft.UI.Xaml.Controls.TextBlock o)
            {
                if (o != SummaryTextBlock)
                {
                    if (SummaryTextBlock != (global::Microsoft.UI.Xaml.Controls.TextBlock)null)
                    {
                        SummaryTextBlock.UnregisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.TextBlock.IsTextTrimmedProperty, SummaryTextToken);
                        SummaryTextBlock = null;
                    }
                    if (o != (global::Microsoft.UI.Xaml.Controls.TextBlock)null)
                    {
                        SummaryTextBlock = o;
                        SummaryTextToken = o.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.TextBlock.IsTextTrimmedProperty, OnSummaryTextTrimmedChanged);
                    }
                }
            }
            public void OnCoverGridWidthChanged(global::Microsoft.UI.Xaml.DependencyObject o, global::Microsoft.UI.Xaml.DependencyProperty p)
            {
                ZspaceVideoDetailPage.PageBindings q = this.GetPage();
                if (q != null)
                {
                    global::Microsoft.UI.Xaml.Controls.Grid r = o as global::Microsoft.UI.Xaml.Controls.Grid;
                    if (r != (global::Microsoft.UI.Xaml.Controls.Grid)null)
                    {
                        q.UpdateRatingWidth(r.Width, ChangedFlag);
                    }
                }
            }
            public void SetCoverGrid(global::Microsoft.UI.Xaml.Controls.Grid o)
            {
                if (o != CoverGrid)
                {
                    if (CoverGrid != (global::Microsoft.UI.Xaml.Controls.Grid)null)
                    {
                        CoverGrid.UnregisterPropertyChangedCallback(global::Microsoft.UI.Xaml.FrameworkElement.WidthProperty, CoverGridToken);
                        CoverGrid = null;
                    }
                    if (o != (global::Microsoft.UI.Xaml.Controls.Grid)null)
                    {
                        CoverGrid = o;
                        CoverGridToken = o.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.FrameworkElement.WidthProperty, OnCoverGridWidthChanged);
                    }
                }
            }
            public void OnDurationTextChanged(global::Microsoft.UI.Xaml.DependencyObject o, global::Microsoft.UI.Xaml.DependencyProperty p)
            {
                ZspaceVideoDetailPage.PageBindings q = this.GetPage();
                if (q != null)
                {
                    global::Microsoft.UI.Xaml.Controls.TextBlock r = o as global::Microsoft.UI.Xaml.Controls.TextBlock;
                    if (r != (global::Microsoft.UI.Xaml.Controls.TextBlock)null)
                    {
                        q.UpdateDurationVisibility(r.Text, ChangedFlag);
                    }
                }
            }
            public void SetDurationTextBlock(global::Microsoft.UI.Xaml.Controls.TextBlock o)
            {
                if (o != DurationTextBlock)
                {
                    if (DurationTextBlock != (global::Microsoft.UI.Xaml.Controls.TextBlock)null)
                    {
                        DurationTextBlock.UnregisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.TextBlock.TextProperty, DurationTextToken);
                        DurationTextBlock = null;
                    }
                    if (o != (global::Microsoft.UI.Xaml.Controls.TextBlock)null)
                    {
                        DurationTextBlock = o;
                        DurationTextToken = o.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.TextBlock.TextProperty, OnDurationTextChanged);
                    }
                }
            }
            public void OnResolutionTextChanged(global::Microsoft.UI.Xaml.DependencyObject o, global::Microsoft.UI.Xaml.DependencyProperty p)
            {
                ZspaceVideoDetailPage.PageBindings q = this.GetPage();
                if (q != null)
                {
                    global::Microsoft.UI.Xaml.Controls.TextBlock r = o as global::Microsoft.UI.Xaml.Controls.TextBlock;
                    if (r != (global::Microsoft.UI.Xaml.Controls.TextBlock)null)
                    {
                        q.UpdateResolutionVisibility(r.Text, ChangedFlag);
                    }
                }
            }
            public void SetResolutionTextBlock(global::Microsoft.UI.Xaml.Controls.TextBlock o)
            {
                if (o != ResolutionTextBlock)
                {
                    if (ResolutionTextBlock != (global::Microsoft.UI.Xaml.Controls.TextBlock)null)
                    {
                        ResolutionTextBlock.UnregisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.TextBlock.TextProperty, ResolutionTextToken);
                        ResolutionTextBlock = null;
                    }
                    if (o != (global::Microsoft.UI.Xaml.Controls.TextBlock)null)
                    {
                        ResolutionTextBlock = o;
                        ResolutionTextToken = o.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.TextBlock.TextProperty, OnResolutionTextChanged);
                    }
                }
            }
            public void OnSizeTextChanged(global::Microsoft.UI.Xaml.DependencyObject o, global::Microsoft.UI.Xaml.DependencyProperty p)
            {
                ZspaceVideoDetailPage.PageBindings q = this.GetPage();
                if (q != null)
                {
                    global::Microsoft.UI.Xaml.Controls.TextBlock r = o as global::Microsoft.UI.Xaml.Controls.TextBlock;
                    if (r != (global::Microsoft.UI.Xaml.Controls.TextBlock)null)
                    {
                        q.UpdateLabelVisibility(r.Text, ChangedFlag);
                    }
                }
            }
            public void SetSizeTextBlock(global::Microsoft.UI.Xaml.Controls.TextBlock o)
            {
                if (o != SizeTextBlock)
                {
                    if (SizeTextBlock != (global::Microsoft.UI.Xaml.Controls.TextBlock)null)
                    {
                        SizeTextBlock.UnregisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.TextBlock.TextProperty, SizeTextToken);
                        SizeTextBlock = null;
                    }
                    if (o != (global::Microsoft.UI.Xaml.Controls.TextBlock)null)
                    {
                        SizeTextBlock = o;
                        SizeTextToken = o.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.TextBlock.TextProperty, OnSizeTextChanged);
                    }
                }
            }
            public void OnScoreTextChanged(global::Microsoft.UI.Xaml.DependencyObject o, global::Microsoft.UI.Xaml.DependencyProperty p)
            {
                ZspaceVideoDetailPage.PageBindings q = this.GetPage();
                if (q != null)
                {
                    global::Microsoft.UI.Xaml.Controls.TextBlock r = o as global::Microsoft.UI.Xaml.Controls.TextBlock;
                    if (r != (global::Microsoft.UI.Xaml.Controls.TextBlock)null)
                    {
                        q.UpdateSizeVisibility(r.Text, ChangedFlag);
                    }
                }
            }
            public void SetScoreTextBlock(global::Microsoft.UI.Xaml.Controls.TextBlock o)
            {
                if (o != ScoreTextBlock)
                {
                    if (ScoreTextBlock != (global::Microsoft.UI.Xaml.Controls.TextBlock)null)
                    {
                        ScoreTextBlock.UnregisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.TextBlock.TextProperty, ScoreTextToken);
                        ScoreTextBlock = null;
                    }
                    if (o != (global::Microsoft.UI.Xaml.Controls.TextBlock)null)
                    {
                        ScoreTextBlock = o;
                        ScoreTextToken = o.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.TextBlock.TextProperty, OnScoreTextChanged);
                    }
                }
            }
        }
        }

        private sealed class EpisodeGridSizeClosure
        {
            public ZspaceVideoDetailPage Page;
            public int Index;

            internal void ScrollToIndex()
            {
                double offset = Page.GetEpisodeOffset(Index);
                Page.episodeScrollViewer.ChangeView(offset, null, null);
            }
        }

        private sealed class ScrollState
        {
            public ZspaceVideoDetailPage Page;
            public int Index;

            internal async void ScrollToIndexAsync()
            {
                await global::System.Threading.Tasks.Task.Delay(10);
                double offset = Page.GetEpisodeOffset(Index);
                Page.episodeScrollViewer.ChangeView(offset, null, null);
            }
        }

        private sealed partial class NextUpContext
        {
            public global::Evtavo.Helpers.EmbyRecord.EmbyTVSeriesNextUpInfo NextUpInfo;
            public ZspaceVideoDetailPage OwnerPage;
        }
    }
}

#pragma warning restore 1591
