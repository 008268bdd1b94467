/*
 * Shows a time tooltip over a seek slider. The pointer's x position is turned by SeekBarService
 * into a normalized position and then a preview time, formatted as a duration, and the tooltip is
 * shifted sideways to follow the pointer. InitializeWithSlider must be called first, otherwise the
 * pointer handlers return early. Without SetThumb, the thumb width counts as 0. Entering schedules
 * opening through the timer manager, exiting hides the tooltip and removes it from the slider, and
 * ShouldShowPreview gates every open.
 */
using CommunityToolkit.WinUI;
using Evtavo.Configuration;
using Evtavo.Helpers;
using Evtavo.Services;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using System.Numerics;
using Windows.Foundation;

namespace Evtavo.Controls.Managers;

public class SeekBarPreviewManager : IDisposable
{
    private readonly SeekBarService _seekBarService;
    private readonly SeekBarTimerManager _timerManager;
    /// <summary>
    /// One tooltip is reused for the manager's lifetime. It is removed from the slider on exit and
    /// reattached on enter.
    /// </summary>
    private readonly ToolTip _previewToolTip;
    private Slider? _slider;
    private Thumb? _thumb;
    private bool _shouldShowPreview;
    private double _previewTime;
    private bool _disposed;

    public bool ShouldShowPreview
    {
        get => _shouldShowPreview;
        // Raises ShouldShowPreviewChanged only on an actual change. Setting false also hides the
        // tooltip and cancels its timer.
        set
        {
            if (_shouldShowPreview != value)
            {
                _shouldShowPreview = value;
                ShouldShowPreviewChanged?.Invoke(this, value);

                if (!value)
                {
                    HidePreview();
                }
            }
        }
    }

    public double PreviewTime
    {
        get => _previewTime;
        private set
        {
            // Changes of 0.1 ms or less are dropped and the old value is kept. For example,
            // 1000.05 after 1000 leaves 1000.
            if (Math.Abs(_previewTime - value) > 0.1)
            {
                _previewTime = value;
            }
        }
    }

    public event EventHandler<bool>? ShouldShowPreviewChanged;

    public SeekBarPreviewManager(SeekBarService seekBarService, SeekBarTimerManager timerManager)
    {
        _seekBarService = seekBarService;
        _timerManager = timerManager;

        _previewToolTip = new ToolTip
        {
            Padding = new Thickness(6, 3, 6, 5),
            FontSize = SeekBarConfiguration.PreviewTooltipFontSize,
            VerticalOffset = SeekBarConfiguration.PreviewTooltipVerticalOffset
        };

        _shouldShowPreview = true;
    }

    public void InitializeWithSlider(Slider slider)
    {
        _slider = slider;
        // An existing ToolTip on the slider is kept; the preview tooltip is set only when there is
        // none.
        if (ToolTipService.GetToolTip(_slider) is not ToolTip)
        {
            ToolTipService.SetToolTip(_slider, _previewToolTip);
        }
    }

    public void SetThumb(Thumb thumb)
    {
        _thumb = thumb;
    }

    public void OnPointerEntered()
    {
        if (_slider == null)
        {
            return;
        }

        var PlayerControlsParent = _slider.FindAscendant<PlayerControls>();
        if (PlayerControlsParent != null)
        {
            // Not show preview if PlayerControls is hidden
            if (PlayerControlsParent.Visibility == Visibility.Collapsed || PlayerControlsParent.Opacity == 0)
            {
                return;
            }
        }

        if (ToolTipService.GetToolTip(_slider) is not ToolTip)
        {
            ToolTipService.SetToolTip(_slider, _previewToolTip);
        }
        ShouldShowPreview = true;
        // The tooltip opens later through the timer. ShowPreviewTooltip rechecks
        // ShouldShowPreview, so leaving before it fires keeps it closed.
        _timerManager.SchedulePreviewTooltip(ShowPreviewTooltip);
    }

    public void OnPointerExited()
    {
        ShouldShowPreview = false;
        // Setting ShouldShowPreview false hides the tooltip only when it was true. This call also
        // covers the case where it was already false.
        HidePreview();
        
        // Remove ToolTip when pointer exits
        if (_slider != null)
        {
            ToolTipService.SetToolTip(_slider, null);
        }
    }

    public void OnPointerMoved(PointerRoutedEventArgs e, double lengthMs)
    {
        if (_slider == null)
        {
            return;
        }
        
        var position = e.GetCurrentPoint(_slider);

        UpdatePreviewLabel(position, lengthMs);
        
        // Shifts the tooltip by the pointer x minus half the slider width. For a 400-wide slider,
        // a pointer at 300 gives +100 and a pointer at 0 gives -200.
        var x = _slider.ActualWidth / 2;
        _previewToolTip.Translation = new Vector3((float)(-x + position.Position.X), 0, 0);
        
        // Only when the tooltip is already open, the pending open timer is cancelled and the
        // tooltip stays open at the new place.
        if (!ShouldShowPreview || !_previewToolTip.IsOpen) return;
        
        _timerManager.StopPreviewTooltip();
        _previewToolTip.IsOpen = true;
    }

    public void OnSizeChanged(SizeChangedEventArgs e)
    {
        // Keeps the tooltip's placement rectangle matched to the slider's current size.
        _previewToolTip.PlacementRect = new Rect(new Point(0, 0), e.NewSize);
    }

    /// <summary>
    /// True only when the pointer lies within the slider's rectangle, edges included.
    /// </summary>
    public bool CheckBounds(PointerRoutedEventArgs e)
    {
        if (_slider == null)
        {
            return false;
        }
        var pointerPoint = e.GetCurrentPoint(_slider);
        var pointerPosition = pointerPoint.Position;
            
        // Check if pointer is inside slider bounds
        return pointerPosition.X >= 0 &&
               pointerPosition.X <= _slider.ActualWidth &&
               pointerPosition.Y >= 0 &&
               pointerPosition.Y <= _slider.ActualHeight;
    }

    private void UpdatePreviewLabel(PointerPoint position, double lengthMs)
    {
        if (_slider == null)
        {
            return;
        }
        var pointerX = position.Position.X;
        var thumbWidth = _thumb?.ActualWidth ?? 0;
            
        var normalizedPosition = _seekBarService.CalculateNormalizedPosition(
            pointerX,
            _slider.ActualWidth,
            thumbWidth);
            
        PreviewTime = _seekBarService.CalculatePreviewTime(normalizedPosition, lengthMs);
        
        // Values too large for TimeSpan.FromMilliseconds fall back to 0.
        _previewToolTip.Content = Humanizer.ToDuration(TimeSpan.FromMilliseconds(PreviewTime < TimeSpan.MaxValue.TotalMilliseconds ? PreviewTime : 0));
    }

    private void HidePreview()
    {
        _timerManager.StopPreviewTooltip();
        _previewToolTip.IsOpen = false;
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (!_disposed)
        {
            if (disposing)
            {
                // Disposing only closes the tooltip and stops its timer. It leaves the tooltip
                // attached to the slider.
                HidePreview();
                _disposed = true;
            }
        }
    }

    private void ShowPreviewTooltip()
    {
        if (ShouldShowPreview)
        {
            _previewToolTip.IsOpen = true;
        }
    }
}
