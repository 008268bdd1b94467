/*
 * Wires the seek slider both to SeekBarViewModel and to a preview manager that drives the hover
 * preview. Presses, releases and capture loss tell the view model when pointer interaction starts
 * or ends. Value changes and wheel turns also go to the view model. Hover, move and size events go
 * to the preview manager, which gets the slider's thumb once the slider has loaded. Both managers
 * are disposed on unload.
 */
using CommunityToolkit.WinUI;
using Evtavo.Controls.Managers;
using Evtavo.Services;
using Evtavo.ViewModels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;

namespace Evtavo.Controls;

/// <summary>
/// The seek bar: a slider on the media time, with a time preview under the pointer.
/// </summary>
public sealed partial class SeekBar : UserControl
{
    private readonly SeekBarPreviewManager _previewManager;
    private readonly SeekBarTimerManager _previewTimerManager;

    internal SeekBarViewModel ViewModel { get; }

    public SeekBar()
    {
        ViewModel = App.GetService<SeekBarViewModel>();
        InitializeComponent();
        _previewTimerManager = new SeekBarTimerManager();
        // The preview manager is given the timer manager created just above, so that one must
        // exist first.
        _previewManager = new SeekBarPreviewManager(App.GetService<SeekBarService>(), _previewTimerManager);
        _previewManager.InitializeWithSlider(SeekBarSlider);
        // Press and release arrive even when the slider has handled them during a drag.
        SeekBarSlider.AddHandler(PointerPressedEvent, new PointerEventHandler((_, _) => ViewModel.OnSeekBarPointerEvent(true)), true);
        SeekBarSlider.AddHandler(PointerReleasedEvent, new PointerEventHandler((_, _) => ViewModel.OnSeekBarPointerEvent(false)), true);
        // Capture loss is reported like a release, so an interaction cut off without a release
        // still sends false to the view model.
        SeekBarSlider.AddHandler(PointerCaptureLostEvent, new PointerEventHandler((_, _) => ViewModel.OnSeekBarPointerEvent(false)), true);
        SeekBarSlider.Loaded += (_, _) =>
        {
            // The thumb exists only inside the slider's applied template, so it is looked up after
            // load; if none is found, the preview manager gets no thumb.
            if (SeekBarSlider.FindDescendant<Thumb>() is { } thumb)
            {
                _previewManager.SetThumb(thumb);
            }
        };
        // Releases both managers when the control leaves the tree, the preview manager first and
        // then the timers it uses.
        Unloaded += (_, _) =>
        {
            _previewManager.Dispose();
            _previewTimerManager.Dispose();
        };
    }

    private void OnSliderPointerEntered(object sender, PointerRoutedEventArgs e) => _previewManager.OnPointerEntered();

    private void OnSliderPointerExited(object sender, PointerRoutedEventArgs e) => _previewManager.OnPointerExited();

    private void OnSliderPointerMoved(object sender, PointerRoutedEventArgs e) => _previewManager.OnPointerMoved(e, ViewModel.Length);

    private void OnSliderValueChanged(object sender, RangeBaseValueChangedEventArgs e) => ViewModel.OnSeekBarValueChanged(sender, e);

    private void OnSliderSizeChanged(object sender, SizeChangedEventArgs e) => _previewManager.OnSizeChanged(e);

    private void OnSliderPointerWheelChanged(object sender, PointerRoutedEventArgs e)
    {
        ViewModel.OnSeekBarSliderPointerWheelChanged(e.GetCurrentPoint(SeekBarSlider).Properties.MouseWheelDelta);
        // Marked handled so that the wheel turn is consumed here instead of also reaching a
        // parent.
        e.Handled = true;
    }
}
