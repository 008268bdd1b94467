using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using CommunityToolkit.Mvvm.Messaging;
using Evtavo.Enums;
using Evtavo.Configuration;
using Evtavo.Helpers;
using Evtavo.Messages;
using Evtavo.Models;

namespace Evtavo.Controls.Managers;

/// <summary>
/// Manages user interactions such as pointer events, wheel scrolling, and seeking
/// </summary>
public class SeekBarInteractionManager : IDisposable
{
    private readonly SeekBarMediaManager _mediaManager;
    private bool _disposedValue;

    public SeekBarInteractionManager(SeekBarMediaManager mediaManager)
    {
        _mediaManager = mediaManager;
    }

    /// <summary>
    /// Handles pointer wheel changes for fine-grained seeking
    /// </summary>
    public void HandlePointerWheelChanged(double pointerWheelDelta)
    {
        // Wheel seeking is ignored entirely while the media is not seekable.
        if (!_mediaManager.IsSeekable)
        {
            return;
        }

        double deltaMs = SeekBarConfiguration.DefaultWheelSeekStep;
        // The step is added in milliseconds to the current time; with a step of 5000 and a time of
        // 12000, scrolling up targets 17000 and down targets 7000.
        var timePos = TimeSpan.FromMilliseconds((pointerWheelDelta > 0 ? deltaMs : -deltaMs) + _mediaManager.Time);
        
        // The return value is compared with the target to show how far the position actually
        // moved.
        var moved = _mediaManager.UpdatePosition(timePos, true);
        var ms = timePos - moved;
        // Only a positive difference gets an explicit plus; a negative one carries its own minus
        // from formatting.
        var pre = ms > TimeSpan.Zero ? "+" : string.Empty;
        var tip = $"{pre}{Humanizer.ToDuration(ms)}";
        // The toast reads target / total (difference), for example 0:17 / 1:30 (+0:05).
        var message = $@"{Humanizer.ToDuration(timePos)} / {Humanizer.ToDuration(TimeSpan.FromMilliseconds(_mediaManager.Length))} ({tip})";

        WeakReferenceMessenger.Default.Send(new UpdateToastMessage(message, 0, true));
    }

    /// <summary>
    /// Handles slider value changes through user interaction
    /// </summary>
    public void HandleSliderValueChanged(double oldValue, double newValue)
    {
        // The media manager decides whether a slider change is user-driven, so value changes made
        // by playback updates do not seek back.
        if (_mediaManager.ShouldUpdateFromSlider(newValue))
        {
            _mediaManager.UpdateTimeFromSlider(newValue);
        }
    }

    /// <summary>
    /// Handles manual time change requests from external sources
    /// </summary>
    public TimeSpan HandleTimeChangeRequest(TimeSpan position, bool debounce)
    {
        return _mediaManager.UpdatePosition(position, debounce);
    }

    /// <summary>
    /// Handles pointer press events on the seek bar
    /// </summary>
    public void HandlePointerPressed()
    {
        _mediaManager.OnSeekBarPointerEvent(true);
    }

    /// <summary>
    /// Handles pointer release events on the seek bar
    /// </summary>
    public void HandlePointerReleased()
    {
        _mediaManager.OnSeekBarPointerEvent(false);
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (!_disposedValue & disposing)
        {
            _disposedValue = true;
        }
    }
}
