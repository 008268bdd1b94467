/*
 * Turns poster clicks on the home page into navigation to the Fnos, Jellyfin or Emby item list.
 * Each handler that reaches navigation first raises the shared GlobalSetting refresh flag for its
 * target page. It then builds a display name and wraps name, credential and item in a record,
 * which it passes to ShellPage.ShellNavigateToPage along with the view model's full type name. The
 * two library handlers fetch the server's library list and find the clicked entry by Id; the item
 * handlers use the clicked object directly. A wrong clicked-item type or a failed lookup is
 * logged, while a sender that fails the HyperlinkButton or DataContext check is skipped silently.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Navigation;
using Evtavo.Helpers;
using Evtavo.ViewModels;
using static Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES;
using Evtavo.Services;
using Newtonsoft.Json;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Automation;
using static Evtavo.Helpers.EmbyRecord;

namespace Evtavo.Views;

public sealed partial class HomePage : Page,INotifyPropertyChanged
{
    #region 事件

    /// <summary>
    /// Unlike the Jellyfin handler, this one reads the credential from the clicked item itself, not
    /// from the sender's DataContext, so the sender is never inspected.
    /// </summary>
    private async void J_ClickFnosItemPoster(object sender, ItemClickEventArgs e)
    {
        if (e.ClickedItem is FnosMediaImageFileInfo item)
        {
            // The flag is raised before the credential lookup is awaited, so it stays raised even
            // if a later step throws.
            GlobalSetting.Instance._bFnosItemListPageResourceNeedRefresh = true;

            var possibleTokens = await NetDiskHelper.GetFnosCredentialsAsync();

            var nickName = item.ImageName;

            // The "@user" suffix tells accounts apart only when more than one credential is
            // stored. With two Fnos accounts, a poster named "Movies" becomes "Movies@" plus that
            // account's user name; with one account, or a null list, it stays "Movies".
            if (possibleTokens != null && possibleTokens.Count > 1)
            {
                nickName += "@" + await NetDiskHelper.GetNetDiskUserName(DriveType.Fnos, item.Credential.user_id);
            }

            FnosItemViewModelRecord newPara = new FnosItemViewModelRecord(nickName, item.Credential, item.Item);      // 这个dynamic json传入类型必须别是IEnumerable<>之类的，实际传进来的类型也要是BrowserViewModelRecord这种确定的才行，例如 object非特定类型 就识别不出来
            ShellPage.ShellNavigateToPage(this, typeof(FnosItemListViewModel).FullName, newPara);

            // The pointer-exited handler is called directly with null event args, so that handler
            // must not rely on its second argument.
            this.OnHyperlinkPointerExited(sender, null);
        }
        else
        {
            // nameof(item) is the literal text "item", so the log reads as the localized message
            // followed by "item", not the clicked object.
            LogService.Log("FaildToConvert".GetLocalized() + nameof(item));
        }
    }

    /// <summary>
    /// <para> （MediaServerItemsListSection控件处使用） </para>
    /// </summary>
    private async void J_ClickJellyfinItemPoster(object sender, ItemClickEventArgs e)
    {
        if (e.ClickedItem is Item item)
        {
            // If the sender is not a HyperlinkButton, or its DataContext is not a
            // JellyfinMediaListSectionViewModel, the click does nothing and nothing is logged.
            HyperlinkButton hyperlink = sender as HyperlinkButton;

            if (hyperlink != null)
            {
                if (hyperlink.DataContext is JellyfinMediaListSectionViewModel dataContextContainer)
                {
                    GlobalSetting.Instance._bJellyfinItemListPageResourceNeedRefresh = true;

                    var possibleTokens = await NetDiskHelper.GetJellyfinCredentialsAsync();

                    var nickName = item.Name;

                    if (possibleTokens != null && possibleTokens.Count > 1)
                    {
                        // The user name comes from the section's credential, so every poster in
                        // one section gets the same suffix.
                        nickName += "@" + await NetDiskHelper.GetNetDiskUserName(DriveType.Jellyfin, dataContextContainer.JellyfinCredential.user_id);
                    }

                    JellyfinItemViewModelRecord newPara = new JellyfinItemViewModelRecord(nickName, dataContextContainer.JellyfinCredential, item);      // 这个dynamic json传入类型必须别是IEnumerable<>之类的，实际传进来的类型也要是BrowserViewModelRecord这种确定的才行，例如 object非特定类型 就识别不出来
                    ShellPage.ShellNavigateToPage(this, typeof(JellyfinItemListViewModel).FullName, newPara);

                    this.OnHyperlinkPointerExited(sender, null);

                }
            }
        }
        else
        {
            // Unlike the Fnos item handler, which calls Log without waiting, this failure path
            // awaits ErrorLog.
            await LogService.ErrorLog("FaildToConvert".GetLocalized() + nameof(item));
        }
    }

    /// <summary>
    /// <para> （MediaServerItemsListSection控件处使用） </para>
    /// </summary>
    private async void J_ClickEmbyItemPoster(object sender, RoutedEventArgs e)
    {
        // Here the clicked entry is identified only by the section's ItemId, so the full library
        // list must be fetched to get the item object the list page expects.
        HyperlinkButton hyperlink = sender as HyperlinkButton;

        if (hyperlink != null)
        {
            if (hyperlink.DataContext is EmbyItemListSectionViewModel dataContextContainer)
            {
                GlobalSetting.Instance._bEmbyItemListPageResourceNeedRefresh = true;

                var embyCredential = dataContextContainer.EmbyCredential;

                // A null first result triggers one more request with hasMore set. If both return
                // null, the log branch at the end runs.
                var embyItemList = await NetDiskHelper.EmbyNetDisk.GetMediaLibraryList(embyCredential);

                if (embyItemList == null)
                {
                    embyItemList = await NetDiskHelper.EmbyNetDisk.GetMediaLibraryList(embyCredential, hasMore: true);
                }

                if (embyItemList?.Items != null)
                {
                    // 排除电视剧视频集标签
                    embyItemList.Items.RemoveAll(x => x.Name.Contains("视频集"));

                    // The lookup runs on the filtered list, so an entry whose name was removed by
                    // the filter above cannot match even if its Id equals ItemId; that case ends
                    // in the jump-failed log.
                    var parentItem = embyItemList.Items.FirstOrDefault(child => child.Id == dataContextContainer.ItemId);

                    if (parentItem != null)
                    {
                        var possibleTokens = await NetDiskHelper.GetEmbyCredentialsAsync();

                        var nickName = parentItem.Name;

                        if (possibleTokens != null && possibleTokens.Count > 1)
                        {
                            nickName += "@" + await NetDiskHelper.GetNetDiskUserName(DriveType.Emby, embyCredential.user_id);
                        }

                        EmbyItemViewModelRecord newPara = new EmbyItemViewModelRecord(nickName, dataContextContainer.EmbyCredential, parentItem);      // 这个dynamic json传入类型必须别是IEnumerable<>之类的，实际传进来的类型也要是BrowserViewModelRecord这种确定的才行，例如 object非特定类型 就识别不出来
                        ShellPage.ShellNavigateToPage(this, typeof(EmbyItemListViewModel).FullName, newPara);

                        this.OnHyperlinkPointerExited(sender, null);
                    }
                    else
                    {
                        LogService.Log($"{"jumpToMediaItemDetailPageFailed".GetLocalized()}\n{dataContextContainer}");
                    }
                }
                else
                {
                    // The message joins the localized text, the type name "MediaLibraryInfo", a
                    // newline and the credential's string form.
                    LogService.Log($"{"FaildToConvert".GetLocalized()}{nameof(MediaLibraryInfo)}\n{embyCredential}");
                }
            }
        }
    }

    /// <summary>
    /// <para> （MediaServerItemsListSection控件处使用） </para>
    /// </summary>
    private async void J_ClickFnosLibraryItemPoster(object sender, RoutedEventArgs e)
    {
        HyperlinkButton hyperlink = sender as HyperlinkButton;

        if (hyperlink != null)
        {
            if (hyperlink.DataContext is FnosItemListSectionViewModel dataContextContainer)
            {
                // Set before the network fetch, so the flag stays raised even when the fetch or
                // the lookup fails.
                GlobalSetting.Instance._bFnosItemListPageResourceNeedRefresh = true;

                var fnosCredential = dataContextContainer.FnosCredential;

                // Asks for the library list once and, only if that returns null, once more with the
                // last argument set to true; a null from both ends in the log branch below.
                var fnosItemList = await NetDiskHelper.FnosNetDisk.GetMediaLibraryList(fnosCredential);

                if (fnosItemList == null)
                {
                    fnosItemList = await NetDiskHelper.FnosNetDisk.GetMediaLibraryList(fnosCredential, null, null, null, true);
                }

                if (fnosItemList?.Items != null)
                {
                    fnosItemList.Items.RemoveAll(x => x.Name.Contains("视频集"));

                    // Null when the fetched library list has no entry with the section's ItemId,
                    // which sends the handler to the jump-failed log below.
                    var parentItem = fnosItemList.Items.FirstOrDefault(child => child.Id == dataContextContainer.ItemId);

                    if (parentItem != null)
                    {
                        var possibleTokens = await NetDiskHelper.GetFnosCredentialsAsync();

                        var nickName = parentItem.Name;

                        if (possibleTokens != null && possibleTokens.Count > 1)
                        {
                            nickName += "@" + await NetDiskHelper.GetNetDiskUserName(DriveType.Fnos, fnosCredential.user_id);
                        }

                        // The record carries the library entry found by Id, not the clicked
                        // element, along with the section's credential.
                        FnosItemViewModelRecord newPara = new FnosItemViewModelRecord(nickName, dataContextContainer.FnosCredential, parentItem);
                        ShellPage.ShellNavigateToPage(this, typeof(FnosItemListViewModel).FullName, newPara);

                        this.OnHyperlinkPointerExited(sender, null);
                    }
                    else
                    {
                        LogService.Log($"{"jumpToMediaItemDetailPageFailed".GetLocalized()}\n{dataContextContainer}");
                    }
                }
                else
                {
                    LogService.Log($"{"FaildToConvert".GetLocalized()}{nameof(MediaLibraryInfo)}\n{fnosCredential}");
                }
            }
        }
    }
    #endregion
}
