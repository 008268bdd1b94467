/*
 * Decides whether a video's cover should come from its non-file-scheme source. The result is true
 * only when the video is non-null, its source does not use the file scheme, a LibrarySettings
 * record is found, and that record does not ask to store cloud covers locally. Every other path,
 * including any thrown exception, yields false.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI.Xaml;
using Evtavo.Contracts.ViewModels;
using Evtavo.Core.Contracts.Services;
using Evtavo.Core.Services.LocalStorageService;
using Evtavo.Helpers;
using Evtavo.Messages;
using Evtavo.Models;
using System.Threading.Tasks;
using Evtavo.Services;
using Microsoft.UI.Xaml.Controls;
using CommunityToolkit.WinUI;
using Microsoft.UI.Dispatching;

namespace Evtavo.ViewModels;

public partial class RecentPlayViewModel : ObservableRecipient, INavigationAware, INavigationApiCall,
    IRecipient<ProgressChangedMessage>
{
    private async Task<bool> GetSmbPicStreamBoolean(Video? video)
    {

        try
        {
            if (video != null && !video.Source.UsingFileScheme)
            {
                // Looks up settings by HashKey first and falls back to UserHashKey only when that
                // first query returns null.
                LibrarySettings? model = await App.GetService<ILocalStorageService>().GetAllFromDbAsync<LibrarySettings>(video.HashKey, nameof(LibrarySettings.HashKey))
                        ?? await App.GetService<ILocalStorageService>().GetAllFromDbAsync<LibrarySettings>(video.UserHashKey, nameof(LibrarySettings.UserHashKey));
                if (model != null)
                {
                    if (model.IsStoreCloudCoverToLocal)
                    {
                        return false;
                    }
                    return true;
                }
                return false;
            }
            return false;
        }
        catch (Exception e)
        {
            // Any failure during the settings lookup is treated the same as "no": the caller gets
            // false.
            return false;
        }

    }
    #region OutPutMessage
    public  delegate void NewRecentItemAddedEventHandler();
    #endregion
}
