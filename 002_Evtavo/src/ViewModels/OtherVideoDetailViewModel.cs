/*
 * Holds display state for a video detail page and updates a continue-playing label from playback
 * progress messages. The recipient is active from construction, and navigation turns it on and
 * off, so Receive handles messages only while the page is shown. Messages for other files, or with
 * no elapsed offset, are ignored. RefreshPageData only raises RefreshPageHandler so that a
 * subscriber can reload the page.
 */
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Evtavo.Contracts.ViewModels;
using Evtavo.Core.Helpers;
using Evtavo.Services;
using Evtavo.Models;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml.Media.Animation;
using Evtavo.Contracts.Services;
using Evtavo.Messages;
using Evtavo.Helpers;

namespace Evtavo.ViewModels;

public partial class OtherVideoDetailViewModel : ObservableRecipient, INavigationAware, IRecipient<ProgressChangedMessage>, INavigationApiCall
{
    public event Contracts.ViewModels.INavigationApiCall.RefreshPageEventHandler? RefreshPageHandler;
    public OtherVideoDetailViewModel()
    {
        IsShowLoadingProgress = true;
        IsDataloadOk = false;
        IsActive = true;
    }

    public void OnNavigatedTo(object parameter)
    {
        IsActive = true;
    }

    public void OnNavigatedFrom()
    {
        IsActive = false;
    }
    public void RefreshPageData()
    {
        RefreshPageHandler?.Invoke();
    }
    /// <summary>
    /// Receive matches incoming file ids against this, so while it is null or empty no message
    /// passes the check.
    /// </summary>
    public string? _VideoFileId;


    public void Receive(ProgressChangedMessage message)
    {
        // The label change is queued on UIDispatcher at low priority, so the bound property is set
        // on that dispatcher's thread.
        UIDispatcher.TryEnqueue(DispatcherQueuePriority.Low, () =>
        {
            var newFileId = message.PlayRelatedInfo?.Base_File_Info?.id;
            if (string.IsNullOrEmpty(newFileId) || newFileId != _VideoFileId)
            {
                return;
            }
            if (message.OffsetDuration.TotalSeconds <= 0)
            {
                return;
            }
            // ToDuration4 takes milliseconds, so an offset of 90 seconds is passed as 90000.
            StartPlayTimeSpan = Localized.LBX_JIXU_BOFANG + Humanizer.ToDuration4(message.OffsetDuration.TotalSeconds * 1000d);
        });
    }

    [ObservableProperty]
    string? videoTitle;
    [ObservableProperty]
    string? videoQuality;
    [ObservableProperty]
    string? fileSize;
    [ObservableProperty]
    string? fileName;
    [ObservableProperty]
    string? fileSrcPath;
    [ObservableProperty]
    string? videoTimeSpan;
    [ObservableProperty]
    string? videoResolution;
    [ObservableProperty]
    uint watchedDuration;
    [ObservableProperty]
    bool isShowLoadingProgress;
    [ObservableProperty]
    bool isDataloadOk;
    [ObservableProperty]
    string? startPlayTimeSpan;
}
