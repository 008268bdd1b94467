using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Evtavo.Messages;
using Microsoft.UI.Dispatching;

namespace Evtavo.ViewModels;

/// <summary>
/// Shows the toasts of one kind (player or main window) for a few seconds each.
/// </summary>
public sealed partial class ToastNotifyViewModel : ObservableRecipient, IRecipient<UpdateToastMessage>
{
    private static readonly TimeSpan ShowDuration = TimeSpan.FromSeconds(3);

    private readonly DispatcherQueue? _dispatcherQueue = DispatcherQueue.GetForCurrentThread();
    private CancellationTokenSource? _closeCts;

    [ObservableProperty] private bool _isOpen;

    [ObservableProperty] private string _message = string.Empty;

    public bool IsPlayerToast { get; set; }

    public ToastNotifyViewModel()
    {
        IsActive = true;
    }

    public void Receive(UpdateToastMessage message)
    {
        if (message.IsPlayerToast != IsPlayerToast || string.IsNullOrEmpty(message.Message))
        {
            return;
        }

        _dispatcherQueue?.TryEnqueue(async () =>
        {
            _closeCts?.Cancel();
            var cts = _closeCts = new CancellationTokenSource();
            try
            {
                // The delay lets a burst of updates (volume steps, seeks) show only the last one.
                await Task.Delay(Math.Max(0, message.millisecondsDelay), cts.Token);
                Message = message.Message;
                IsOpen = true;
                await Task.Delay(ShowDuration, cts.Token);
                IsOpen = false;
            }
            catch (TaskCanceledException)
            {
            }
        });
    }
}
