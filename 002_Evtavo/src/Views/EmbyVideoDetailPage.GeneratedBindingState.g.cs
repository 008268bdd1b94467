using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Evtavo.Helpers;
using Evtavo.ViewModels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media.Imaging;

namespace Evtavo.Views;

public sealed partial class EmbyVideoDetailPage
{
    private partial class PageBindingConnector
    {
        private partial class BindingState
        {
            /// <summary>
            /// Runs for every property change the detail view model raises. The handler does
            /// nothing once the owning connector is gone, so a late notification after teardown is
            /// dropped instead of touching released controls.
            /// </summary>
            public void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                PageBindingConnector owner = this.GetOwner();
                if (owner == null)
                {
                    return;
                }
                // A null or empty property name is the INotifyPropertyChanged convention for
                // "everything changed", so that case refreshes every bound value in one pass
                // before any single-name match is tried.
                string propName = e.PropertyName;
                EmbyVideoDetailViewModel obj = sender as EmbyVideoDetailViewModel;
                if (string.IsNullOrEmpty(propName))
                {
                    // The sender is taken with "as", so a notification from any other object
                    // leaves obj null and refreshes nothing here.
                    if (obj != null)
                    {
                        owner.UpdateScrollVisibility(obj.IsShowLoadingProgress, dirtyFlagNextBit);
                        owner.UpdateTitleText(obj.VideoDescription, dirtyFlagNextBit);
                        owner.UpdateHeaderTitle(obj.VideoTitle, dirtyFlagNextBit);
                        owner.UpdateHeadCoverHeight(obj.PageActualWidth, dirtyFlagNextBit);
                        owner.UpdateHeadCoverHeight(obj.HeadCoverGridMaxHeight, dirtyFlagNextBit);
                        owner.UpdateFileName(obj.FileName, dirtyFlagNextBit);
                        owner.UpdateFileSrcInfo(obj.FileSrcInfo, dirtyFlagNextBit);
                        owner.UpdateVideoTime(obj.VideoTimeSpan, dirtyFlagNextBit);
                        owner.UpdateResolution(obj.VideoResolution, dirtyFlagNextBit);
                        owner.UpdateFileSize(obj.FileSize, dirtyFlagNextBit);
                        owner.UpdateActorPrevEnabled(obj.IsCanLeftSwichActorAvatarList, dirtyFlagNextBit);
                        owner.UpdateActorButtonsVisibility(obj.IsShowLeftRightSwichActorAvatarList, dirtyFlagNextBit);
                        owner.UpdateActorNextEnabled(obj.IsCanRightSwichActorAvatarList, dirtyFlagNextBit);
                        owner.UpdateSeasonPrevEnabled(obj.IsCanRightSwichSeasonEpisodeList, dirtyFlagNextBit);
                        owner.UpdateSeasonButtonsVisibility(obj.IsShowLeftRightSwichSeasonEpisodeList, dirtyFlagNextBit);
                        owner.UpdateSeasonNextEnabled(obj.IsCanLeftSwichSeasonEpisodeList, dirtyFlagNextBit);
                        owner.UpdateCurrentSeason(obj.CurrentSeasonText, dirtyFlagNextBit);
                        owner.UpdateEpisodeButtonEnabled(obj.IsDataloadOk, dirtyFlagNextBit);
                        owner.UpdateGenre(obj.VideoScore, dirtyFlagNextBit);
                        owner.UpdateVideoDate(obj.VideoDate, dirtyFlagNextBit);
                        owner.UpdateEpisodeCount(obj.EpisodeTotalShow, dirtyFlagNextBit);
                        owner.UpdateCategoryLabel(obj.VideoCategoryLabel, dirtyFlagNextBit);
                        owner.UpdateStartPlayTime(obj.StartPlayTimeSpan, dirtyFlagNextBit);
                    }
                    else
                    {
                        // With no detail view model as sender, only the poster grid visibility is
                        // reapplied, because it does not depend on a view model value.
                        owner.ApplyPosterGridVisibility(dirtyFlagNextBit);
                    }
                    return;
                }

                // Each branch compares the name against a pooled string and refreshes only the one
                // target tied to that property. Every update passes the same dirty flag bit, so
                // all of them are handled as one kind of change.
                if (propName == global::Resources.StringPool.GetString68())
                {
                    if (obj != null)
                    {
                        owner.UpdateScrollVisibility(obj.IsShowLoadingProgress, dirtyFlagNextBit);
                    }
                }
                else if (propName == global::Resources.StringPool.GetString78())
                {
                    if (obj != null)
                    {
                        owner.UpdateTitleText(obj.VideoDescription, dirtyFlagNextBit);
                    }
                    else
                    {
                        owner.ApplyPosterGridVisibility(dirtyFlagNextBit);
                    }
                }
                else if (propName == global::Resources.StringPool.GetString73())
                {
                    if (obj != null)
                    {
                        owner.UpdateHeaderTitle(obj.VideoTitle, dirtyFlagNextBit);
                    }
                }
                else if (propName == global::Resources.StringPool.GetString93())
                {
                    if (obj != null)
                    {
                        owner.UpdateHeadCoverHeight(obj.PageActualWidth, dirtyFlagNextBit);
                    }
                }
                else if (propName == global::Resources.StringPool.GetString86())
                {
                    if (obj != null)
                    {
                        owner.UpdateHeadCoverHeight(obj.HeadCoverGridMaxHeight, dirtyFlagNextBit);
                    }
                }
                else if (propName == global::Resources.StringPool.GetString80())
                {
                    if (obj != null)
                    {
                        owner.UpdateFileName(obj.FileName, dirtyFlagNextBit);
                    }
                }
                else if (propName == global::Resources.StringPool.GetString81())
                {
                    if (obj != null)
                    {
                        owner.UpdateFileSrcInfo(obj.FileSrcInfo, dirtyFlagNextBit);
                    }
                }
                else if (propName == global::Resources.StringPool.GetString56())
                {
                    if (obj != null)
                    {
                        owner.UpdateVideoTime(obj.VideoTimeSpan, dirtyFlagNextBit);
                    }
                }
                else if (propName == global::Resources.StringPool.GetString84())
                {
                    if (obj != null)
                    {
                        owner.UpdateResolution(obj.VideoResolution, dirtyFlagNextBit);
                    }
                }
                else if (propName == global::Resources.StringPool.GetString79())
                {
                    if (obj != null)
                    {
                        owner.UpdateFileSize(obj.FileSize, dirtyFlagNextBit);
                    }
                }
                else if (propName == global::Resources.StringPool.GetString87())
                {
                    if (obj != null)
                    {
                        owner.UpdateActorPrevEnabled(obj.IsCanLeftSwichActorAvatarList, dirtyFlagNextBit);
                    }
                }
                else if (propName == global::Resources.StringPool.GetString89())
                {
                    if (obj != null)
                    {
                        owner.UpdateActorButtonsVisibility(obj.IsShowLeftRightSwichActorAvatarList, dirtyFlagNextBit);
                    }
                }
                else if (propName == global::Resources.StringPool.GetString88())
                {
                    if (obj != null)
                    {
                        owner.UpdateActorNextEnabled(obj.IsCanRightSwichActorAvatarList, dirtyFlagNextBit);
                    }
                }
                else if (propName == global::Resources.StringPool.GetString91())
                {
                    if (obj != null)
                    {
                        owner.UpdateSeasonPrevEnabled(obj.IsCanRightSwichSeasonEpisodeList, dirtyFlagNextBit);
                    }
                }
                else if (propName == global::Resources.StringPool.GetString92())
                {
                    if (obj != null)
                    {
                        owner.UpdateSeasonButtonsVisibility(obj.IsShowLeftRightSwichSeasonEpisodeList, dirtyFlagNextBit);
                    }
                }
                else if (propName == global::Resources.StringPool.GetString90())
                {
                    if (obj != null)
                    {
                        owner.UpdateSeasonNextEnabled(obj.IsCanLeftSwichSeasonEpisodeList, dirtyFlagNextBit);
                    }
                }
                else if (propName == global::Resources.StringPool.GetString94())
                {
                    if (obj != null)
                    {
                        owner.UpdateCurrentSeason(obj.CurrentSeasonText, dirtyFlagNextBit);
                    }
                }
                else if (propName == global::Resources.StringPool.GetString85())
                {
                    if (obj != null)
                    {
                        owner.UpdateEpisodeButtonEnabled(obj.IsDataloadOk, dirtyFlagNextBit);
                    }
                }
                else if (propName == global::Resources.StringPool.GetString75())
                {
                    if (obj != null)
                    {
                        owner.UpdateGenre(obj.VideoScore, dirtyFlagNextBit);
                    }
                }
                else if (propName == global::Resources.StringPool.GetString76())
                {
                    if (obj != null)
                    {
                        owner.UpdateVideoDate(obj.VideoDate, dirtyFlagNextBit);
                    }
                }
                else if (propName == global::Resources.StringPool.GetString83())
                {
                    if (obj != null)
                    {
                        owner.UpdateEpisodeCount(obj.EpisodeTotalShow, dirtyFlagNextBit);
                    }
                }
                else if (propName == global::Resources.StringPool.GetString77())
                {
                    if (obj != null)
                    {
                        owner.UpdateCategoryLabel(obj.VideoCategoryLabel, dirtyFlagNextBit);
                    }
                }
                else if (propName == global::Resources.StringPool.GetString82())
                {
                    if (obj != null)
                    {
                        owner.UpdateStartPlayTime(obj.StartPlayTimeSpan, dirtyFlagNextBit);
                    }
                }
            }

            /// <summary>
            /// Swaps the observed view model. Unsubscribing from the old one before subscribing to
            /// the new one keeps a discarded view model from still driving this page and keeps this
            /// handler from being attached twice.
            /// </summary>
            public void SetViewModel(EmbyVideoDetailViewModel obj)
            {
                // Passing the current instance again is a no-op, which avoids detaching and
                // reattaching the same handler.
                if (obj != this.viewModel)
                {
                    if (this.viewModel != null)
                    {
                        ((INotifyPropertyChanged)this.viewModel).PropertyChanged -= this.OnViewModelPropertyChanged;
                        this.viewModel = null;
                    }
                    // Passing null only detaches, which leaves no view model observed.
                    if (obj != null)
                    {
                        this.viewModel = obj;
                        ((INotifyPropertyChanged)obj).PropertyChanged += this.OnViewModelPropertyChanged;
                    }
                }
            }

            /// <summary>
            /// Fires when the description block's Text changes. The block's own text, not the view
            /// model, decides whether the description area is shown.
            /// </summary>
            public void OnDescriptionTextChanged(DependencyObject sender, DependencyProperty prop)
            {
                PageBindingConnector owner = this.GetOwner();
                if (owner != null)
                {
                    TextBlock obj = sender as TextBlock;
                    if (obj != null)
                    {
                        owner.UpdateDescriptionVisibility(obj.Text, dirtyFlagNextBit);
                    }
                }
            }

            /// <summary>
            /// Registering a callback returns a token that is needed to unregister it, so the token
            /// is stored next to the block it belongs to. Replacing the block without unregistering
            /// would leave the old block calling into this connector.
            /// </summary>
            public void SetDescriptionTextBlock(TextBlock obj)
            {
                if (obj != this.descriptionTextBlock)
                {
                    if (this.descriptionTextBlock != null)
                    {
                        this.descriptionTextBlock.UnregisterPropertyChangedCallback(TextBlock.TextProperty, this.descriptionTextCallbackToken);
                        this.descriptionTextBlock = null;
                    }
                    if (obj != null)
                    {
                        this.descriptionTextBlock = obj;
                        this.descriptionTextCallbackToken = obj.RegisterPropertyChangedCallback(TextBlock.TextProperty, this.OnDescriptionTextChanged);
                    }
                }
            }

            /// <summary>
            /// Reacts to the title block's text so that subtitle visibility follows the text
            /// actually displayed.
            /// </summary>
            public void OnTitleTextChanged(DependencyObject sender, DependencyProperty prop)
            {
                PageBindingConnector owner = this.GetOwner();
                if (owner != null)
                {
                    TextBlock obj = sender as TextBlock;
                    if (obj != null)
                    {
                        owner.UpdateSubtitleVisibility(obj.Text, dirtyFlagNextBit);
                    }
                }
            }

            /// <summary>
            /// Same swap rule as for the description block: unregister with the saved token first,
            /// then register on the new block and keep its token.
            /// </summary>
            public void SetTitleTextBlock(TextBlock obj)
            {
                if (obj != this.subtitleBlock)
                {
                    if (this.subtitleBlock != null)
                    {
                        this.subtitleBlock.UnregisterPropertyChangedCallback(TextBlock.TextProperty, this.subtitleVersion);
                        this.subtitleBlock = null;
                    }
                    if (obj != null)
                    {
                        this.subtitleBlock = obj;
                        this.subtitleVersion = obj.RegisterPropertyChangedCallback(TextBlock.TextProperty, this.OnTitleTextChanged);
                    }
                }
            }

            /// <summary>
            /// Subscribed so the actor collection is tracked like the other sources. It has no work
            /// to do on a property change.
            /// </summary>
            public void OnActorsPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
            }

            /// <summary>
            /// Adding or removing actors needs no extra work here.
            /// </summary>
            public void OnActorsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
            }

            /// <summary>
            /// Attaches both the property and the collection change handlers, and detaches both
            /// from the previous collection, so exactly one pair of handlers is attached at any
            /// time.
            /// </summary>
            public void SetActorAvatars(ObservableCollection<EmbyRelatedActorInfo> obj)
            {
                if (obj != this.actorAvatars)
                {
                    if (this.actorAvatars != null)
                    {
                        ((INotifyPropertyChanged)this.actorAvatars).PropertyChanged -= this.OnActorsPropertyChanged;
                        ((INotifyCollectionChanged)this.actorAvatars).CollectionChanged -= this.OnActorsCollectionChanged;
                        this.actorAvatars = null;
                    }
                    if (obj != null)
                    {
                        this.actorAvatars = obj;
                        ((INotifyPropertyChanged)obj).PropertyChanged += this.OnActorsPropertyChanged;
                        ((INotifyCollectionChanged)obj).CollectionChanged += this.OnActorsCollectionChanged;
                    }
                }
            }

            public void OnSeasonsPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
            }

            public void OnSeasonsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
            }

            /// <summary>
            /// Handles the season episode collection with the same detach-then-attach rule, keeping
            /// its own field separate from the actor collection.
            /// </summary>
            public void SetActorAvatars(ObservableCollection<EmbySeasonEpisodeInfo> obj)
            {
                if (obj != this.seasonEpisodes)
                {
                    if (this.seasonEpisodes != null)
                    {
                        ((INotifyPropertyChanged)this.seasonEpisodes).PropertyChanged -= this.OnSeasonsPropertyChanged;
                        ((INotifyCollectionChanged)this.seasonEpisodes).CollectionChanged -= this.OnSeasonsCollectionChanged;
                        this.seasonEpisodes = null;
                    }
                    if (obj != null)
                    {
                        this.seasonEpisodes = obj;
                        ((INotifyPropertyChanged)obj).PropertyChanged += this.OnSeasonsPropertyChanged;
                        ((INotifyCollectionChanged)obj).CollectionChanged += this.OnSeasonsCollectionChanged;
                    }
                }
            }

            /// <summary>
            /// When the previous-actor button becomes enabled or disabled, its opacity is updated
            /// to match, so a disabled button reads as unavailable.
            /// </summary>
            public void OnPreviousActorButtonEnabledChanged(DependencyObject sender, DependencyProperty prop)
            {
                PageBindingConnector owner = this.GetOwner();
                if (owner != null)
                {
                    Button obj = sender as Button;
                    if (obj != null)
                    {
                        owner.UpdateActorPrevOpacity(obj.IsEnabled, dirtyFlagNextBit);
                    }
                }
            }

            /// <summary>
            /// Watches IsEnabled on the previous-actor button. The stored token ties the
            /// registration to this particular button instance.
            /// </summary>
            public void SetPreviousActorButton(Button obj)
            {
                if (obj != this.actorPreviousButton)
                {
                    if (this.actorPreviousButton != null)
                    {
                        this.actorPreviousButton.UnregisterPropertyChangedCallback(Control.IsEnabledProperty, this.actorPreviousButtonCallbackToken);
                        this.actorPreviousButton = null;
                    }
                    if (obj != null)
                    {
                        this.actorPreviousButton = obj;
                        this.actorPreviousButtonCallbackToken = obj.RegisterPropertyChangedCallback(Control.IsEnabledProperty, this.OnPreviousActorButtonEnabledChanged);
                    }
                }
            }

            /// <summary>
            /// Same as for the previous-actor button: opacity follows IsEnabled.
            /// </summary>
            public void OnNextActorButtonEnabledChanged(DependencyObject sender, DependencyProperty prop)
            {
                PageBindingConnector owner = this.GetOwner();
                if (owner != null)
                {
                    Button obj = sender as Button;
                    if (obj != null)
                    {
                        owner.UpdateActorNextOpacity(obj.IsEnabled, dirtyFlagNextBit);
                    }
                }
            }

            public void SetNextActorButton(Button obj)
            {
                if (obj != this.actorNextButton)
                {
                    if (this.actorNextButton != null)
                    {
                        this.actorNextButton.UnregisterPropertyChangedCallback(Control.IsEnabledProperty, this.actorNextButtonCallbackToken);
                        this.actorNextButton = null;
                    }
                    if (obj != null)
                    {
                        this.actorNextButton = obj;
                        this.actorNextButtonCallbackToken = obj.RegisterPropertyChangedCallback(Control.IsEnabledProperty, this.OnNextActorButtonEnabledChanged);
                    }
                }
            }

            /// <summary>
            /// IsTextTrimmed becomes true only when the text no longer fits its space. Poster
            /// visibility is driven from that, so the layout reacts to the space the text has.
            /// </summary>
            public void OnTextTrimmedChanged(DependencyObject sender, DependencyProperty prop)
            {
                PageBindingConnector owner = this.GetOwner();
                if (owner != null)
                {
                    TextBlock obj = sender as TextBlock;
                    if (obj != null)
                    {
                        owner.UpdatePosterVisibility(obj.IsTextTrimmed, dirtyFlagNextBit);
                    }
                }
            }

            /// <summary>
            /// Registers on IsTextTrimmedProperty rather than on Text, because trimming can change
            /// when the width changes even if the text does not.
            /// </summary>
            public void SetTrimmedTextBlock(TextBlock obj)
            {
                if (obj != this.scoreBlock)
                {
                    if (this.scoreBlock != null)
                    {
                        this.scoreBlock.UnregisterPropertyChangedCallback(TextBlock.IsTextTrimmedProperty, this.scoreVersion);
                        this.scoreBlock = null;
                    }
                    if (obj != null)
                    {
                        this.scoreBlock = obj;
                        this.scoreVersion = obj.RegisterPropertyChangedCallback(TextBlock.IsTextTrimmedProperty, this.OnTextTrimmedChanged);
                    }
                }
            }

            /// <summary>
            /// Poster width follows the head cover grid's Width property. This is the declared
            /// Width, not ActualWidth, so changes made only by layout do not reach this callback.
            /// </summary>
            public void OnHeadCoverWidthChanged(DependencyObject sender, DependencyProperty prop)
            {
                PageBindingConnector owner = this.GetOwner();
                if (owner != null)
                {
                    Grid obj = sender as Grid;
                    if (obj != null)
                    {
                        owner.UpdatePosterWidth(obj.Width, dirtyFlagNextBit);
                    }
                }
            }

            /// <summary>
            /// The callback is bound to FrameworkElement.WidthProperty, and the token has to be
            /// unregistered on that same property.
            /// </summary>
            public void SetHeadCoverGrid(Grid obj)
            {
                if (obj != this.headCoverGrid)
                {
                    if (this.headCoverGrid != null)
                    {
                        this.headCoverGrid.UnregisterPropertyChangedCallback(FrameworkElement.WidthProperty, this.headCoverWidthCallbackToken);
                        this.headCoverGrid = null;
                    }
                    if (obj != null)
                    {
                        this.headCoverGrid = obj;
                        this.headCoverWidthCallbackToken = obj.RegisterPropertyChangedCallback(FrameworkElement.WidthProperty, this.OnHeadCoverWidthChanged);
                    }
                }
            }

            /// <summary>
            /// Category visibility is derived from this block's text, so an empty value can hide
            /// its area.
            /// </summary>
            public void OnSourceInfoTextChanged(DependencyObject sender, DependencyProperty prop)
            {
                PageBindingConnector owner = this.GetOwner();
                if (owner != null)
                {
                    TextBlock obj = sender as TextBlock;
                    if (obj != null)
                    {
                        owner.UpdateCategoryVisibility(obj.Text, dirtyFlagNextBit);
                    }
                }
            }

            /// <summary>
            /// The field and token names differ from the method name, but the swap rule is the
            /// same: unregister the old block, then register the new one.
            /// </summary>
            public void SetSourceInfoTextBlock(TextBlock obj)
            {
                if (obj != this.dateBlock)
                {
                    if (this.dateBlock != null)
                    {
                        this.dateBlock.UnregisterPropertyChangedCallback(TextBlock.TextProperty, this.dateVersion);
                        this.dateBlock = null;
                    }
                    if (obj != null)
                    {
                        this.dateBlock = obj;
                        this.dateVersion = obj.RegisterPropertyChangedCallback(TextBlock.TextProperty, this.OnSourceInfoTextChanged);
                    }
                }
            }

            /// <summary>
            /// Episode area visibility follows the text of the block registered here.
            /// </summary>
            public void OnSeasonTextChanged(DependencyObject sender, DependencyProperty prop)
            {
                PageBindingConnector owner = this.GetOwner();
                if (owner != null)
                {
                    TextBlock obj = sender as TextBlock;
                    if (obj != null)
                    {
                        owner.UpdateEpisodeVisibility(obj.Text, dirtyFlagNextBit);
                    }
                }
            }

            /// <summary>
            /// Keeps one registration per block. A repeat call with the same block registers
            /// nothing.
            /// </summary>
            public void SetSeasonTextBlock(TextBlock obj)
            {
                if (obj != this.resolutionBlock)
                {
                    if (this.resolutionBlock != null)
                    {
                        this.resolutionBlock.UnregisterPropertyChangedCallback(TextBlock.TextProperty, this.resolutionVersion);
                        this.resolutionBlock = null;
                    }
                    if (obj != null)
                    {
                        this.resolutionBlock = obj;
                        this.resolutionVersion = obj.RegisterPropertyChangedCallback(TextBlock.TextProperty, this.OnSeasonTextChanged);
                    }
                }
            }

            /// <summary>
            /// Score visibility follows the shown score text, so a missing score can hide its area.
            /// </summary>
            public void OnScoreTextChanged(DependencyObject sender, DependencyProperty prop)
            {
                PageBindingConnector owner = this.GetOwner();
                if (owner != null)
                {
                    TextBlock obj = sender as TextBlock;
                    if (obj != null)
                    {
                        owner.UpdateScoreVisibility(obj.Text, dirtyFlagNextBit);
                    }
                }
            }

            public void SetScoreTextBlock(TextBlock obj)
            {
                if (obj != this.scoreTextBlock)
                {
                    if (this.scoreTextBlock != null)
                    {
                        this.scoreTextBlock.UnregisterPropertyChangedCallback(TextBlock.TextProperty, this.scoreTextCallbackToken);
                        this.scoreTextBlock = null;
                    }
                    if (obj != null)
                    {
                        this.scoreTextBlock = obj;
                        this.scoreTextCallbackToken = obj.RegisterPropertyChangedCallback(TextBlock.TextProperty, this.OnScoreTextChanged);
                    }
                }
            }

            /// <summary>
            /// Date visibility is driven from the text of the block registered in
            /// SetCategoryTextBlock.
            /// </summary>
            public void OnCategoryTextChanged(DependencyObject sender, DependencyProperty prop)
            {
                PageBindingConnector owner = this.GetOwner();
                if (owner != null)
                {
                    TextBlock obj = sender as TextBlock;
                    if (obj != null)
                    {
                        owner.UpdateDateVisibility(obj.Text, dirtyFlagNextBit);
                    }
                }
            }

            public void SetCategoryTextBlock(TextBlock obj)
            {
                if (obj != this.categoryTextBlock)
                {
                    if (this.categoryTextBlock != null)
                    {
                        this.categoryTextBlock.UnregisterPropertyChangedCallback(TextBlock.TextProperty, this.categoryTextCallbackToken);
                        this.categoryTextBlock = null;
                    }
                    if (obj != null)
                    {
                        this.categoryTextBlock = obj;
                        this.categoryTextCallbackToken = obj.RegisterPropertyChangedCallback(TextBlock.TextProperty, this.OnCategoryTextChanged);
                    }
                }
            }
        }
    }
}
