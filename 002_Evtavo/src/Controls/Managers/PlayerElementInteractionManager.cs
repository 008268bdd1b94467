using Microsoft.UI.Dispatching;
using CommunityToolkit.WinUI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Input;
using CommunityToolkit.Mvvm.Messaging;
using Evtavo.Enums;
using Evtavo.Configuration;
using Evtavo.Messages;
using Evtavo.Helpers;
using Evtavo.Utils;
using Evtavo.ViewModels;

namespace Evtavo.Controls.Managers;

/// <summary>
/// Manages user interactions including tap detection, double-click handling, and wheel events
/// </summary>
public class PlayerElementInteractionManager
{
    private readonly PlayerElementViewModel _viewModel;
    private readonly PlayerElement _playerElement;
    private readonly DispatcherQueueTimer _tapTimer;

    public PlayerElementInteractionManager(PlayerElementViewModel viewModel, PlayerElement playerElement)
    {
        _viewModel = viewModel;
        _playerElement = playerElement;
        // The timer is bound to the dispatcher of the constructing thread, so the manager must be
        // created on the UI thread.
        _tapTimer = DispatcherQueue.GetForCurrentThread().CreateTimer();
    }

    /// <summary>
    /// Handles single tap gesture with double-click detection
    /// </summary>
    public void HandleTap()
    {
        if (_viewModel.MediaVlcPlayer?.CurPlaybackItem == null)
        {
            return;
        }

        // If timer is running, this is a double-click
        if (_tapTimer.IsRunning)
        {
            _tapTimer.Stop();
            return;
        }

        // Check if the audio track / subtitle picker is visible
        bool areUIControlsVisible = WeakReferenceMessenger.Default.Send<IsAudioTrackSubtitlePickerVisibleMessage>().Response;
        // With leading false, the toggle fires only after the delay passes with no second tap.
        _tapTimer.Debounce(() =>
        {
            if (!areUIControlsVisible)
            {
                WeakReferenceMessenger.Default.Send(new TogglePausePlayMessage());
            }
        }, PlayerElementConfiguration.DoubleClickDetectionDelay, false);
    }

    /// <summary>
    /// Handles mouse wheel events for volume control
    /// </summary>
    public void HandlePointerWheel(object sender, PointerRoutedEventArgs e)
    {
        // Any positive wheel delta is one step up and anything else, zero included, is one step
        // down; wheel speed does not scale the step.
        var delta = e.GetCurrentPoint((UIElement)e.OriginalSource).Properties.MouseWheelDelta > 0 
            ? PlayerElementConfiguration.VolumeChangeStepSize 
            : -PlayerElementConfiguration.VolumeChangeStepSize;
        // The reply carries the resulting volume, which is cast to int for the status text; the
        // null-forgiving operator assumes some recipient always replies.
        var newVol = (int)WeakReferenceMessenger.Default.Send<ChangeVolumesRequestMessage>(new ChangeVolumesRequestMessage(delta, isOffset: true))!;
        var updateMessageToFormat = StringResourceType.VolumeChangeStatusMessage.GetFormateString(newVol);
        WeakReferenceMessenger.Default.Send(new UpdateToastMessage(updateMessageToFormat, 0, true));
    }

    /// <summary>
    /// Clean up resources
    /// </summary>
    public void Dispose()
    {
        _tapTimer?.Stop();
    }
}
