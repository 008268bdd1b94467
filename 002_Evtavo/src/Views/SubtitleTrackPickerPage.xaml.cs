/*
 * Refreshes the subtitle track picker's list on each navigation, then queues a scroll to the
 * selected track and keeps the picker's height equal to its container's. Refresh errors are logged
 * and skipped; scroll errors are silently ignored.
 */
using System;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;

namespace Evtavo.Views;

public sealed partial class SubtitleTrackPickerPage : Page
{
    public SubtitleTrackPickerPage()
    {
        InitializeComponent();
    }

    protected override async void OnNavigatedTo(NavigationEventArgs e)
    {
        try
        {
            await SubtitleTrackPicker.ViewModel.OnSubtitleTrackUpdate();
            // Queued at low priority so it runs after pending higher-priority UI work on the
            // refreshed list.
            DispatcherQueue?.TryEnqueue(DispatcherQueuePriority.Low, ScrollToSelectedItem);
            base.OnNavigatedTo(e);
        }
        catch (Exception ex)
        {
            LogUtil.Error("OnSubtitleTrackUpdate", ex);
        }
    }

    public void SubtitleTrackPickerPivotItemSizeChanged(object sender, SizeChangedEventArgs e)
    {
        SubtitleTrackPicker!.Height = e.NewSize.Height;
    }

    private void ScrollToSelectedItem()
    {
        try
        {
            // Skipped when the picker isn't loaded by the time the queued call runs.
            if (SubtitleTrackPicker?.IsLoaded ?? false) SubtitleTrackPicker.ScrollToSelectedItem();
        }
        catch (Exception)
        {
        }
    }
}
