/*
 * Runs the player window's page: its constructor takes the view model from the service container
 * and creates a timer manager on the page's DispatcherQueue. Loaded registers the event handlers
 * and shows the controls. Unloaded detaches the view model subscription and disposes the timers
 * and player parts. A change of PickerType opens the audio or subtitle picker page in PickerFrame
 * after a short delay, or collapses the frame. Pointer enter and exit on the picker cancel or
 * schedule a hide message.
 */
using System.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.WinUI;
using Evtavo.Messages;
using Evtavo.ViewModels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;

namespace Evtavo.Views;

/// <summary>
/// The page of the player window: the video, the controls, the buffering ring, the track pickers
/// and the player's toasts.
/// </summary>
public sealed partial class PlayerPage : Page
{
    /// <summary>
    /// Both delays are used with Debounce, so a repeated call within the delay restarts the wait.
    /// For example, moving out of and back into the picker within 600 ms keeps it open.
    /// </summary>
    private static readonly TimeSpan PickerOpenDelay = TimeSpan.FromMilliseconds(100);
    private static readonly TimeSpan PickerHideDelay = TimeSpan.FromMilliseconds(600);

    private readonly PlayerPageTimerManager _timerManager;
    private readonly PlayerPageEventHandlers _eventHandlers;

    internal PlayerPageViewModel ViewModel { get; }

    public PlayerPage()
    {
        ViewModel = App.GetService<PlayerPageViewModel>();
        DataContext = ViewModel;
        InitializeComponent();
        _timerManager = new PlayerPageTimerManager(DispatcherQueue);
        _eventHandlers = new PlayerPageEventHandlers(this, ViewModel);
        // This subscription is detached again in OnUnloaded.
        ViewModel.PropertyChanged += OnViewModelPropertyChanged;
        Loaded += OnLoaded;
        Unloaded += OnUnloaded;
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        _eventHandlers.RegisterEventHandlers();
        ViewModel.ShowControls();
    }

    private void OnUnloaded(object sender, RoutedEventArgs e)
    {
        ViewModel.PropertyChanged -= OnViewModelPropertyChanged;
        _eventHandlers.UnRegisterEventHandlers();
        _timerManager.Dispose();
        _PlayerControls.Dispose();
        _PlayerElement.Dispose();
    }

    private void OnPagePointerMoved(object sender, PointerRoutedEventArgs e) => ViewModel.ShowControls();

    private void OnViewModelPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName != nameof(PlayerPageViewModel.PickerType))
        {
            return;
        }
        // Any picker change cancels a pending hide, so a hide queued for the old picker does not
        // close the new one.
        _timerManager.DelayHideAudioTrackSubtitlePickerTimer.Stop();
        var pageType = ViewModel.PickerType switch
        {
            AudioTrackSubtitlePickerType.TYPE_AUDIOTRACK => typeof(AudioTrackPickerPage),
            AudioTrackSubtitlePickerType.TYPE_SUBTITLETRACK => typeof(SubtitleTrackPickerPage),
            _ => null
        };
        // Any PickerType other than the two track types collapses the frame at once, without the
        // open delay.
        if (pageType is null)
        {
            PickerFrame.Visibility = Visibility.Collapsed;
            return;
        }
        // The picker opens after the button's focus change has settled.
        _timerManager.DelayFlyoutOpenTimer.Debounce(() =>
        {
            PickerFrame.Navigate(pageType);
            PickerFrame.Visibility = Visibility.Visible;
        }, PickerOpenDelay);
    }

    /// <summary>
    /// Re-entering the picker within PickerHideDelay cancels the hide that OnPickerPointerExited
    /// queued.
    /// </summary>
    private void OnPickerPointerEntered(object sender, PointerRoutedEventArgs e) =>
        _timerManager.DelayHideAudioTrackSubtitlePickerTimer.Stop();

    /// <summary>The picker closes a moment after the pointer leaves it.</summary>
    private void OnPickerPointerExited(object sender, PointerRoutedEventArgs e) =>
        _timerManager.DelayHideAudioTrackSubtitlePickerTimer.Debounce(() =>
            WeakReferenceMessenger.Default.Send(new ShowAudioTrackSubtitlePickerMessage(AudioTrackSubtitlePickerShowType.SW_HIDE)), PickerHideDelay);
}
