/*
 * Backs a video detail page by holding bindable display text, loading flags and carousel button
 * states, which other code fills in. The constructor starts in a loading state and sizes the
 * header from the window's display. While the page is shown, playback progress messages arrive
 * through Receive and are moved onto the dispatcher queue. There they are passed to per-episode
 * subscribers, and the start-time text is refreshed for the video currently shown.
 */
using System;
using CommunityToolkit.Diagnostics;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Evtavo.Contracts.ViewModels;
using Evtavo.Core.Contracts.Services;
using Evtavo.Core.Helpers;
using Microsoft.UI;
using Evtavo.Core.Services;
using Evtavo.Helpers;
using Evtavo.Messages;
using Evtavo.Models;
using Evtavo.Services;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media.Animation;
using Newtonsoft.Json;
using WinRT.Interop;

namespace Evtavo.ViewModels;

public partial class JellyfinVideoDetailViewModel : ObservableRecipient, INavigationApiCall, INavigationAware, IRecipient<ProgressChangedMessage>
{
  //接口，用于API调用方法
  public event INavigationApiCall.RefreshPageEventHandler RefreshPageHandler;

  [ObservableProperty]
  public partial string VideoTitle { get; set; }

  [ObservableProperty]
  public string _VideoBgImage;

  // The backdrop that the page caches and shows.
  [ObservableProperty]
  public partial Microsoft.UI.Xaml.Media.Imaging.BitmapImage? CoverImage { get; set; }

  [ObservableProperty]
  public partial string VideoScore { get; set; }

  [ObservableProperty]
  public partial string VideoDate { get; set; }

  [ObservableProperty]
  public partial string VideoCategoryLabel { get; set; }

  [ObservableProperty]
  public partial string VideoDescription { get; set; }

  [ObservableProperty]
  public partial string FileSize { get; set; }

  [ObservableProperty]
  public partial string FileName { get; set; }

  [ObservableProperty]
  public partial string FileSrcInfo { get; set; }

  [ObservableProperty]
  public partial string VideoTimeSpan { get; set; }

  [ObservableProperty]
  public partial string StartPlayTimeSpan { get; set; }
  /// <summary>
  /// Prefix placed before the humanized offset when StartPlayTimeSpan is rebuilt in Receive.
  /// </summary>
  public string _StartPlayTimeSpanFormat;

  [ObservableProperty]
  public partial string EpisodeTotalShow { get; set; }

  [ObservableProperty]
  public partial string VideoResolution { get; set; }

  [ObservableProperty]
  public partial bool IsShowLoadingProgress { get; set; }

  [ObservableProperty]
  public partial bool IsDataloadOk { get; set; }

  [ObservableProperty]
  public partial int HeadCoverGridMaxHeight { get; set; }

  [ObservableProperty]
  public partial bool IsCanLeftSwichActorAvatarList { get; set; } = true;

  [ObservableProperty]
  public partial bool IsCanRightSwichActorAvatarList { get; set; } = true;

  [ObservableProperty]
  public partial bool IsShowLeftRightSwichActorAvatarList { get; set; } = true;

  [ObservableProperty]
  public partial bool IsCanLeftSwichSeasonEpisodeList { get; set; } = true;

  [ObservableProperty]
  public partial bool IsCanRightSwichSeasonEpisodeList { get; set; } = true;

  [ObservableProperty]
  public partial bool IsShowLeftRightSwichSeasonEpisodeList { get; set; } = true;

  [ObservableProperty]
  public partial double PageActualWidth { get; set; }

  [ObservableProperty]
  public partial string CurrentSeasonText { get; set; }

  public JellyfinVideoDetailViewModel()
  {
    //设置页面显示加载框Show，然后播放加载动画
    IsShowLoadingProgress = true;
    IsDataloadOk = false;

    // Finds the display that holds the main window's handle, or the primary display if none
    // matches.
    DisplayArea displayArea = DisplayArea.GetFromWindowId(Win32Interop.GetWindowIdFromWindow(WindowNative.GetWindowHandle(App.MainWindow)), DisplayAreaFallback.Primary);
    // The header is capped at 80% of the work-area height, converted by the DPI scale, and kept at
    // least 100. For example, 1000 × 0.8 / 1.25 gives 640.
    HeadCoverGridMaxHeight = (int)(displayArea.WorkArea.Height * 0.8 / WindowPresenterService.GetDpiScale());
    if (HeadCoverGridMaxHeight < 100)
      HeadCoverGridMaxHeight = 100;
  }

  public void RefreshPageData()
  {
    // Raises the refresh event; with no subscribers nothing happens.
    RefreshPageHandler?.Invoke();
  }

  public void OnNavigatedTo(object parameter)
  {
    // Setting IsActive on an ObservableRecipient registers this object with the messenger, so
    // Receive only gets progress while the page is shown. OnNavigatedFrom unregisters it.
    IsActive = true;
  }

  public void OnNavigatedFrom()
  {
    IsActive = false;
  }

  /// <summary>
  /// Id of the file this page shows; Receive compares it with each message's file id.
  /// </summary>
  public string _CurrVideoFileId;

  public delegate void UpdateEpisodeTimeProgressEventHandler(string fileid, TimeSpan timespan, TimeSpan naturalDuration);
  public event UpdateEpisodeTimeProgressEventHandler UpdateEpisodeTimeProgressHandler;

  public void Receive(ProgressChangedMessage message)
  {
    // Posted at low priority through TryEnqueue, so the property changes and event calls run on
    // that queue, not on the sender's thread.
    UIDispatcher.TryEnqueue(DispatcherQueuePriority.Low, () =>
    {
      var fileid = message.PlayRelatedInfo?.Base_File_Info?.id;
      // Messages without a file id are dropped. Episode subscribers are only told when the offset
      // is above zero.
      if (string.IsNullOrEmpty(fileid))
        return;

      //更新电视剧单集播放进度
      if (message.OffsetDuration.TotalSeconds > 0)
        UpdateEpisodeTimeProgressHandler?.Invoke(fileid, message.OffsetDuration, message.NaturalDuration);

      // Only progress for the shown file changes the text. An offset of 90 seconds is passed as
      // 90000 milliseconds.
      if (fileid == _CurrVideoFileId)
        StartPlayTimeSpan = $"{_StartPlayTimeSpanFormat}{Humanizer.ToDuration4(message.OffsetDuration.TotalSeconds * 1000)}";
    });
  }
}
