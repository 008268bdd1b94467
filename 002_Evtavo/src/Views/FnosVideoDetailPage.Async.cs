using System.Runtime.CompilerServices;
using CommunityToolkit.Mvvm.Input;
using Evtavo.Helpers;
using Evtavo.ViewModels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using static Evtavo.Helpers.EmbyRecord;
using static Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES;

namespace Evtavo.Views;

/// <summary>
/// The entry points of the page's asynchronous steps, whose bodies (EpisodeSelection, StateMachines) are written out as
/// state machines: each one starts its state machine as an async method would.
/// </summary>
public sealed partial class FnosVideoDetailPage
{
    private partial struct NavigatedToStateMachine
    {
        public int State;

        public AsyncVoidMethodBuilder Builder;

        public FnosVideoDetailPage Page;

        public NavigationEventArgs NavArgs;

        private TaskAwaiter<bool> Awaiter;
    }

    protected override void OnNavigatedTo(NavigationEventArgs e)
    {
        var stateMachine = new NavigatedToStateMachine { Builder = AsyncVoidMethodBuilder.Create(), Page = this, NavArgs = e, State = -1 };
        stateMachine.Builder.Start(ref stateMachine);
    }

    private void HandleNavigatedTo(NavigationEventArgs e) => base.OnNavigatedTo(e);

    /// <summary>Plays the film, or the selected episode with the rest of the series queued behind it.</summary>
    private Task LoadVideoDetailAsync()
    {
        var stateMachine = new EpisodeLoadState { Builder = AsyncTaskMethodBuilder.Create(), Page = this, State = -1 };
        stateMachine.Builder.Start(ref stateMachine);
        return stateMachine.Builder.Task;
    }

    private void OnPlayButtonClick(object sender, RoutedEventArgs e)
    {
        var stateMachine = new PageLoadedStateMachine { Builder = AsyncVoidMethodBuilder.Create(), Page = this, State = -1 };
        stateMachine.Builder.Start(ref stateMachine);
    }

    private void OnEpisodeSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var stateMachine = new EpisodeSelectionAsyncState { Builder = AsyncVoidMethodBuilder.Create(), Page = this, State = -1 };
        stateMachine.Builder.Start(ref stateMachine);
    }

    /// <summary>The season menu's command: switches to the season of the chosen menu item.</summary>
    [RelayCommand]
    private Task SetSeasonContextMenuItemSelect(int seasonIndex)
    {
        var stateMachine = new PlayEpisodeStateMachine { Builder = AsyncTaskMethodBuilder.Create(), Page = this, SeasonIndex = seasonIndex, State = -1 };
        stateMachine.Builder.Start(ref stateMachine);
        return stateMachine.Builder.Task;
    }

    /// <summary>Queues the episodes of every season in the player, around the one that plays.</summary>
    public static Task SetFnosPlayListQueueToPlayer(Fnos_credentials credentials, MediaViewModel currentViewModel, IList<EmbyTVSeriesEpisodeInfo> episodes)
    {
        var stateMachine = new PlayQueueBuildState { Builder = AsyncTaskMethodBuilder.Create(), Credentials = credentials, CurrentViewModel = currentViewModel, Episodes = episodes, State = -1 };
        stateMachine.Builder.Start(ref stateMachine);
        return stateMachine.Builder.Task;
    }
}
