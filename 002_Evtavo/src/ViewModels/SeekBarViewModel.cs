/*
 * Drives a playback seek bar by relaying between the UI, the messenger and three helper managers.
 * Media player changes arrive as messages and go to the media manager. Its length, time and
 * seekability events are copied into bindable properties. Slider, wheel and pointer input, plus
 * position requests, go through the interaction manager, which returns the time to reply with.
 * Dispose tears the managers down once and stops message delivery.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls.Primitives;
using CommunityToolkit.Mvvm.Input;
using Evtavo.Controls.Managers;
using Evtavo.Core.Contracts.Services;
using Evtavo.Helpers;
using Evtavo.Messages;
using Evtavo.Models;
using System;
using CommunityToolkit.Mvvm.Messaging.Messages;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml.Media;
using Evtavo.Services;
using Resources;

namespace Evtavo.ViewModels;

public sealed partial class SeekBarViewModel : ObservableRecipient, IDisposable,
    IRecipient<VLCMediaPlayerChangedMessage>, IRecipient<ChangePositionRequestMessage>
{
    /// <summary>
    /// The service is injected. The three managers are created and owned here and are released in
    /// Dispose.
    /// </summary>
    private readonly SeekBarService _seekBarService;
    private readonly SeekBarTimerManager _timerManager;
    private readonly SeekBarMediaManager _mediaManager;
    private readonly SeekBarInteractionManager _interactionManager;

    private const string EmptyTimeText = "--:--:--";

    [ObservableProperty]
    private bool _isSeekable;

    [ObservableProperty]
    private bool _isShouldShowPreview;

    /// <summary>
    /// Changing Time also raises a change notice for TimeDisplay.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(TimeDisplay))]
    private double _time;

    /// <summary>
    /// Both display strings test Length &gt; 0, so a change to Length notifies both of them.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(TimeDisplay))]
    [NotifyPropertyChangedFor(nameof(LengthDisplay))]
    private double _length;

    private bool _disposed;

    private readonly object _disposeLock = new object();

    /// <summary>
    /// With Length 0 or less, both texts fall back to StringPool.Pr() rather than formatting Time.
    /// </summary>
    public string TimeDisplay => Length > 0
        ? Humanizer.ToDuration3(Humanizer.ToTimeSpan(Time))
        : StringPool.Pr();

    public string LengthDisplay => Length > 0
        ? Humanizer.ToDuration3(Humanizer.ToTimeSpan(Length))
        : StringPool.Pr();

    public Guid ClassUniqueId { get; private set; }

    /// <summary>
    /// Construction order matters: the timer manager must exist before the media manager that takes
    /// it, and the media manager before the interaction manager that wraps it. Events are hooked
    /// before IsActive is set to true, which registers this object for its IRecipient messages.
    /// </summary>
    public SeekBarViewModel(SeekBarService seekBarService)
    {
        _seekBarService = seekBarService;
        _timerManager = new SeekBarTimerManager();
        _mediaManager = new SeekBarMediaManager(_seekBarService, _timerManager);
        _interactionManager = new SeekBarInteractionManager(_mediaManager);
        _isShouldShowPreview = true;
        RegisterMediaEvents();
        IsActive = true;
        ClassUniqueId = Guid.NewGuid();
        App.GetService<DisposeCollectHelper>().AddDisposeObject(this, ClassUniqueId.ToString());
        LogService.Log($"{this} Created {ClassUniqueId}");
    }

    private void RegisterMediaEvents()
    {
        _mediaManager.LengthChanged += OnLengthChanged;
        _mediaManager.TimeChanged += OnTimeChanged;
        _mediaManager.IsSeekableChanged += OnIsSeekableChanged;
    }

    public void OnSeekBarSliderPointerWheelChanged(double pointerWheelDelta)
    {
        _interactionManager.HandlePointerWheelChanged(pointerWheelDelta);
    }

    public void OnSeekBarValueChanged(object sender, RangeBaseValueChangedEventArgs args)
    {
        _interactionManager.HandleSliderValueChanged(args.OldValue, args.NewValue);
    }

    /// <summary>
    /// Both press and release call HandlePointerPressed; a release then follows it with
    /// HandlePointerReleased.
    /// </summary>
    public void OnSeekBarPointerEvent(bool pressed)
    {
        _interactionManager.HandlePointerPressed();
        if (!pressed)
        {
            _interactionManager.HandlePointerReleased();
        }
    }

    public void Receive(VLCMediaPlayerChangedMessage message)
    {
        _mediaManager.AttachMediaPlayer(message.Value);
    }

    public void Receive(ChangePositionRequestMessage message)
    {
        // A request that another recipient already answered is left alone, and so is any request
        // that arrives after Dispose.
        if (_disposed || message.HasReceivedResponse)
        {
            return;
        }
        var newTime = _interactionManager.HandleTimeChangeRequest(message.NewPosition, message.Debounce);
        message.Reply(newTime);
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected void Dispose(bool disposing)
    {
        // The lock and the _disposed flag make repeated or concurrent calls tear down only once.
        // Setting IsActive to false then unregisters this object from the messenger.
        lock (_disposeLock)
        {
            if (!_disposed && disposing)
            {
                _mediaManager?.Dispose();
                _timerManager?.Dispose();
                _interactionManager?.Dispose();
                IsActive = false;
                LogService.Log($"{this}{StringPool.Pe()}{ClassUniqueId}");
                _disposed = true;
            }
        }
    }

    /// <summary>
    /// These handlers copy manager events into observable properties, which raises the bound change
    /// notifications.
    /// </summary>
    private void OnLengthChanged(object s, double e)
    {
        Length = e;
    }

    private void OnTimeChanged(object s, double e)
    {
        Time = e;
    }

    private void OnIsSeekableChanged(object s, bool e)
    {
        IsSeekable = e;
    }
}
