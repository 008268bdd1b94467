using Microsoft.UI;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Windows.Media.Playback;
using CommunityToolkit.Mvvm.Messaging;
using Evtavo.Configuration;
using Evtavo.Messages;
using Evtavo.Models;
using Evtavo.Utils;
using Evtavo.ViewModels;

namespace Evtavo.Controls.Managers;

/// <summary>
/// Manages UI state transitions and visual feedback for the PlayerElement
/// </summary>
public class PlayerElementUIStateManager : IDisposable
{
    private readonly PlayerElementViewModel _viewModel;
    private readonly PlayerElement _playerElement;
    private bool _disposedValue;

    public PlayerElementUIStateManager(PlayerElementViewModel viewModel, PlayerElement playerElement)
    {
        _viewModel = viewModel;
        _playerElement = playerElement;
        
        RegisterMessages();
    }

    /// <summary>
    /// Registers for messages that require UI state updates
    /// </summary>
    private void RegisterMessages()
    {
        // The handler is empty, so toasts are received and ignored; the registration only ties
        // this instance to the messenger until Dispose.
        WeakReferenceMessenger.Default.Register<UpdateToastMessage>(this, (recipient, message) =>
        {

        });
    }

    /// <summary>
    /// Updates UI state based on media playback state changes
    /// </summary>
    public void UpdatePlaybackState(MediaPlaybackState state)
    {
        // Only four states are mapped; Stopped, None and other values fall through and change
        // nothing.
        switch (state)
        {
            case MediaPlaybackState.Playing:
                UpdateControlsForPlayState();
                break;
            case MediaPlaybackState.Paused:
                UpdateControlsForPauseState();
                break;
            case MediaPlaybackState.Buffering:
                UpdateControlsForBufferingState();
                break;
            case MediaPlaybackState.Opening:
                UpdateControlsForOpeningState();
                break;
        }
    }

    /// <summary>
    /// Updates controls visibility and state for playing
    /// </summary>
    private void UpdateControlsForPlayState()
    {
    }

    /// <summary>
    /// Updates controls visibility and state for paused state
    /// </summary>
    private void UpdateControlsForPauseState()
    {
    }

    /// <summary>
    /// Updates controls visibility and state for buffering state
    /// </summary>
    private void UpdateControlsForBufferingState()
    {
        // Buffering state - no specific UI changes needed currently
    }

    /// <summary>
    /// Updates controls visibility and state for opening state
    /// </summary>
    private void UpdateControlsForOpeningState()
    {
    }

    /// <summary>
    /// Updates UI state based on video size changes
    /// </summary>
    public void UpdateVideoSize(double width, double height)
    {
    }

    /// <summary>
    /// Shows error state in the UI
    /// </summary>
    public void ShowErrorMessage(string message)
    {
        // Errors reuse the toast channel with level 100 and the critical style, matching the media
        // manager's failure toast.
        WeakReferenceMessenger.Default.Send(new UpdateToastMessage(message, 100, isPlayerToast: true));
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        // The flag makes repeated Dispose calls harmless; UnregisterAll drops every message this
        // instance registered.
        if (!_disposedValue & disposing)
        {
            // Unregister all messages
            WeakReferenceMessenger.Default.UnregisterAll(this);
            
            _disposedValue = true;
        }
    }
}
