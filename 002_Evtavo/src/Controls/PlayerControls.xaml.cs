using System;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Evtavo.Controls.Managers;
using Evtavo.ViewModels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;

namespace Evtavo.Controls;

/// <summary>
/// A custom control containing the playback controls for the app. 
/// </summary>
public sealed partial class PlayerControls : IDisposable
{
    internal PlayerControlsViewModel ViewModel { get; }

    private readonly PlaybackSpeedManager _playbackSpeedManager;
    private readonly AspectRatioManager _aspectRatioManager;
    private readonly MenuManager _menuManager;
    private readonly PlayerControlsUIStateManager _uiStateManager;

    private bool _isDisposed;

    /// <summary>
    /// Constructs the control's UI and initializes some values.
    /// </summary>
    public PlayerControls()
    {
        InitializeComponent();
        ViewModel = App.GetService<PlayerControlsViewModel>();

        _playbackSpeedManager = new PlaybackSpeedManager(ViewModel, this);
        _aspectRatioManager = new AspectRatioManager(ViewModel);
        _menuManager = new MenuManager(this);
        _uiStateManager = new PlayerControlsUIStateManager(ViewModel, this);

        InitializeUIState();
    }

    private void InitializeUIState()
    {
        // NormalQualityItem is the 1x speed item, so 1x starts checked before any speed change
        // reaches the OneWay binding.
        NormalQualityItem.IsChecked = true;
        
        ViewModel.PropertyChanged += OnViewModelPropertyChanged;
    }

    private void OnViewModelPropertyChanged(object? sender, global::System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(PlayerControlsViewModel.CurrentResolution))
        {
            // The resolution flyout declares no items in XAML, so its checkmarks are set here. An
            // item is checked only when its text equals CurrentResolution, which leaves at most
            // one text match checked; a null resolution leaves all unchecked.
            var menuFlyout = (MenuFlyout)Resources["ResolutionFlyoutMenu"];
            var items = menuFlyout?.Items ?? Enumerable.Empty<MenuFlyoutItemBase>();
            foreach (var item in items)
            {
                if (item is ToggleMenuFlyoutItem toggleItem)
                {
                    toggleItem.IsChecked = toggleItem.Text?.ToString() == ViewModel.CurrentResolution;
                }
            }
        }
    }

    public void PlaybackSpeedPlayerMenuOpened(object sender, object e)
    {
    }

    public void FocusPrimaryButton(FocusState value = FocusState.Programmatic)
    {
    }

    /// <summary>
    /// Show a picker allowing the user to change currently selected audio track.
    /// </summary>
    [RelayCommand]
    public async void ShowAudioTrackPicker()
    {
        _uiStateManager.FocusPrimaryButton();
        // Moving focus to the primary button first lets the button that opened the picker lose
        // focus; the 20 ms delay lets that focus change reach the UI before the picker shows.
        // Async void means an exception from the view model command is not returned to any caller.
        await Task.Delay(20); // Give it time for the UI to notice it lost focus.
        ViewModel.ShowAudioTrackPickerCommand.Execute(null);
    }

    /// <summary>
    /// Show a picker allowing the user to change currently selected subtitle track.
    /// </summary>
    [RelayCommand]
    public async void ShowSubtitleTrackPicker()
    {
        _uiStateManager.FocusPrimaryButton();
        await Task.Delay(20); // Give it time for the UI to notice it lost focus.
        ViewModel.ShowSubtitleTrackPickerCommand.Execute(null);
    }

    /// <summary>
    /// Gets a string to display for the given playback speed.
    /// </summary>
    public string GetPlaybackSpeedString(double playbackSpeed) => 
        _playbackSpeedManager.GetPlaybackSpeedString(playbackSpeed);

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The flag is set only when isDisposing is true, so a call with false does nothing.
    /// </summary>
    private void Dispose(bool isDisposing)
    {
        // Dispose runs only once, clearing the menu cache on the first explicit call. The view
        // model handler is left attached.
        if (!_isDisposed && isDisposing)
        {
            _menuManager?.ClearCache();
            _isDisposed = true;
        }
    }
}
