/*
 * Async state machines run the Fnos video detail page's navigation, loading, playback and season
 * switching. NavigatedToStateMachine fills the view model from the navigation parameter,
 * subscribes the refresh and progress handlers, awaits a check of the image file and then hands
 * the parameter to HandleNavigatedTo. EpisodeLoadState resolves the film or the selected episode
 * to a media id and playback info. It then either brings forward an item that is already open or
 * queued, or clears the queue, builds and plays a new MediaViewModel and, for episodes, queues the
 * series. PlayQueueBuildState turns every item of every season into a queued view model,
 * PlayEpisodeStateMachine switches the season and resizes the grids, and PageLoadedStateMachine
 * awaits LoadVideoDetailAsync. In each machine, State holds the await point to resume at, -1 after
 * a resume and -2 once finished.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Evtavo.Converters.Extra;
using Evtavo.Helpers;
using Evtavo.Services;
using Evtavo.ViewModels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Resources;

namespace Evtavo.Views;
public sealed partial class FnosVideoDetailPage : Page
{
    private partial struct NavigatedToStateMachine : IAsyncStateMachine
    {
        /// <summary>
        /// Runs in two passes when CheckImageFileAsync does not finish at once. The first pass
        /// (State not 0) sets up the view model and starts the check. The second pass (State 0)
        /// takes back the saved awaiter. Both passes read the check's result and set IsDataloadOk
        /// before HandleNavigatedTo runs.
        /// </summary>
        void IAsyncStateMachine.MoveNext()
        {
            int num = State;
            FnosVideoDetailPage fnosVideoDetailPage = Page;
            try
            {
                // Stays true on every path that reaches or resumes from the await, so GetResult
                // below only runs on a real awaiter. A parameter that is not an image file sets it
                // false and skips straight to HandleNavigatedTo.
                bool loadStarted = true;
                TaskAwaiter<bool> awaiter = default(TaskAwaiter<bool>);
                if (num != 0)
                {
                    NavigationContext navigationContext = new NavigationContext();
                    navigationContext.Page = Page;
                    var parameter = NavArgs.Parameter;
                    // Any parameter that is not a FnosImageFileInfo yields null here and skips all
                    // loading, but the page still records the parameter and calls
                    // HandleNavigatedTo.
                    navigationContext.ImageFile = parameter as FnosImageFileInfo;
                    if (navigationContext.ImageFile == null)
                    {
                        loadStarted = false;
                    }
                    else
                    {
                        fnosVideoDetailPage.ViewModel.VideoTitle = MediaTitleBuilder.BuildEmbyDetailHeader(navigationContext.ImageFile.ImageName);
                        fnosVideoDetailPage.ViewModel.FileName = navigationContext.ImageFile.ImageName;
                        // Falls back to the StringPool string when the file info, its drive path
                        // info or the path is null.
                        fnosVideoDetailPage.ViewModel.FileSrcInfo = navigationContext.ImageFile.Base_File_Info?.drive_path_info?.file_path ?? StringPool.GetString5();
                        // The delegate is kept in a page field as well as added to the event, so
                        // the page holds the exact instance that was subscribed. The progress
                        // handler below follows the same pattern.
                        fnosVideoDetailPage.refreshPageHandler = navigationContext.LoadPageDataAsync;
                        fnosVideoDetailPage.ViewModel.RefreshPageHandler += fnosVideoDetailPage.refreshPageHandler;
                        fnosVideoDetailPage.episodeProgressHandler = navigationContext.UpdatePlaybackProgress;
                        fnosVideoDetailPage.ViewModel.UpdateEpisodeTimeProgressHandler += fnosVideoDetailPage.episodeProgressHandler;
                        // Set false before the check starts and set true only after GetResult
                        // returns without throwing. If the check throws, the exception goes to the
                        // builder and IsDataloadOk stays false.
                        fnosVideoDetailPage.ViewModel.IsDataloadOk = false;
                        // The bool result is read by GetResult but not used; only completion or an
                        // exception matters here.
                        awaiter = fnosVideoDetailPage.CheckImageFileAsync(navigationContext.ImageFile).GetAwaiter();
                        if (!awaiter.IsCompleted)
                        {
                            // Saves the awaiter and suspends. AwaitUnsafeOnCompleted calls
                            // MoveNext again, now in State 0, once the check completes.
                            State = num = 0;
                            Awaiter = awaiter;
                            Builder.AwaitUnsafeOnCompleted(ref awaiter, ref this);
                            return;
                        }
                    }
                }
                else
                {
                    // Resume path: takes back the saved awaiter and resets the field, so the
                    // struct keeps no awaiter after the await.
                    awaiter = Awaiter;
                    Awaiter = default(TaskAwaiter<bool>);
                    State = num = -1;
                }
                if (loadStarted)
                {
                    awaiter.GetResult();
                    fnosVideoDetailPage.ViewModel.IsDataloadOk = true;
                }
                // Runs on every path that does not throw, including a null ImageFile, so
                // HandleNavigatedTo sees every navigation.
                fnosVideoDetailPage.navigationParameter = NavArgs.Parameter;
                fnosVideoDetailPage.HandleNavigatedTo(NavArgs);
            }
            catch (Exception exception)
            {
                // A fault marks the machine done with State -2 and passes the exception to the
                // builder instead of letting it escape MoveNext.
                State = -2;
                Builder.SetException(exception);
                return;
            }
            State = -2;
            Builder.SetResult();
        }

        /// <summary>
        /// Forwards to the builder, as IAsyncStateMachine requires.
        /// </summary>
        [DebuggerHidden]
        void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine p)
        {
            Builder.SetStateMachine(p);
        }
    }

    /// <summary>
    /// Drives the play action for the page's current item. The default case validates indexes and
    /// gathers titles, ids and file info. State 0 resumes after the episode detail request, states
    /// 1 and 2 after window activation, state 3 after view model creation and state 4 after
    /// queueing the playlist. Any value needed after an await is kept in a field, because locals do
    /// not survive suspension.
    /// </summary>
    private struct EpisodeLoadState : IAsyncStateMachine
    {
        public int State;

        public AsyncTaskMethodBuilder Builder;

        public FnosVideoDetailPage Page;

        /// <summary>
        /// Season and episode numbers taken from the chosen FnosSeasonEpisodeInfo; both stay 0 for
        /// a film.
        /// </summary>
        private int SeasonIndex;

        private int EpisodeIndex;

        /// <summary>
        /// Reset to true on each run and recomputed only for episodes, so a film always passes
        /// true.
        /// </summary>
        private bool IsSingleEpisode;

        private string PlayerTitle;

        private string SessionTitle;

        private string SessionSubtitle;

        /// <summary>
        /// Key used to find an open or queued player item: the episode's id for TV, or
        /// videoDetailInfo.Id for a film.
        /// </summary>
        private string MediaId;

        /// <summary>
        /// Taken from imageFileInfo. Its Item is updated in place with the fetched id and media
        /// sources before it goes into PlayRelatedInfo.
        /// </summary>
        private FnosRelatedInfo RelatedInfo;

        /// <summary>
        /// Starts as the image file's own file info. For an episode it is replaced by info built
        /// from that episode's watched and total durations.
        /// </summary>
        private NtHelperRecord.Base_File_Info BaseFileInfo;

        private MediaViewModel PlayViewModel;

        private EmbyRecord.Item EmbyItem;

        private FnosSeasonEpisodeInfo SeasonEpisode;

        /// <summary>
        /// One saved awaiter per awaited result type. VoidAwaiter is shared by the three plain Task
        /// awaits (states 1, 2 and 4).
        /// </summary>
        private TaskAwaiter<EmbyRecord.EmbyVideoDetailInfo> EpisodeDetailAwaiter;

        private TaskAwaiter VoidAwaiter;

        private TaskAwaiter<MediaViewModel> ViewModelAwaiter;

        void IAsyncStateMachine.MoveNext()
        {
            int num = State;
            FnosVideoDetailPage fnosVideoDetailPage = Page;
            try
            {
                TaskAwaiter<EmbyRecord.EmbyVideoDetailInfo> awaiter = default(TaskAwaiter<EmbyRecord.EmbyVideoDetailInfo>);
                TaskAwaiter voidAwaiter = default(TaskAwaiter);
                TaskAwaiter<MediaViewModel> viewModelAwaiter = default(TaskAwaiter<MediaViewModel>);
                // The entry state decides which step runs next. 1 goes to playing a found item, 2
                // to view model creation, 3 to reading the new view model and 4 to finishing the
                // playlist await. A first run or state 0 goes through the open and queued item
                // check.
                int resumeState = num;
                // Set by any failed check or lookup. It stops the queue and playback steps, but
                // the method still completes normally without throwing.
                bool finished = false;
                bool hasEpisodeDetail = false;
                DefaultInterpolatedStringHandler defaultInterpolatedStringHandler;
                switch (num)
                {
                    // First entry: resets the per-run fields, then branches on MediaType. Each
                    // failed check logs, sets finished and breaks out of the switch.
                    default:
                        {
                            SeasonIndex = 0;
                            EpisodeIndex = 0;
                            IsSingleEpisode = true;
                            SessionTitle = null;
                            SessionSubtitle = null;
                            // A missing FnosRelatedInfo ends the run. The credential for the
                            // detail request and the item that gets updated both come from it.
                            RelatedInfo = fnosVideoDetailPage.imageFileInfo.FnosRelatedInfo;
                            if (RelatedInfo == null)
                            {
                                LogService.Log(StringPool.wA(), StringPool.VQ(), StringPool.NM(), 594);
                                finished = true;
                                break;
                            }
                            BaseFileInfo = fnosVideoDetailPage.imageFileInfo.Base_File_Info;
                            if (EmMediaType.EmMediaType_TVEPISODE == fnosVideoDetailPage.imageFileInfo.MediaType)
                            {
                                // First bound check of the episode index, against the lazy episode
                                // list, before any season lookup.
                                if (fnosVideoDetailPage.GetCurrentEpisodeIndex() >= fnosVideoDetailPage.GetLazyEpisodes().Count)
                                {
                                    defaultInterpolatedStringHandler = new DefaultInterpolatedStringHandler(56, 2);
                                    defaultInterpolatedStringHandler.AppendLiteral(StringPool.VU());
                                    defaultInterpolatedStringHandler.AppendFormatted(fnosVideoDetailPage.GetCurrentEpisodeIndex());
                                    defaultInterpolatedStringHandler.AppendLiteral(StringPool.wa());
                                    defaultInterpolatedStringHandler.AppendFormatted(((ItemsControl)fnosVideoDetailPage.episodeListBox).Items.Count);
                                    LogService.Log(defaultInterpolatedStringHandler.ToStringAndClear(), StringPool.VQ(), StringPool.NM(), 604);
                                    finished = true;
                                    break;
                                }
                                // The value from GetCurrentSeasonIndex selects the season. It must be
                                // below the number of loaded seasons.
                                if (fnosVideoDetailPage.GetCurrentSeasonIndex() >= fnosVideoDetailPage.SeasonEpisodeInfos.Count)
                                {
                                    defaultInterpolatedStringHandler = new DefaultInterpolatedStringHandler(68, 2);
                                    defaultInterpolatedStringHandler.AppendLiteral(StringPool.Vq());
                                    defaultInterpolatedStringHandler.AppendFormatted(fnosVideoDetailPage.GetCurrentSeasonIndex());
                                    defaultInterpolatedStringHandler.AppendLiteral(StringPool.VR());
                                    defaultInterpolatedStringHandler.AppendFormatted(fnosVideoDetailPage.SeasonEpisodeInfos.Count);
                                    LogService.Log(defaultInterpolatedStringHandler.ToStringAndClear(), StringPool.VQ(), StringPool.NM(), 610);
                                    finished = true;
                                    break;
                                }
                                // The season comes from the validated season index and may itself
                                // be null, which the next check handles.
                                EmbyRecord.EmbyTVSeriesEpisodeInfo seasonInfo = fnosVideoDetailPage.SeasonEpisodeInfos[fnosVideoDetailPage.GetCurrentSeasonIndex()];
                                if (seasonInfo == null)
                                {
                                    LogService.Log(StringPool.Vr(), StringPool.VQ(), StringPool.NM(), 616);
                                    finished = true;
                                    break;
                                }
                                // The same value from GetCurrentEpisodeIndex indexes both the
                                // season's Items and the lazy episode list, so it is checked
                                // against both.
                                if (fnosVideoDetailPage.GetCurrentEpisodeIndex() >= seasonInfo.Items.Count)
                                {
                                    defaultInterpolatedStringHandler = new DefaultInterpolatedStringHandler(66, 2);
                                    defaultInterpolatedStringHandler.AppendLiteral(StringPool.Vq());
                                    defaultInterpolatedStringHandler.AppendFormatted(fnosVideoDetailPage.GetCurrentEpisodeIndex());
                                    defaultInterpolatedStringHandler.AppendLiteral(StringPool.VS());
                                    defaultInterpolatedStringHandler.AppendFormatted(seasonInfo.Items.Count);
                                    LogService.Log(defaultInterpolatedStringHandler.ToStringAndClear(), StringPool.VQ(), StringPool.NM(), 621);
                                    finished = true;
                                    break;
                                }
                                // Picks the episode entry from the season's Items. Its durations
                                // and id later feed the new file info.
                                EmbyItem = seasonInfo.Items[fnosVideoDetailPage.GetCurrentEpisodeIndex()];
                                if (EmbyItem == null)
                                {
                                    LogService.Log(StringPool.Vs(), StringPool.VQ(), StringPool.NM(), 627);
                                    finished = true;
                                    break;
                                }
                                // Also rejects a negative index before the lazy episode list is
                                // read.
                                if (fnosVideoDetailPage.GetCurrentEpisodeIndex() < 0 || fnosVideoDetailPage.GetCurrentEpisodeIndex() >= fnosVideoDetailPage.GetLazyEpisodes().Count)
                                {
                                    defaultInterpolatedStringHandler = new DefaultInterpolatedStringHandler(61, 2);
                                    defaultInterpolatedStringHandler.AppendLiteral(StringPool.VT());
                                    defaultInterpolatedStringHandler.AppendFormatted(fnosVideoDetailPage.GetCurrentEpisodeIndex());
                                    defaultInterpolatedStringHandler.AppendLiteral(StringPool.Vt());
                                    defaultInterpolatedStringHandler.AppendFormatted(fnosVideoDetailPage.GetLazyEpisodes().Count);
                                    LogService.Log(defaultInterpolatedStringHandler.ToStringAndClear(), StringPool.VQ(), StringPool.NM(), 633);
                                    finished = true;
                                    break;
                                }
                                // A null value at this index is logged with the index and ends the
                                // run.
                                SeasonEpisode = fnosVideoDetailPage.GetLazyEpisodes()[fnosVideoDetailPage.GetCurrentEpisodeIndex()].Value;
                                if (SeasonEpisode == null)
                                {
                                    defaultInterpolatedStringHandler = new DefaultInterpolatedStringHandler(59, 2);
                                    defaultInterpolatedStringHandler.AppendLiteral(StringPool.VU());
                                    defaultInterpolatedStringHandler.AppendFormatted(fnosVideoDetailPage.GetCurrentEpisodeIndex());
                                    defaultInterpolatedStringHandler.AppendLiteral(StringPool.Vu());
                                    defaultInterpolatedStringHandler.AppendFormatted(fnosVideoDetailPage.GetCurrentEpisodeIndex());
                                    defaultInterpolatedStringHandler.AppendLiteral(StringPool.VV());
                                    LogService.Log(defaultInterpolatedStringHandler.ToStringAndClear(), StringPool.VQ(), StringPool.NM(), 639);
                                    finished = true;
                                    break;
                                }
                                SeasonIndex = SeasonEpisode.seasonIndex;
                                EpisodeIndex = SeasonEpisode.episodeIndex;
                                // Counts season entries, not episodes. For example, one season of
                                // 10 episodes gives true, and two seasons give false.
                                IsSingleEpisode = fnosVideoDetailPage.SeasonEpisodeInfos.Count <= 1;
                                // All three titles are copied into fields because the local
                                // mediaTitles does not survive the await below.
                                MediaTitles mediaTitles = MediaTitleBuilder.BuildEmbyEpisodeTitles(EmbyItem, fnosVideoDetailPage.SeasonEpisodeInfos.Count);
                                PlayerTitle = mediaTitles.PlayerTitle;
                                SessionTitle = mediaTitles.SessionTitle;
                                SessionSubtitle = mediaTitles.SessionSubtitle;
                                MediaId = SeasonEpisode.id;
                                // When the detail task is already complete, the result is read in
                                // this same pass through hasEpisodeDetail instead of suspending.
                                awaiter = NetDiskHelper.FnosNetDisk.GetMediaItemDetailInfo(fnosVideoDetailPage.imageFileInfo.FnosRelatedInfo.Credential, SeasonEpisode.id, false).GetAwaiter();
                                if (!awaiter.IsCompleted)
                                {
                                    State = num = 0;
                                    EpisodeDetailAwaiter = awaiter;
                                    Builder.AwaitUnsafeOnCompleted(ref awaiter, ref this);
                                    return;
                                }
                                hasEpisodeDetail = true;
                                break;
                            }
                            // Films need no request. The id and media sources come from
                            // videoDetailInfo already loaded on the page, and the title uses
                            // PlayerTitle unless it is null or empty, then ImageName.
                            if (EmMediaType.EmMediaType_FILM == fnosVideoDetailPage.imageFileInfo.MediaType)
                            {
                                MediaTitles mediaTitles2 = MediaTitleBuilder.BuildEmbyMovieTitles(string.IsNullOrEmpty(fnosVideoDetailPage.imageFileInfo.PlayerTitle) ? fnosVideoDetailPage.imageFileInfo.ImageName : fnosVideoDetailPage.imageFileInfo.PlayerTitle);
                                PlayerTitle = mediaTitles2.PlayerTitle;
                                SessionTitle = mediaTitles2.SessionTitle;
                                SessionSubtitle = mediaTitles2.SessionSubtitle;
                                MediaId = fnosVideoDetailPage.videoDetailInfo.Id;
                                // Copies the film's sources onto RelatedInfo.Item, which travels
                                // inside PlayRelatedInfo when a new view model is built.
                                RelatedInfo.Item.MediaSources = fnosVideoDetailPage.videoDetailInfo.MediaSources;
                            }
                            else
                            {
                                // Any media type other than episode or film is logged and ends the
                                // run.
                                defaultInterpolatedStringHandler = new DefaultInterpolatedStringHandler(20, 1);
                                defaultInterpolatedStringHandler.AppendLiteral(StringPool.VW());
                                defaultInterpolatedStringHandler.AppendFormatted(fnosVideoDetailPage.imageFileInfo.MediaType);
                                LogService.Log(defaultInterpolatedStringHandler.ToStringAndClear(), StringPool.VQ(), StringPool.NM(), 695);
                                finished = true;
                            }
                        }
                        break;
                    // Resume after the detail request; hasEpisodeDetail routes control to the
                    // result handling below.
                    case 0:
                        {
                            awaiter = EpisodeDetailAwaiter;
                            EpisodeDetailAwaiter = default(TaskAwaiter<EmbyRecord.EmbyVideoDetailInfo>);
                            State = num = -1;
                            hasEpisodeDetail = true;
                        }
                        break;
                    // States 1, 2 and 4 all wait on a plain Task, so they share VoidAwaiter. The
                    // step that follows is chosen from resumeState further down.
                    case 1:
                    case 2:
                    case 4:
                        {
                            voidAwaiter = VoidAwaiter;
                            VoidAwaiter = default(TaskAwaiter);
                            State = num = -1;
                        }
                        break;
                    case 3:
                        {
                            viewModelAwaiter = ViewModelAwaiter;
                            ViewModelAwaiter = default(TaskAwaiter<MediaViewModel>);
                            State = num = -1;
                        }
                        break;
                }
                // Reached from the first pass when the request finished at once, or on resuming
                // from state 0.
                if (hasEpisodeDetail)
                {
                    EmbyRecord.EmbyVideoDetailInfo result = awaiter.GetResult();
                    // A null detail ends the run. The log carries the credential's user id, read
                    // with a null-conditional, and the episode id.
                    if (result == null)
                    {
                        defaultInterpolatedStringHandler = new DefaultInterpolatedStringHandler(49, 2);
                        defaultInterpolatedStringHandler.AppendLiteral(StringPool.Vv());
                        defaultInterpolatedStringHandler.AppendFormatted(fnosVideoDetailPage.imageFileInfo.FnosRelatedInfo.Credential?.user_id);
                        defaultInterpolatedStringHandler.AppendLiteral(StringPool.ux());
                        defaultInterpolatedStringHandler.AppendFormatted(SeasonEpisode.id);
                        LogService.Log(defaultInterpolatedStringHandler.ToStringAndClear(), StringPool.VQ(), StringPool.NM(), 660);
                        finished = true;
                    }
                    else
                    {
                        // Updates the shared RelatedInfo.Item with the server's id and media
                        // sources, so the PlayRelatedInfo built later carries this episode's
                        // values.
                        RelatedInfo.Item.Id = result.Id;
                        RelatedInfo.Item.MediaSources = result.MediaSources;
                        NetDiskHelper.EmbyNetDisk.GetEmbyVideoDuration(in EmbyItem, out var watchd_duration, out var total_duration);
                        // Builds file info for this episode: the drive type from StringPool, the
                        // durations read from EmbyItem and EmbyItem's id.
                        BaseFileInfo = new NtHelperRecord.Base_File_Info
                        {
                            drive_path_info = new NtHelperRecord.Drive_Path_Info
                            {
                                drive_type = StringPool.SW()
                            },
                            watched_duration = watchd_duration,
                            total_duration = total_duration,
                            id = EmbyItem.Id
                        };
                        // EmbyItem and SeasonEpisode are not read after this point and are
                        // dropped.
                        EmbyItem = null;
                        SeasonEpisode = null;
                    }
                }
                // Rebuilds where to continue after a resume. For example, resumeState 2 skips the
                // lookup and goes straight to view model creation, while a first run or state 0
                // sets startQueue.
                bool playFoundItem = resumeState == 1;
                bool createViewModel = resumeState == 2;
                bool startQueue = resumeState != 1 && resumeState != 2 && resumeState != 3 && resumeState != 4;
                if (!finished && startQueue)
                {
                    string mediaId = MediaId;
                    // If the media id already has an open item, ActivateItem brings it forward and
                    // nothing else happens: no new view model and no queue change.
                    if (App.GetService<MainWindowManager>().ActivateItem(mediaId, true))
                    {
                        LogService.Log(StringPool.Vw() + mediaId + StringPool.VX(), StringPool.VQ(), StringPool.NM(), 702);
                    }
                    else
                    {
                        // The same id is passed for both lookup arguments.
                        PlayViewModel = App.GetService<MainWindowManager>().FindQueuedItem(mediaId, mediaId);
                        if (PlayViewModel != null)
                        {
                            // A queued item is played as it is once the window is activated, and
                            // its queue is left untouched.
                            LogService.Log(StringPool.wB() + mediaId + StringPool.VY(), StringPool.VQ(), StringPool.NM(), 709);
                            voidAwaiter = App.GetService<MainWindowManager>().ActivateWindowAsync(false).GetAwaiter();
                            if (!voidAwaiter.IsCompleted)
                            {
                                State = num = 1;
                                VoidAwaiter = voidAwaiter;
                                Builder.AwaitUnsafeOnCompleted(ref voidAwaiter, ref this);
                                return;
                            }
                            playFoundItem = true;
                        }
                        else
                        {
                            // With no open or queued item, the queue is cleared before activation.
                            // Only the new item and, for episodes, the series built later end up
                            // in it.
                            App.GetService<MainWindowManager>().ClearQueue();
                            voidAwaiter = App.GetService<MainWindowManager>().ActivateWindowAsync(false).GetAwaiter();
                            if (!voidAwaiter.IsCompleted)
                            {
                                State = num = 2;
                                VoidAwaiter = voidAwaiter;
                                Builder.AwaitUnsafeOnCompleted(ref voidAwaiter, ref this);
                                return;
                            }
                            createViewModel = true;
                        }
                    }
                }
                // Reached after activation, either in the same pass or when resuming from state 1.
                if (playFoundItem)
                {
                    voidAwaiter.GetResult();
                    App.GetService<MainWindowManager>().PlayMedia(PlayViewModel);
                }
                bool viewModelCreated = resumeState == 3;
                if (createViewModel)
                {
                    voidAwaiter.GetResult();
                    // Builds the new view model from the fields gathered above. videoDetailInfo.Id
                    // is passed alongside MediaId, so for an episode both the page's detail id and
                    // the episode id are carried.
                    viewModelAwaiter = NetDiskHelper.CreateNewMediaViewModel(new PlayRelatedInfo(fnosVideoDetailPage.imageFileInfo.MediaType, BaseFileInfo, fnosVideoDetailPage.imageFileInfo.ImageUri, PlayerTitle, fnosVideoDetailPage.imageFileInfo.ImageTmdbId, fnosVideoDetailPage.videoDetailInfo.Id, MediaId, SeasonIndex, EpisodeIndex, IsSingleEpisode, null, null, RelatedInfo, null, SessionTitle, SessionSubtitle)).GetAwaiter();
                    if (!viewModelAwaiter.IsCompleted)
                    {
                        State = num = 3;
                        ViewModelAwaiter = viewModelAwaiter;
                        Builder.AwaitUnsafeOnCompleted(ref viewModelAwaiter, ref this);
                        return;
                    }
                    viewModelCreated = true;
                }
                bool playlistQueued = resumeState == 4;
                if (viewModelCreated)
                {
                    PlayViewModel = viewModelAwaiter.GetResult();
                    // A null view model is logged, and nothing is played or queued.
                    if (PlayViewModel == null)
                    {
                        LogService.Log(StringPool.Vy(), StringPool.VQ(), StringPool.NM(), 741);
                    }
                    else
                    {
                        // PlayMedia is called before the playlist is built, so playback is started
                        // before the wait on queueing the other episodes.
                        App.GetService<MainWindowManager>().PlayMedia(PlayViewModel);
                        // Only episodes get a play queue; a film plays alone.
                        if (EmMediaType.EmMediaType_TVEPISODE == fnosVideoDetailPage.imageFileInfo.MediaType)
                        {
                            // A missing credential is logged and the queue is skipped, while the
                            // playback started above continues.
                            NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials fnos_credentials = fnosVideoDetailPage.imageFileInfo?.FnosRelatedInfo?.Credential;
                            if (fnos_credentials == null)
                            {
                                LogService.Log(StringPool.VZ(), StringPool.VQ(), StringPool.NM(), 753);
                            }
                            else
                            {
                                // The current view model and all seasons are passed, so the queue
                                // can place the playing item among the others.
                                voidAwaiter = SetFnosPlayListQueueToPlayer(fnos_credentials, PlayViewModel, fnosVideoDetailPage.SeasonEpisodeInfos).GetAwaiter();
                                if (!voidAwaiter.IsCompleted)
                                {
                                    State = num = 4;
                                    VoidAwaiter = voidAwaiter;
                                    Builder.AwaitUnsafeOnCompleted(ref voidAwaiter, ref this);
                                    return;
                                }
                                playlistQueued = true;
                            }
                        }
                    }
                }
                // Reads the playlist task's result so any exception from it faults this method.
                if (playlistQueued)
                {
                    voidAwaiter.GetResult();
                }
            }
            catch (Exception exception)
            {
                // Both exit paths clear the reference fields, so the finished machine keeps no
                // titles, file info, related info or view model.
                State = -2;
                PlayerTitle = null;
                SessionTitle = null;
                SessionSubtitle = null;
                MediaId = null;
                RelatedInfo = null;
                BaseFileInfo = null;
                PlayViewModel = null;
                Builder.SetException(exception);
                return;
            }
            State = -2;
            PlayerTitle = null;
            SessionTitle = null;
            SessionSubtitle = null;
            MediaId = null;
            RelatedInfo = null;
            BaseFileInfo = null;
            PlayViewModel = null;
            Builder.SetResult();
        }

        [DebuggerHidden]
        void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine p)
        {
            Builder.SetStateMachine(p);
        }
    }

    /// <summary>
    /// Body of an async void method that only awaits LoadVideoDetailAsync. AsyncVoidMethodBuilder
    /// gives no Task to a caller, so a load failure reaches SetException and never reaches an
    /// awaiting caller.
    /// </summary>
    private struct PageLoadedStateMachine : IAsyncStateMachine
    {
        public int State;

        public AsyncVoidMethodBuilder Builder;

        public FnosVideoDetailPage Page;

        private TaskAwaiter Awaiter;

        void IAsyncStateMachine.MoveNext()
        {
            int num = State;
            FnosVideoDetailPage fnosVideoDetailPage = Page;
            try
            {
                TaskAwaiter awaiter;
                if (num != 0)
                {
                    // A load that finishes at once is read in the same pass; otherwise the machine
                    // resumes in state 0.
                    awaiter = fnosVideoDetailPage.LoadVideoDetailAsync().GetAwaiter();
                    if (!awaiter.IsCompleted)
                    {
                        State = num = 0;
                        Awaiter = awaiter;
                        Builder.AwaitUnsafeOnCompleted(ref awaiter, ref this);
                        return;
                    }
                }
                else
                {
                    awaiter = Awaiter;
                    Awaiter = default(TaskAwaiter);
                    State = num = -1;
                }
                // GetResult rethrows any load failure into the catch below.
                awaiter.GetResult();
            }
            catch (Exception exception)
            {
                State = -2;
                Builder.SetException(exception);
                return;
            }
            State = -2;
            Builder.SetResult();
        }

        [DebuggerHidden]
        void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine p)
        {
            Builder.SetStateMachine(p);
        }
    }

    /// <summary>
    /// Builds the player queue for a series and hands it to SetQueue. It adds a view model for each
    /// Items entry of each season in Episodes, in season then item order. Each item awaits the net
    /// disk user name once, so a resume jumps back into the inner loop. For example, with two
    /// seasons of 3 and 2 items where the second item of the first season is playing, the list ends
    /// with 5 entries: CurrentViewModel at position 1 and four new empty view models.
    /// </summary>
    private struct PlayQueueBuildState : IAsyncStateMachine
    {
        public int State;

        public AsyncTaskMethodBuilder Builder;

        /// <summary>
        /// Seasons in order. Episodes.Count also drives IsSingleEpisode and the title building.
        /// </summary>
        public IList<EmbyRecord.EmbyTVSeriesEpisodeInfo> Episodes;

        /// <summary>
        /// The model already playing. Its MediaId marks the item that is reused rather than
        /// rebuilt, and its TmdbId is copied into every new entry.
        /// </summary>
        public MediaViewModel CurrentViewModel;

        public NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials Credentials;

        private bool IsSingleEpisode;

        private List<MediaViewModel> ViewModels;

        /// <summary>
        /// Kept as a field, along with CurrentEpisode and ItemIndex, so iteration continues at the
        /// same season and item after an await.
        /// </summary>
        private IEnumerator<EmbyRecord.EmbyTVSeriesEpisodeInfo> EpisodeEnumerator;

        private EmbyRecord.EmbyTVSeriesEpisodeInfo CurrentEpisode;

        private int ItemIndex;

        private EmbyRecord.Item Item;

        private MediaTitles Titles;

        private string PlayerTitle;

        private NtHelperRecord.Base_File_Info FileInfo;

        private string ImageUrl;

        private TaskAwaiter<string> UserNameAwaiter;

        void IAsyncStateMachine.MoveNext()
        {
            int num = State;
            try
            {
                if (num != 0)
                {
                    // Runs only on first entry. On resume (num 0), the list, the enumerator and
                    // the loop positions are kept from before the suspension.
                    IsSingleEpisode = Episodes.Count <= 1;
                    ViewModels = new List<MediaViewModel>();
                    EpisodeEnumerator = Episodes.GetEnumerator();
                }
                try
                {
                    // On resume, both loop conditions are bypassed once, so control lands right
                    // after the await with CurrentEpisode, Item and ItemIndex as they were saved.
                    bool resuming = num == 0;
                    while (resuming || EpisodeEnumerator.MoveNext())
                    {
                        if (!resuming)
                        {
                            CurrentEpisode = EpisodeEnumerator.Current;
                            // A null season is logged and skipped, and the remaining seasons are
                            // still queued.
                            if (CurrentEpisode == null)
                            {
                                LogService.Log(StringPool.Vr(), StringPool.wb(), StringPool.NM(), 774);
                                continue;
                            }
                            ItemIndex = 0;
                        }
                        while (resuming || ItemIndex < CurrentEpisode.Items.Count)
                        {
                            TaskAwaiter<string> awaiter;
                            if (resuming)
                            {
                                awaiter = UserNameAwaiter;
                                UserNameAwaiter = default(TaskAwaiter<string>);
                                State = num = -1;
                                resuming = false;
                            }
                            else
                            {
                                Item = CurrentEpisode.Items[ItemIndex];
                                // The playing item is added as it is, keeping its position in the
                                // queue, and no user name is fetched for it.
                                if (Item.Id == CurrentViewModel.PlayRelatedInfo.MediaId)
                                {
                                    ViewModels.Add(CurrentViewModel);
                                    Item = null;
                                    ItemIndex++;
                                    continue;
                                }
                                // Titles, PlayerTitle, FileInfo and ImageUrl are fields because
                                // the user name await below may suspend before they are used.
                                Titles = MediaTitleBuilder.BuildEmbyEpisodeTitles(Item, Episodes.Count);
                                PlayerTitle = Titles.PlayerTitle;
                                NetDiskHelper.EmbyNetDisk.GetEmbyVideoDuration(in Item, out var watchd_duration, out var total_duration);
                                FileInfo = new NtHelperRecord.Base_File_Info
                                {
                                    drive_path_info = new NtHelperRecord.Drive_Path_Info
                                    {
                                        drive_type = StringPool.SW()
                                    },
                                    watched_duration = watchd_duration,
                                    total_duration = total_duration,
                                    id = Item.Id
                                };
                                // An empty or null image URL later becomes a null Uri in
                                // PlayRelatedInfo and is never passed to the Uri constructor.
                                ImageUrl = NetDiskHelper.FnosNetDisk.GetFnosPicUrl(Credentials, Item, EmbyRecord.ImageType.Backdrop, 1280u, null);
                                awaiter = NetDiskHelper.GetNetDiskUserName(StringPool.SW(), Credentials.user_id).GetAwaiter();
                                if (!awaiter.IsCompleted)
                                {
                                    State = num = 0;
                                    UserNameAwaiter = awaiter;
                                    Builder.AwaitUnsafeOnCompleted(ref awaiter, ref this);
                                    return;
                                }
                            }
                            // Reached in the same pass, or after resuming in state 0.
                            string result = awaiter.GetResult();
                            FnosRelatedInfo fnosRelatedInfo = new FnosRelatedInfo(Credentials, Item, result, StringPool.GetString5(), StringPool.GetString5());
                            // Item.Id fills both id arguments, and the item's ParentIndexNumber
                            // and IndexNumber supply the season and episode numbers.
                            PlayRelatedInfo playRelatedInfo = new PlayRelatedInfo(EmMediaType.EmMediaType_TVEPISODE, FileInfo, string.IsNullOrEmpty(ImageUrl) ? null : new Uri(ImageUrl), PlayerTitle, CurrentViewModel.PlayRelatedInfo.TmdbId, Item.Id, Item.Id, Item.ParentIndexNumber, Item.IndexNumber, IsSingleEpisode, null, null, fnosRelatedInfo, null, Titles.SessionTitle, Titles.SessionSubtitle);
                            ViewModels.Add(MainWindowManager.CreateEmptyMediaViewModel(playRelatedInfo));
                            // Per-item fields are cleared before moving on, so nothing from this
                            // item carries into the next one.
                            Titles = default(MediaTitles);
                            PlayerTitle = null;
                            FileInfo = null;
                            ImageUrl = null;
                            Item = null;
                            ItemIndex++;
                        }
                        CurrentEpisode = null;
                    }
                }
                finally
                {
                    // Disposes the enumerator only when the loops are really left (num below 0).
                    // While suspended at an await, num is 0 and the enumerator must stay alive for
                    // the resume.
                    if (num < 0 && EpisodeEnumerator != null)
                    {
                        EpisodeEnumerator.Dispose();
                    }
                }

                EpisodeEnumerator = null;
                // An empty list leaves the existing queue as it is.
                if (ViewModels.Count > 0)
                {
                    App.GetService<MainWindowManager>().SetQueue(ViewModels);
                }
            }
            catch (Exception exception)
            {
                State = -2;
                ViewModels = null;
                Builder.SetException(exception);
                return;
            }
            State = -2;
            ViewModels = null;
            Builder.SetResult();
        }

        [DebuggerHidden]
        void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine p)
        {
            Builder.SetStateMachine(p);
        }
    }

    /// <summary>
    /// Handles picking a season by its list index. It switches the season and episode selection
    /// when needed, then recomputes the episode and actor grid sizes.
    /// </summary>
    private struct PlayEpisodeStateMachine : IAsyncStateMachine
    {
        public int State;

        public AsyncTaskMethodBuilder Builder;

        public int SeasonIndex;

        public FnosVideoDetailPage Page;

        private TaskAwaiter Awaiter;

        void IAsyncStateMachine.MoveNext()
        {
            int num = State;
            FnosVideoDetailPage fnosVideoDetailPage = Page;
            try
            {
                bool switched = false;
                TaskAwaiter awaiter = default(TaskAwaiter);
                if (num != 0)
                {
                    // Choosing the season already shown, or one with no menu item (found by its
                    // CommandParameter, the list index), does no switch, but the grids are still
                    // resized below.
                    int seasonIndex = SeasonIndex;
                    var seasonItem = fnosVideoDetailPage.seasonMenuItems.FirstOrDefault(item => item.CommandParameter is int listIndex && listIndex == seasonIndex);
                    if (SeasonIndex != fnosVideoDetailPage.GetCurrentSeasonIndex() && seasonItem != null)
                    {
                        // The chosen menu item's text becomes CurrentSeasonText.
                        fnosVideoDetailPage.ViewModel.CurrentSeasonText = seasonItem.Text;
                        fnosVideoDetailPage.SetCurrentSeasonIndex(SeasonIndex);
                        var obj = seasonItem.Tag;
                        // A Tag that holds an int gives the episode to select in the new season,
                        // and any other Tag selects episode 0. For example, Tag 4 selects the
                        // fifth episode.
                        fnosVideoDetailPage.SetCurrentEpisodeIndex((!(obj is int tagValue)) ? 0 : tagValue);
                        // Reloads the selection with the indexes just set, read back through the
                        // getters.
                        awaiter = fnosVideoDetailPage.SwitchSeasonEpisodeSelectionAsync(fnosVideoDetailPage.GetCurrentSeasonIndex(), fnosVideoDetailPage.GetCurrentEpisodeIndex()).GetAwaiter();
                        if (!awaiter.IsCompleted)
                        {
                            State = num = 0;
                            Awaiter = awaiter;
                            Builder.AwaitUnsafeOnCompleted(ref awaiter, ref this);
                            return;
                        }
                        switched = true;
                    }
                }
                else
                {
                    awaiter = Awaiter;
                    Awaiter = default(TaskAwaiter);
                    State = num = -1;
                    // A resume from state 0 always follows a switch, so the awaiter is read.
                    switched = true;
                }
                if (switched)
                {
                    awaiter.GetResult();
                }
                // Resizing runs on every path that gets this far, including when no switch
                // happened.
                try
                {
                    fnosVideoDetailPage.OnEpisodeGridSizeChanged(fnosVideoDetailPage, null);
                    fnosVideoDetailPage.OnActorAvatarGridSizeChanged(fnosVideoDetailPage, null);
                }
                catch (ArgumentException ex)
                {
                    LogService.Log(StringPool.wC() + ex.Message, StringPool.va(), StringPool.NM(), 941);
                }
            }
            catch (Exception exception)
            {
                State = -2;
                Builder.SetException(exception);
                return;
            }
            State = -2;
            Builder.SetResult();
        }

        [DebuggerHidden]
        void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine p)
        {
            Builder.SetStateMachine(p);
        }
    }
}
