// Stand-in for the CommunityToolkit.WinUI package (not served): DispatcherQueue.EnqueueAsync, which
// runs a callback on the queue's thread and completes when it has run.
using Microsoft.UI.Dispatching;

namespace CommunityToolkit.WinUI;

public static class DispatcherQueueExtensions
{
    public static Task EnqueueAsync(this DispatcherQueue dispatcher, Action function, DispatcherQueuePriority priority = DispatcherQueuePriority.Normal)
        => dispatcher.EnqueueAsync<object?>(() => { function(); return null; }, priority);

    public static Task<T> EnqueueAsync<T>(this DispatcherQueue dispatcher, Func<T> function, DispatcherQueuePriority priority = DispatcherQueuePriority.Normal)
        => dispatcher.EnqueueAsync(() => Task.FromResult(function()), priority);

    public static Task EnqueueAsync(this DispatcherQueue dispatcher, Func<Task> function, DispatcherQueuePriority priority = DispatcherQueuePriority.Normal)
        => dispatcher.EnqueueAsync<object?>(async () => { await function(); return null; }, priority);

    /// <summary>
    /// Runs <paramref name="function"/> at once when called on the queue's thread, otherwise
    /// enqueues it; the task carries its result or exception.
    /// </summary>
    public static Task<T> EnqueueAsync<T>(this DispatcherQueue dispatcher, Func<Task<T>> function, DispatcherQueuePriority priority = DispatcherQueuePriority.Normal)
    {
        if (dispatcher.HasThreadAccess)
        {
            try
            {
                return function();
            }
            catch (Exception ex)
            {
                return Task.FromException<T>(ex);
            }
        }

        var tcs = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
        if (!dispatcher.TryEnqueue(priority, async () =>
        {
            try
            {
                tcs.SetResult(await function());
            }
            catch (Exception ex)
            {
                tcs.SetException(ex);
            }
        }))
        {
            tcs.SetException(new InvalidOperationException("Failed to enqueue the operation"));
        }
        return tcs.Task;
    }
}
