/*
 * Refreshes the audio track list through the picker's view model when the page is shown, then
 * queues a low-priority scroll to the selected track. The picker's height follows the container's
 * reported size.
 */
using System;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;

namespace Evtavo.Views
{
    public sealed partial class AudioTrackPickerPage : Page
    {
        public AudioTrackPickerPage()
        {
            this.InitializeComponent();
        }

        protected override async void OnNavigatedTo(NavigationEventArgs e)
        {
            // The refresh is awaited first so the scroll targets the updated selection.
            await TrackPicker.ViewModel.OnAudioTrackUpdate();
            // Low priority lets pending layout finish before scrolling. A null dispatcher queue
            // skips the scroll.
            this.DispatcherQueue?.TryEnqueue(DispatcherQueuePriority.Low, ScrollToSelectedItemIfLoaded);
            base.OnNavigatedTo(e);
        }


        /// <summary>
        /// 动态更新音轨 TrackPicker 的高度。
        /// </summary>
        public void AudioTrackPickerPivotItemSizeChanged(object sender, SizeChangedEventArgs e)
        {
            TrackPicker.Height = e.NewSize.Height;
        }


        private void ScrollToSelectedItemIfLoaded()
        {
            try
            {
                // A null or not-yet-loaded picker yields false, so nothing scrolls.
                if (TrackPicker?.IsLoaded ?? false)
                {
                    TrackPicker.ScrollToSelectedItem();
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
