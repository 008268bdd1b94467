/*
 * Page search logic is written as explicit async state machines; the starter methods on the page
 * create and run them. Two credential loaders fetch Jellyfin or Zspace credentials and walk them
 * in reverse. For each one they await a user name, add a radio button, build an info record and
 * grid view, and start a background query that has its own cancellation source. Two media-type
 * searches set a started flag, await SearchVideosByMediaTypeAsync, may set a pending flag, clear
 * the started flag and queue a refresh on UIDispatcher. Three Loaded handlers detach themselves
 * and poll every 100 ms for a grid's ScrollViewer. They then hook its scroll events, sharing the
 * page's viewer fields and the isRefreshRequested stop flag.
 */
using CommunityToolkit.WinUI;
using Evtavo.Helpers;
using Evtavo.Models;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Windows.Foundation;

namespace Evtavo.Views;

public sealed partial class SearchVideoPage : global::Microsoft.UI.Xaml.Controls.Page, global::System.ComponentModel.INotifyPropertyChanged
{
    // The methods below start the compiled async bodies of this file.
    private Task<bool> OnSearchJellyfinVideoList()
    {
        // State -1 means not yet started; Start runs MoveNext on the calling thread up to the
        // first await that is not already complete, so any credentials already in hand get their
        // buttons and grids before this method returns.
        var machine = new JellyfinCredentialLoader { Builder = AsyncTaskMethodBuilder<bool>.Create(), Page = this, State = -1 };
        machine.Builder.Start(ref machine);
        // The task completes with true once every credential has its radio button, grid and
        // background query task; it does not wait for those queries to finish.
        return machine.Builder.Task;
    }

    private Task<bool> OnSearchZspaceVideoList()
    {
        var machine = new SearchZspaceVideoStateMachine { Builder = AsyncTaskMethodBuilder<bool>.Create(), Page = this, State = -1 };
        machine.Builder.Start(ref machine);
        return machine.Builder.Task;
    }

    /// <summary>
    /// page and pageSize are stored unchanged as Offset and Limit and passed straight to
    /// SearchVideosByMediaTypeAsync.
    /// </summary>
    private Task<bool> OnSearchMediaVideoList(int page, int pageSize)
    {
        var machine = new JellyfinMediaTypeSearch { Builder = AsyncTaskMethodBuilder<bool>.Create(), Page = this, Offset = page, Limit = pageSize, State = -1 };
        machine.Builder.Start(ref machine);
        return machine.Builder.Task;
    }

    private Task<bool> OnSearchOthersVideoList(int page, int pageSize)
    {
        var machine = new OthersMediaTypeSearch { Builder = AsyncTaskMethodBuilder<bool>.Create(), Page = this, Offset = page, Limit = pageSize, State = -1 };
        machine.Builder.Start(ref machine);
        return machine.Builder.Task;
    }

    /// <summary>
    /// Async void Loaded handler: nothing can await it, and an exception inside it is rethrown by
    /// the void builder instead of being stored in a task.
    /// </summary>
    private void OnOtherLoadedAsync(object sender, RoutedEventArgs e)
    {
        // Despite the handler's name, this machine unhooks itself from mediaGridView and fills
        // mediaScrollViewer.
        var machine = new GridScrollViewerBinder { Builder = AsyncVoidMethodBuilder.Create(), Page = this, State = -1 };
        machine.Builder.Start(ref machine);
    }

    private void OnMediaLoadedAsync(object sender, RoutedEventArgs e)
    {
        // Despite the handler's name, this machine unhooks itself from othersGridView and fills
        // othersScrollViewer.
        var machine = new MediaLoadStateMachine { Builder = AsyncVoidMethodBuilder.Create(), Page = this, State = -1 };
        machine.Builder.Start(ref machine);
    }

    private void OnZspaceLoadedAsync(object sender, RoutedEventArgs e)
    {
        // The sender is kept as GridSource because the same handler is passed to
        // CreateItemsGridView for every Zspace grid, and the machine must find out which grid and
        // info record raised the event.
        var machine = new ZspaceLoadStateMachine { Builder = AsyncVoidMethodBuilder.Create(), Page = this, GridSource = sender, State = -1 };
        machine.Builder.Start(ref machine);
    }

    private partial struct JellyfinCredentialLoader
    {
        /// <summary>
        /// State is -1 while running or before the first run, 0 while suspended on the credential
        /// fetch, 1 while suspended on a user-name fetch, and -2 once finished.
        /// </summary>
        public int State;
        public AsyncTaskMethodBuilder<bool> Builder;
        public SearchVideoPage Page;
        /// <summary>
        /// Awaiters, the enumerator and the per-credential values live in fields so they survive a
        /// suspension; locals are lost whenever MoveNext returns at an await.
        /// </summary>
        private TaskAwaiter<IList<NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials>> CredentialsAwaiter;
        private IEnumerator<NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials> CredentialsEnumerator;
        private NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials CurrentCredential;
        private JellyfinLoadContext Closure;
        private TaskAwaiter<string> UserNameAwaiter;
    }

    private partial struct JellyfinCredentialLoader : IAsyncStateMachine
    {
        void IAsyncStateMachine.MoveNext()
        {
            // State is read into a local once; each branch below updates the local and the field
            // together, so both stay equal while the machine runs.
            int state = State;
            SearchVideoPage page = Page;
            bool result;
            try
            {
                // Resuming with state 1 means the machine is in the middle of the loop, so the
                // fetch and enumerator setup are skipped and the existing CredentialsEnumerator is
                // reused.
                if (state != 1)
                {
                    TaskAwaiter<IList<NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials>> credentialsAwaiter;
                    if (state != 0)
                    {
                        credentialsAwaiter = NetDiskHelper.GetJellyfinCredentialsAsync().GetAwaiter();
                        if (!credentialsAwaiter.IsCompleted)
                        {
                            // State and awaiter go into fields before AwaitUnsafeOnCompleted,
                            // because the continuation re-enters MoveNext and reads them from
                            // there; the return leaves the returned task pending.
                            state = 0;
                            State = 0;
                            CredentialsAwaiter = credentialsAwaiter;
                            Builder.AwaitUnsafeOnCompleted(ref credentialsAwaiter, ref this);
                            return;
                        }
                    }
                    else
                    {
                        credentialsAwaiter = CredentialsAwaiter;
                        // The awaiter field is reset after it is read so the machine stops
                        // referencing the completed fetch task.
                        CredentialsAwaiter = default(TaskAwaiter<IList<NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials>>);
                        state = -1;
                        State = -1;
                    }
                    IList<NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials> source = credentialsAwaiter.GetResult();
                    // Credentials are handled last to first: a list [A, B, C] produces buttons,
                    // grids and queries in the order C, B, A.
                    IEnumerable<NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials> enumerable = ((source != null) ? Enumerable.Reverse(source) : null);
                    // A null list becomes an empty sequence, so the loop ends at once and the task
                    // still completes with true and no buttons added.
                    if (enumerable == null)
                    {
                        enumerable = Enumerable.Empty<NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials>();
                    }
                    CredentialsEnumerator = enumerable.GetEnumerator();
                }
                try
                {
                    // Each pass handles one credential; the only exits are an exhausted enumerator
                    // or an exception.
                    while (true)
                    {
                        TaskAwaiter<string> userNameAwaiter;
                        // On resume, control jumps straight to reading the user-name result and
                        // skips MoveNext on the enumerator, so no credential is skipped.
                        if (state == 1)
                        {
                            userNameAwaiter = UserNameAwaiter;
                            UserNameAwaiter = default(TaskAwaiter<string>);
                            state = -1;
                            State = -1;
                        }
                        else
                        {
                            if (!CredentialsEnumerator.MoveNext())
                            {
                                break;
                            }
                            CurrentCredential = CredentialsEnumerator.Current;
                            // A fresh context per credential gives each background query its own
                            // Page and Info pair, unaffected by later iterations.
                            Closure = new JellyfinLoadContext();
                            Closure.Page = page;
                            // StringPool.Sv() is passed as the first argument together with the
                            // credential's user_id.
                            userNameAwaiter = NetDiskHelper.GetNetDiskUserName(global::Resources.StringPool.Sv(), CurrentCredential.user_id).GetAwaiter();
                            if (!userNameAwaiter.IsCompleted)
                            {
                                state = 1;
                                State = 1;
                                UserNameAwaiter = userNameAwaiter;
                                Builder.AwaitUnsafeOnCompleted(ref userNameAwaiter, ref this);
                                return;
                            }
                        }
                        // GetResult rethrows a failed lookup; the catch below then faults the
                        // task, and credentials already handled keep their buttons and grids while
                        // later ones are never reached.
                        string userName = userNameAwaiter.GetResult();
                        // Tag holds the user name only until the info record exists; anything
                        // reading Tag before the reassignment below sees that string.
                        RadioButton radioButton = new RadioButton
                        {
                            GroupName = global::Resources.StringPool.XW(),
                            Style = (Style)page.Resources[global::Resources.StringPool.Xw()],
                            Content = userName,
                            Tag = userName
                        };
                        // The Checked handler is attached before the button is inserted, so a
                        // check raised during insertion is already handled.
                        radioButton.Checked += page.OnJellyfinRadioChecked;
                        page.InsertRadioButton(radioButton);
                        // The cast from the resource is an unboxing cast, so a stored value that
                        // is not a boxed int throws, and the exception faults the returned task.
                        Closure.Info = new SearchJellyfinRelatedInfo(CurrentCredential, radioButton, (int)page.Resources[global::Resources.StringPool.nZ()]);
                        // The record is added to SearchJellyfinRelatedInfoList before its grid is
                        // built, so the list and the grids in mediaContentGrid follow the same
                        // reversed order.
                        page.SearchJellyfinRelatedInfoList.Add(Closure.Info);
                        ((Panel)page.mediaContentGrid).Children.Add((UIElement)page.CreateItemsGridView(Closure.Info.ImagesOfJellyfin, global::Resources.StringPool.XY(), Closure.Info.JellyfinRadioButton, new TypedEventHandler<ListViewBase, ContainerContentChangingEventArgs>(page.OnMediaListItemChanging), new ItemClickEventHandler(page.OpenJellyfinVideoDetail), new RoutedEventHandler(page.OnJellyfinLoadedAsync), Closure.Info));
                        // From this point the button's Tag carries the info record, which ties the
                        // button to its grid and query state.
                        radioButton.Tag = Closure.Info;
                        // Every credential gets its own cancellation source stored on its info
                        // record, so each query can be cancelled separately.
                        Closure.Info._SearchJellyfinVideosTokenSource = new CancellationTokenSource();
                        // Task.Run runs the query on the thread pool; if the token is already
                        // cancelled when Task.Run schedules the work, the delegate never starts,
                        // and the task is kept on the info record.
                        Closure.Info._SearchJellyfinVideosTask = Task.Run(new Func<Task>(Closure.QueryJellyfinVideosAsync), Closure.Info._SearchJellyfinVideosTokenSource.Token);
                        // Clearing these fields drops the machine's references only; the running
                        // query still holds the context through its delegate.
                        Closure = null;
                        CurrentCredential = null;
                    }
                }
                finally
                {
                    // This finally also runs when MoveNext returns at the user-name await, where
                    // state is 1, so the enumerator is disposed only after the loop ends or
                    // throws, not while suspended.
                    if (state < 0 && CredentialsEnumerator != null)
                    {
                        CredentialsEnumerator.Dispose();
                    }
                }
                CredentialsEnumerator = null;
                result = true;
            }
            catch (Exception exception)
            {
                // -2 marks the machine finished; SetException faults the returned task, so callers
                // observe the error when they await it.
                State = -2;
                Builder.SetException(exception);
                return;
            }
            State = -2;
            Builder.SetResult(result);
        }

        /// <summary>
        /// The builder calls this when it moves the struct to the heap; forwarding it keeps the
        /// builder linked to the boxed copy.
        /// </summary>
        [DebuggerHidden]
        void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
        {
            Builder.SetStateMachine(stateMachine);
        }
    }

    /// <summary>
    /// Loaded handler body for mediaGridView: it polls until a ScrollViewer appears in the grid's
    /// visual tree, then attaches the page's media scroll handlers to it.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    private struct GridScrollViewerBinder : IAsyncStateMachine
    {
        public int State;

        public AsyncVoidMethodBuilder Builder;

        public SearchVideoPage Page;

        private TaskAwaiter DelayAwaiter;

        void IAsyncStateMachine.MoveNext()
        {
            int state = State;
            SearchVideoPage page = Page;
            try
            {
                TaskAwaiter delayAwaiter;
                if (state != 0)
                {
                    // Unhooking on the first run makes a later Loaded event on the same grid start
                    // no second poll.
                    page.mediaGridView.Loaded -= page.OnOtherLoadedAsync;
                }
                else
                {
                    // Resuming after a delay: GetResult finishes that await, and the loop
                    // condition is checked again.
                    delayAwaiter = DelayAwaiter;
                    DelayAwaiter = default(TaskAwaiter);
                    state = -1;
                    State = -1;
                    delayAwaiter.GetResult();
                }
                // Polling stops once a viewer is stored, the grid is gone or a refresh is
                // requested; with the viewer found on the third look, about 300 ms of delays
                // elapse before hooking.
                while (page.mediaScrollViewer == null && page.mediaGridView != null && !page.isRefreshRequested)
                {
                    // FindDescendant returns null while no ScrollViewer is in the grid's visual
                    // tree, which keeps the loop going.
                    page.mediaScrollViewer = page.mediaGridView?.FindDescendant<ScrollViewer>();
                    // The 100 ms delay is awaited even on the pass that finds the viewer, so
                    // hooking always waits at least one delay.
                    delayAwaiter = Task.Delay(100).GetAwaiter();
                    if (!delayAwaiter.IsCompleted)
                    {
                        state = 0;
                        State = 0;
                        DelayAwaiter = delayAwaiter;
                        Builder.AwaitUnsafeOnCompleted(ref delayAwaiter, ref this);
                        return;
                    }
                    delayAwaiter.GetResult();
                }
                // If polling ended because of a refresh request or a missing grid, no viewer
                // exists and nothing is hooked.
                if (page.mediaScrollViewer != null)
                {
                    page.mediaScrollViewer.ViewChanged += page.OnMediaScrollViewerViewChanged;
                    // The token returned by RegisterPropertyChangedCallback is discarded, so this
                    // callback is not unregistered here.
                    page.mediaScrollViewer.RegisterPropertyChangedCallback(ScrollViewer.ComputedVerticalScrollBarVisibilityProperty, new DependencyPropertyChangedCallback(page.OnMediaScrollBarVisibilityChanged));
                    // When the horizontal bar is collapsed, the view-changed handler is called at
                    // once with null event args, so it runs once without any scroll; it must
                    // accept null args.
                    if (page.mediaScrollViewer.ComputedHorizontalScrollBarVisibility == Microsoft.UI.Xaml.Visibility.Collapsed)
                    {
                        page.OnMediaScrollViewerViewChanged(page.mediaScrollViewer, null);
                    }
                }
            }
            catch (Exception exception)
            {
                // The void builder rethrows this exception rather than storing it in a task,
                // because no task exists.
                State = -2;
                Builder.SetException(exception);
                return;
            }
            State = -2;
            Builder.SetResult();
        }

        [DebuggerHidden]
        void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
        {
            Builder.SetStateMachine(stateMachine);
        }
    }

    /// <summary>
    /// Searches media types 2 and 3 for one page of results and, based on the returned count,
    /// decides whether the media list may load more.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    private struct JellyfinMediaTypeSearch : IAsyncStateMachine
    {
        public int State;

        public AsyncTaskMethodBuilder<bool> Builder;

        public SearchVideoPage Page;

        public int Offset;

        public int Limit;

        private TaskAwaiter<(bool, int)> SearchAwaiter;

        void IAsyncStateMachine.MoveNext()
        {
            int state = State;
            SearchVideoPage page = Page;
            bool result;
            try
            {
                TaskAwaiter<(bool, int)> searchAwaiter;
                if (state != 0)
                {
                    // isMediaLoadStarted stays true for the duration of the search and is cleared
                    // after the result is read.
                    page.isMediaLoadStarted = true;
                    int[] mediaTypes = new int[2] { 2, 3 };
                    // The tuple's first item is a success flag, and the code compares its second
                    // item with the ImagesOfMedia count.
                    searchAwaiter = page.SearchVideosByMediaTypeAsync(mediaTypes, Offset, Limit).GetAwaiter();
                    if (!searchAwaiter.IsCompleted)
                    {
                        state = 0;
                        State = 0;
                        SearchAwaiter = searchAwaiter;
                        Builder.AwaitUnsafeOnCompleted(ref searchAwaiter, ref this);
                        return;
                    }
                }
                else
                {
                    searchAwaiter = SearchAwaiter;
                    SearchAwaiter = default(TaskAwaiter<(bool, int)>);
                    state = -1;
                    State = -1;
                }
                (bool flag, int item) = searchAwaiter.GetResult();
                // With (true, 40) and 40 or more items in ImagesOfMedia, isMediaLoadPending is
                // set; with 30 items, or with a false flag, the flag is left unchanged, not
                // cleared.
                if (flag && page.ImagesOfMedia.Count >= item)
                {
                    page.isMediaLoadPending = true;
                }
                page.isMediaLoadStarted = false;
                // RefreshWhenFirstChecked is queued on UIDispatcher at Normal priority rather than
                // called inline; the bool from TryEnqueue is ignored.
                UIDispatcher.TryEnqueue(DispatcherQueuePriority.Normal, new DispatcherQueueHandler(page.RefreshWhenFirstChecked));
                // The task's result is the search flag alone; the count is used only for the
                // pending decision.
                result = flag;
            }
            catch (Exception exception)
            {
                State = -2;
                Builder.SetException(exception);
                return;
            }
            State = -2;
            Builder.SetResult(result);
        }

        [DebuggerHidden]
        void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
        {
            Builder.SetStateMachine(stateMachine);
        }
    }

    /// <summary>
    /// Loaded handler body for othersGridView: it polls for the grid's ScrollViewer, stores it in
    /// othersScrollViewer and attaches the page's "other" scroll handlers.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    private struct MediaLoadStateMachine : IAsyncStateMachine
    {
        public int State;

        public AsyncVoidMethodBuilder Builder;

        public SearchVideoPage Page;

        private TaskAwaiter DelayAwaiter;

        void IAsyncStateMachine.MoveNext()
        {
            int state = State;
            SearchVideoPage page = Page;
            try
            {
                TaskAwaiter delayAwaiter;
                if (state != 0)
                {
                    // Detaching first means this poll runs once per subscription even if the grid
                    // raises Loaded again.
                    page.othersGridView.Loaded -= page.OnMediaLoadedAsync;
                }
                else
                {
                    delayAwaiter = DelayAwaiter;
                    DelayAwaiter = default(TaskAwaiter);
                    state = -1;
                    State = -1;
                    delayAwaiter.GetResult();
                }
                // Same stop rules as the media poll: a found viewer, a missing grid or a refresh
                // request ends the loop.
                while (page.othersScrollViewer == null && page.othersGridView != null && !page.isRefreshRequested)
                {
                    page.othersScrollViewer = page.othersGridView?.FindDescendant<ScrollViewer>();
                    delayAwaiter = Task.Delay(100).GetAwaiter();
                    if (!delayAwaiter.IsCompleted)
                    {
                        state = 0;
                        State = 0;
                        DelayAwaiter = delayAwaiter;
                        Builder.AwaitUnsafeOnCompleted(ref delayAwaiter, ref this);
                        return;
                    }
                    delayAwaiter.GetResult();
                }
                if (page.othersScrollViewer != null)
                {
                    // The page's "other" scroll and visibility handlers are attached only when a
                    // viewer was found.
                    page.othersScrollViewer.ViewChanged += page.OnOtherScrollViewerViewChanged;
                    page.othersScrollViewer.RegisterPropertyChangedCallback(ScrollViewer.ComputedVerticalScrollBarVisibilityProperty, new DependencyPropertyChangedCallback(page.OnOtherScrollBarVisibilityChanged));
                    if (page.othersScrollViewer.ComputedHorizontalScrollBarVisibility == Microsoft.UI.Xaml.Visibility.Collapsed)
                    {
                        // A collapsed horizontal bar triggers an immediate call with null args, so
                        // the handler runs once before any scrolling.
                        page.OnOtherScrollViewerViewChanged(page.othersScrollViewer, null);
                    }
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
        void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
        {
            Builder.SetStateMachine(stateMachine);
        }
    }

    /// <summary>
    /// Searches media type 1 for one page of results and sets the others-list pending flag from the
    /// result.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    private struct OthersMediaTypeSearch : IAsyncStateMachine
    {
        public int State;

        public AsyncTaskMethodBuilder<bool> Builder;

        public SearchVideoPage Page;

        public int Offset;

        public int Limit;

        private TaskAwaiter<(bool, int)> SearchAwaiter;

        void IAsyncStateMachine.MoveNext()
        {
            int state = State;
            SearchVideoPage page = Page;
            bool result;
            try
            {
                TaskAwaiter<(bool, int)> searchAwaiter;
                if (state != 0)
                {
                    // isOthersLoadStarted brackets the search the same way the media flag does.
                    page.isOthersLoadStarted = true;
                    int[] mediaTypes = new int[1] { 1 };
                    searchAwaiter = page.SearchVideosByMediaTypeAsync(mediaTypes, Offset, Limit).GetAwaiter();
                    if (!searchAwaiter.IsCompleted)
                    {
                        state = 0;
                        State = 0;
                        SearchAwaiter = searchAwaiter;
                        Builder.AwaitUnsafeOnCompleted(ref searchAwaiter, ref this);
                        return;
                    }
                }
                else
                {
                    searchAwaiter = SearchAwaiter;
                    SearchAwaiter = default(TaskAwaiter<(bool, int)>);
                    state = -1;
                    State = -1;
                }
                (bool flag, int item) = searchAwaiter.GetResult();
                // Pending is set for (true, n) when ImagesOfOthers holds at least n items, and
                // also for (false, 0); for example (false, 5) leaves it unchanged.
                if ((flag && page.ImagesOfOthers.Count >= item) || (!flag && item == 0))
                {
                    page.isOthersLoadPending = true;
                }
                page.isOthersLoadStarted = false;
                // RefreshWhenSecondChecked is queued on the dispatcher, so it runs later, not
                // inside this call.
                UIDispatcher.TryEnqueue(DispatcherQueuePriority.Normal, new DispatcherQueueHandler(page.RefreshWhenSecondChecked));
                result = flag;
            }
            catch (Exception exception)
            {
                State = -2;
                Builder.SetException(exception);
                return;
            }
            State = -2;
            Builder.SetResult(result);
        }

        [DebuggerHidden]
        void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
        {
            Builder.SetStateMachine(stateMachine);
        }
    }

    /// <summary>
    /// Loaded handler body for one Zspace grid: it finds the grid's info record through
    /// DataContext, polls for the grid's ScrollViewer and attaches the Zspace scroll handlers to
    /// it.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    private struct ZspaceLoadStateMachine : IAsyncStateMachine
    {
        public int State;

        public AsyncVoidMethodBuilder Builder;

        public object GridSource;

        public SearchVideoPage Page;

        private GridView ScrollGrid;

        private SearchZspaceRelatedInfo CurrentZspaceInfo;

        private TaskAwaiter DelayAwaiter;

        void IAsyncStateMachine.MoveNext()
        {
            int state = State;
            SearchVideoPage page = Page;
            try
            {
                TaskAwaiter delayAwaiter;
                if (state != 0)
                {
                    // A sender that is not a GridView leaves ScrollGrid null, and the machine
                    // finishes without doing anything.
                    ScrollGrid = GridSource as GridView;
                    if (ScrollGrid != null)
                    {
                        // Only a grid that really raised the event is detached from the handler;
                        // other Zspace grids stay subscribed until their own Loaded event fires.
                        ScrollGrid.Loaded -= page.OnZspaceLoadedAsync;
                        object dataContext = ScrollGrid.DataContext;
                        // A DataContext that is not a SearchZspaceRelatedInfo leaves
                        // CurrentZspaceInfo null, which skips the polling below.
                        CurrentZspaceInfo = dataContext as SearchZspaceRelatedInfo;
                    }
                }
                else
                {
                    // On resume, ScrollGrid and CurrentZspaceInfo are still in their fields from
                    // the first run, so the cast is not repeated.
                    delayAwaiter = DelayAwaiter;
                    DelayAwaiter = default(TaskAwaiter);
                    state = -1;
                    State = -1;
                    delayAwaiter.GetResult();
                }
                if (ScrollGrid != null && CurrentZspaceInfo != null)
                {
                    // The viewer is stored on the info record instead of the page, so each Zspace
                    // grid keeps its own viewer.
                    while (CurrentZspaceInfo._searchZspaceScrollViewer == null && ScrollGrid != null && !page.isRefreshRequested)
                    {
                        CurrentZspaceInfo._searchZspaceScrollViewer = ScrollGrid?.FindDescendant<ScrollViewer>();
                        delayAwaiter = Task.Delay(100).GetAwaiter();
                        if (!delayAwaiter.IsCompleted)
                        {
                            state = 0;
                            State = 0;
                            DelayAwaiter = delayAwaiter;
                            Builder.AwaitUnsafeOnCompleted(ref delayAwaiter, ref this);
                            return;
                        }
                        delayAwaiter.GetResult();
                    }
                    if (CurrentZspaceInfo._searchZspaceScrollViewer != null)
                    {
                        // Setting Tag links this viewer back to its info record, since the viewer
                        // is the sender passed to the shared handlers.
                        CurrentZspaceInfo._searchZspaceScrollViewer.Tag = CurrentZspaceInfo;
                        CurrentZspaceInfo._searchZspaceScrollViewer.ViewChanged += page.OnZspaceScrollViewerViewChanged;
                        CurrentZspaceInfo._searchZspaceScrollViewer.RegisterPropertyChangedCallback(ScrollViewer.ComputedVerticalScrollBarVisibilityProperty, new DependencyPropertyChangedCallback(page.OnZspaceScrollBarVisibilityChanged));
                        if (CurrentZspaceInfo._searchZspaceScrollViewer.ComputedHorizontalScrollBarVisibility == Microsoft.UI.Xaml.Visibility.Collapsed)
                        {
                            // With the horizontal bar collapsed, the view-changed handler runs
                            // immediately for this viewer with null args.
                            page.OnZspaceScrollViewerViewChanged(CurrentZspaceInfo._searchZspaceScrollViewer, null);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                State = -2;
                // Both exits clear the grid and info fields so the finished machine holds no UI or
                // record references.
                ScrollGrid = null;
                CurrentZspaceInfo = null;
                Builder.SetException(exception);
                return;
            }
            State = -2;
            ScrollGrid = null;
            CurrentZspaceInfo = null;
            Builder.SetResult();
        }

        [DebuggerHidden]
        void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
        {
            Builder.SetStateMachine(stateMachine);
        }
    }

    /// <summary>
    /// Zspace counterpart of the Jellyfin credential loader, with the same state numbering, reverse
    /// walk and enumerator rule, but Zspace credentials and handlers and grids added to
    /// othersOverlayGrid.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    private struct SearchZspaceVideoStateMachine : IAsyncStateMachine
    {
        public int State;

        public AsyncTaskMethodBuilder<bool> Builder;

        public SearchVideoPage Page;

        private ZspaceClosure ZspaceClosure;

        private TaskAwaiter<IList<NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials>> CredentialsAwaiter;

        private IEnumerator<NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials> CredentialsEnumerator;

        private NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials CurrentCredential;

        private TaskAwaiter<string> UserNameAwaiter;

        void IAsyncStateMachine.MoveNext()
        {
            int state = State;
            SearchVideoPage page = Page;
            bool result;
            try
            {
                if (state != 1)
                {
                    TaskAwaiter<IList<NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials>> credentialsAwaiter;
                    if (state != 0)
                    {
                        credentialsAwaiter = NetDiskHelper.GetZspaceCredentialsAsync().GetAwaiter();
                        if (!credentialsAwaiter.IsCompleted)
                        {
                            state = 0;
                            State = 0;
                            CredentialsAwaiter = credentialsAwaiter;
                            Builder.AwaitUnsafeOnCompleted(ref credentialsAwaiter, ref this);
                            return;
                        }
                    }
                    else
                    {
                        credentialsAwaiter = CredentialsAwaiter;
                        CredentialsAwaiter = default(TaskAwaiter<IList<NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials>>);
                        state = -1;
                        State = -1;
                    }
                    IList<NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials> source = credentialsAwaiter.GetResult();
                    // Reversal and null handling match the Jellyfin path: [A, B] is handled as B
                    // then A, and null means no iterations.
                    IEnumerable<NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials> enumerable = ((source != null) ? Enumerable.Reverse(source) : null);
                    if (enumerable == null)
                    {
                        enumerable = Enumerable.Empty<NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials>();
                    }
                    CredentialsEnumerator = enumerable.GetEnumerator();
                }
                try
                {
                    while (true)
                    {
                        TaskAwaiter<string> userNameAwaiter;
                        if (state == 1)
                        {
                            userNameAwaiter = UserNameAwaiter;
                            UserNameAwaiter = default(TaskAwaiter<string>);
                            state = -1;
                            State = -1;
                        }
                        else
                        {
                            if (!CredentialsEnumerator.MoveNext())
                            {
                                break;
                            }
                            CurrentCredential = CredentialsEnumerator.Current;
                            ZspaceClosure = new ZspaceClosure();
                            ZspaceClosure.Page = page;
                            // The lookup passes StringPool.Sw() together with zspace_user_id, not
                            // the Jellyfin user_id field.
                            userNameAwaiter = NetDiskHelper.GetNetDiskUserName(global::Resources.StringPool.Sw(), CurrentCredential.zspace_user_id).GetAwaiter();
                            if (!userNameAwaiter.IsCompleted)
                            {
                                state = 1;
                                State = 1;
                                UserNameAwaiter = userNameAwaiter;
                                Builder.AwaitUnsafeOnCompleted(ref userNameAwaiter, ref this);
                                return;
                            }
                        }
                        string userName = userNameAwaiter.GetResult();
                        RadioButton radioButton = new RadioButton
                        {
                            GroupName = global::Resources.StringPool.XW(),
                            Style = (Style)page.Resources[global::Resources.StringPool.Xw()],
                            Content = userName,
                            Tag = userName
                        };
                        radioButton.Checked += page.OnZspaceRadioChecked;
                        page.InsertRadioButton(radioButton);
                        ZspaceClosure.Info = new SearchZspaceRelatedInfo(CurrentCredential, radioButton, (int)page.Resources[global::Resources.StringPool.nZ()]);
                        page.SearchZspaceRelatedInfoList.Add(ZspaceClosure.Info);
                        ((Panel)page.othersOverlayGrid).Children.Add((UIElement)page.CreateItemsGridView(ZspaceClosure.Info.ImagesOfZspace, global::Resources.StringPool.Xy(), ZspaceClosure.Info.ZspaceRadioButton, new TypedEventHandler<ListViewBase, ContainerContentChangingEventArgs>(page.OnBackdropItemChanging), new ItemClickEventHandler(page.OpenZspaceVideoDetail), new RoutedEventHandler(page.OnZspaceLoadedAsync), ZspaceClosure.Info));
                        radioButton.Tag = ZspaceClosure.Info;
                        ZspaceClosure.Info._SearchZspaceVideosTokenSource = new CancellationTokenSource();
                        // The query runs on the thread pool under its own token source, and the
                        // task is stored on the info record rather than awaited.
                        ZspaceClosure.Info._SearchZspaceVideosTask = Task.Run(new Func<Task>(ZspaceClosure.QueryZspaceVideosAsync), ZspaceClosure.Info._SearchZspaceVideosTokenSource.Token);
                        ZspaceClosure = null;
                        CurrentCredential = null;
                    }
                }
                finally
                {
                    // The enumerator survives the suspension at the user-name await because state
                    // is 1 there; it is disposed only when the loop ends or an exception leaves
                    // it.
                    if (state < 0 && CredentialsEnumerator != null)
                    {
                        CredentialsEnumerator.Dispose();
                    }
                }
                CredentialsEnumerator = null;
                result = true;
            }
            catch (Exception exception)
            {
                State = -2;
                Builder.SetException(exception);
                return;
            }
            State = -2;
            Builder.SetResult(result);
        }

        [DebuggerHidden]
        void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
        {
            Builder.SetStateMachine(stateMachine);
        }
    }

}
