/*
 * Turns playback actions into messages on the recipient's messenger, so callers can show toasts,
 * start media and replace or clear the play queue without holding the player. The lookup methods
 * send a PlaylistQueueRequestMessage and use the returned PlaylistQueueInfo's current item and
 * queue to tell whether a file is already playing or queued.
 */
using System.Collections.Generic;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Evtavo.Messages;
using Evtavo.Models;
using Evtavo.ViewModels;

namespace App.Callbacks;

internal sealed partial class PlaybackMessenger : ObservableRecipient
{
    public void ShowToast(string message)
    {
        Messenger.Send(new UpdateToastMessage(message, 100, true));
    }

    public void ShowPersistentToast(string message){
        Messenger.Send(new UpdateToastMessage(message, 100, false));
    }

    public void PlayMedia(MediaViewModel mediaItem)
    {
        Messenger.Send(new PlayVLCMediaMessage(mediaItem));
    }

    public bool TryTogglePlayback(string fileId, bool resumeIfPaused)
    {
        if (TogglePlaybackIfCurrent(Messenger, fileId, resumeIfPaused))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns true whenever the current item's file id equals fileId, whether or not playback
    /// changed; string.Compare counts two nulls as equal, so a null fileId also matches a missing
    /// current id.
    /// </summary>
    public static bool TogglePlaybackIfCurrent(IMessenger messenger, string fileId, bool resumeIfPaused)
    {
        PlaylistQueueRequestMessage requestMsg = new();
        PlaylistQueueInfo requestResult = messenger.Send(requestMsg);
        var requestQueue = requestResult?.CurrentItem;
        if (string.Compare(requestQueue?.PlayRelatedInfo?.Base_File_Info?.id, fileId) == 0)
        {
            if (resumeIfPaused && requestQueue is not null)
            {
                _ = requestQueue.IsPlaying;
                // The toggle is sent only when the item is not playing, so resumeIfPaused resumes
                // a paused item but never pauses a playing one.
                if (!(requestQueue?.IsPlaying == true))
                {
                    messenger.Send(new TogglePausePlayMessage());
                }
            }
            return true;
        }

        return false;
    }

    /// <summary>
    /// 在播放队列中查找指定文件对应的项；若当前播放项不属于指定合集则返回 null。
    /// </summary>
    public MediaViewModel FindQueuedItem(string fileId, string collectionId)
    {
        PlaylistQueueInfo response = Messenger.Send(new PlaylistQueueRequestMessage());
        MediaViewModel currentItem = response?.CurrentItem;
        // A current item from another collection ends the search with null; a null collectionId
        // skips this check.
        if (collectionId is not null && currentItem is not null && currentItem.PlayRelatedInfo.CollectionId != collectionId)
            return null;

        // A null response gives an empty sequence and a null result; otherwise the first queued
        // item with a matching file id is returned.
        foreach (var item in response?.PlaylistQueue ?? Enumerable.Empty<MediaViewModel>())
        {
            if (item.PlayRelatedInfo?.Base_File_Info?.id == fileId)
            {
                return item;
            }
        }

        return null;
    }

    public void SetQueue(IReadOnlyList<MediaViewModel> videoQueue)
    {
        Messenger.Send(new SetPlaylistQueueMessage(videoQueue));
    }

    public void ClearQueue()
    {
        Messenger.Send(new ClearPlaylistQueueMessage());
    }
}
