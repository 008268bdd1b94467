/*
 * Hosts the volume slider and mute button, with the view model resolved before the XAML loads.
 */
using Evtavo.ViewModels;
using Microsoft.UI.Xaml.Controls;

namespace Evtavo.Controls;

/// <summary>
/// The volume slider and mute button.
/// </summary>
public sealed partial class VolumeControl : UserControl
{
    internal VolumeControlViewModel ViewModel { get; }

    public VolumeControl()
    {
        ViewModel = App.GetService<VolumeControlViewModel>();
        InitializeComponent();
    }

    /// <summary>
    /// Math.Round rounds halves to even, so a value of 42.5 becomes 42.
    /// </summary>
    private void OnVolumeSliderValueChanged(object sender, Microsoft.UI.Xaml.Controls.Primitives.RangeBaseValueChangedEventArgs e) =>
        ViewModel.Volume = (int)Math.Round(e.NewValue);
}
