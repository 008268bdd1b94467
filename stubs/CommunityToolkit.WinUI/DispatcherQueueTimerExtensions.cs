// Stand-in for the CommunityToolkit.WinUI package (not served): DispatcherQueueTimer.Debounce.
using System.Runtime.CompilerServices;
using Microsoft.UI.Dispatching;

namespace CommunityToolkit.WinUI;

public static class DispatcherQueueTimerExtensions
{
    private static readonly ConditionalWeakTable<DispatcherQueueTimer, Action> PendingActions = new();

    /// <summary>
    /// Runs <paramref name="action"/> once <paramref name="interval"/> has passed with no further
    /// call; each call restarts the wait and replaces the pending action. With
    /// <paramref name="runOnFirstCall"/> the action runs at once on a call made while the timer is
    /// idle, and calls within the interval after it are dropped.
    /// </summary>
    public static void Debounce(this DispatcherQueueTimer timer, Action action, TimeSpan interval, bool runOnFirstCall = false)
    {
        var wasRunning = timer.IsRunning;
        timer.Stop();
        timer.Tick -= OnTick;
        timer.Interval = interval;
        timer.IsRepeating = false;

        if (runOnFirstCall)
        {
            PendingActions.Remove(timer);
        }
        else
        {
            PendingActions.AddOrUpdate(timer, action);
        }
        timer.Tick += OnTick;
        timer.Start();

        if (runOnFirstCall && !wasRunning)
        {
            action();
        }
    }

    private static void OnTick(DispatcherQueueTimer sender, object args)
    {
        sender.Tick -= OnTick;
        sender.Stop();
        if (PendingActions.TryGetValue(sender, out var action))
        {
            PendingActions.Remove(sender);
            action();
        }
    }
}
