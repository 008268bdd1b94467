/*
 * Handles a click on a Zspace media item by setting the global refresh flag, building a display
 * name that adds the account's user name when several credentials exist, and navigating the shell
 * to the item list page with the name, credential and item.
 */
using System.ComponentModel;
using Evtavo.Helpers;
using Evtavo.Services;
using Evtavo.ViewModels;
using Microsoft.UI.Xaml.Controls;
using StringPool = global::Resources.StringPool;

namespace Evtavo.Views;

public sealed partial class HomePage : Page, INotifyPropertyChanged
{
    /// <summary>
    /// Event handler for <see cref="ZspaceItem_ItemClick"/>.
    /// </summary>
    private async void ZspaceItem_ItemClick(object sender, ItemClickEventArgs e)
    {
        // Clicks on anything other than an image file info are logged and ignored, so the flag
        // stays unset and no navigation happens.
        if (e.ClickedItem is not ZspaceMediaImageFileInfo imageFileInfo)
        {
            LogService.Log(StringPool.GetString1335(), StringPool.GetString2390(), StringPool.GetString2391(), 36);
            return;
        }

        // 极空间专属动态刷新标志位  置true
        GlobalSetting.Instance._bZspaceItemListPageResourceNeedRefresh = true;

        // 检查Credentials状态,以保证多个极空间网盘账号点击  可以定位到点击极空间网盘账号对应的文件夹
        var creds = await NetDiskHelper.GetZspaceCredentialsAsync();
        string resourceName = imageFileInfo.ImageName;
        // A null credential list makes this comparison false, so a missing or single account keeps
        // the plain image name.
        if (creds?.Count > 1)
        {
            resourceName = imageFileInfo.ImageName + StringPool.GetString1868() + await NetDiskHelper.GetNetDiskUserName(StringPool.GetString1917(), imageFileInfo.Credential.user_id);
        }

        ZspaceItemViewModelRecord zspaceItemViewModelRecord = new ZspaceItemViewModelRecord(resourceName, imageFileInfo.Credential, imageFileInfo.Item);
        // The target page is chosen by the view model's full type name, and the record carries the
        // data it needs.
        ShellPage.ShellNavigateToPage(this, typeof(ZspaceItemListViewModel).FullName!, zspaceItemViewModelRecord, false);

        // This handler receives null event arguments here, so it must not depend on them.
        OnHyperlinkPointerExited(sender, null);
    }
}
