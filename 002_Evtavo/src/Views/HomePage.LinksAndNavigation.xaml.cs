/*
 * Opens a media library list page from the home page, and reloads the home page's data when it is
 * shown or refreshed. The Jellyfin and Zspace hyperlink handlers read the clicked section's view
 * model and fetch that account's library list. Each drops unsupported libraries, finds the library
 * whose Id matches the section, and builds a header from its name. The image-item handler skips
 * the fetch and uses the library and credential carried by the clicked item. Every path then sets
 * the matching global refresh flag and navigates through ShellPage. OnNavigatedTo and the refresh
 * button both load through StartLoadAsync.
 */
using System.ComponentModel;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Navigation;
using Evtavo.Contracts.Services;
using Evtavo.Helpers;
using Evtavo.Services;
using Evtavo.ViewModels;
using System;
using System.Linq;

namespace Evtavo.Views;
public sealed partial class HomePage : Page, INotifyPropertyChanged
{


    /// <summary>
    /// Returns without logging when the sender is not a HyperlinkButton or its DataContext is not a
    /// JellyfinItemListSectionViewModel.
    /// </summary>
    private async void HyperlinkButton_Jellyfin_Click(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
    {

        var clickedHyperlinkButton = sender as HyperlinkButton;
        if (clickedHyperlinkButton == null)
        {
            return;
        }

        var jellyfinItemListSectionViewModel = clickedHyperlinkButton.DataContext as JellyfinItemListSectionViewModel;
        if (jellyfinItemListSectionViewModel == null)
        {
            return;
        }

        // The flag is set before the fetch, so it stays true even when the handler returns early
        // below without navigating.
        GlobalSetting.Instance._bJellyfinItemListPageResourceNeedRefresh = true;

        var credential = jellyfinItemListSectionViewModel.JellyfinCredential;
        var ItemListResult = await NetDiskHelper.JellyfinNetDisk.GetMediaLibraryList(credential, null, null, null,false);

        // The second call, with true as its last argument, is made only when the first returns
        // null; if both yield no Items, the handler logs and stops.
        if (ItemListResult == null)
        {
            ItemListResult = await NetDiskHelper.JellyfinNetDisk.GetMediaLibraryList(credential, null, null, null, true);
        }

        //剔除一些不需要显示的媒体库
        if (ItemListResult?.Items is null)
        {
            LogService.Log($@"媒体库不存在: {credential}");
            return;
        }

        // Filtering runs before the Id lookup, so a section whose library is removed here is
        // logged as not found.
        ItemListResult.Items.RemoveAll(ItemFilters.Shared.IsFnosUnsupportedItemTwo);
        var targetItem = ItemListResult.Items.FirstOrDefault(p => p.Id == jellyfinItemListSectionViewModel.ItemId);

        if (targetItem == null)
        {
            LogService.Log($@"未找到对应的媒体库: {jellyfinItemListSectionViewModel}");
            return;
        }
        var CredentialHeader = targetItem.Name;
        var allCredentials = await NetDiskHelper.GetJellyfinCredentialsAsync();
        // With a null list, `?.Count > 1` is false, so the header stays the bare library name.
        // With two credentials, it becomes the library name, the pooled separator string and the
        // account's user name.
        if (allCredentials?.Count > 1)
        {
            CredentialHeader = CredentialHeader + global::Resources.StringPool.GetString1868() + await NetDiskHelper.GetNetDiskUserName(DriveType.Jellyfin, credential.user_id);
        }

        var target = new JellyfinItemViewModelRecord(CredentialHeader, jellyfinItemListSectionViewModel.JellyfinCredential, targetItem);
        ShellPage.ShellNavigateToPage(this, typeof(JellyfinItemListViewModel).FullName, target, false);
        // Called after navigation with null event args.
        OnHyperlinkPointerExited(sender, null);
    }


    /// <summary>
    /// Mirrors the Jellyfin handler but uses the Zspace section view model, the Zspace refresh flag
    /// and the Zspace credential list.
    /// </summary>
    private async void HyperlinkButton_Zspace_Click(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
    {

        var clickedHyperlinkButton = sender as HyperlinkButton;
        if (clickedHyperlinkButton == null)
        {
            return;
        }

        var zspaceItemListSectionViewModel = clickedHyperlinkButton.DataContext as ZspaceItemListSectionViewModel;
        if (zspaceItemListSectionViewModel == null)
        {
            return;
        }

        GlobalSetting.Instance._bZspaceItemListPageResourceNeedRefresh = true;

        var credential = zspaceItemListSectionViewModel.ZspaceCredential;
        var ItemListResult = await NetDiskHelper.ZspaceNetDisk.GetMediaLibraryList(credential, null, null, null,false);

        if (ItemListResult == null)
        {
            ItemListResult = await NetDiskHelper.ZspaceNetDisk.GetMediaLibraryList(credential, null, null, null, true);
        }
        //剔除一些不需要显示的媒体库
        if (ItemListResult?.Items is null)
        {
            LogService.Log($@"媒体库不存在: {credential}");
            return;
        }

        // Zspace libraries go through their own filter, IsZspaceUnsupportedItem, instead of the
        // one used for Jellyfin.
        ItemListResult.Items.RemoveAll(ItemFilters.Shared.IsZspaceUnsupportedItem);
        var targetZspaceItem = ItemListResult.Items.FirstOrDefault(p => p.Id == zspaceItemListSectionViewModel.ItemId);

        if (targetZspaceItem == null)
        {
            LogService.Log($@"未找到对应的媒体库: {zspaceItemListSectionViewModel}");
            return;
        }

        var CredentialHeader = targetZspaceItem.Name;
        var allCredentials = await NetDiskHelper.GetZspaceCredentialsAsync();
        if (allCredentials?.Count > 1)
        {
            CredentialHeader = CredentialHeader + global::Resources.StringPool.GetString1868() + await NetDiskHelper.GetNetDiskUserName(DriveType.Zspace, credential.user_id);
        }

        var target = new ZspaceItemViewModelRecord(CredentialHeader, zspaceItemListSectionViewModel.ZspaceCredential, targetZspaceItem);
        ShellPage.ShellNavigateToPage(this, typeof(ZspaceItemListViewModel).FullName, target, false);
        OnHyperlinkPointerExited(sender, null);
    }


    /// <summary>
    /// Non-JellyfinMediaImageFileInfo items are logged and ignored. No library list is fetched,
    /// because the clicked item already holds its library Item and Credential.
    /// </summary>
    private async void JellyfinImageItemClick(object sender, ItemClickEventArgs e)
    {
        var item = e.ClickedItem;

        // ReSharper disable once InconsistentNaming
        var jellyfinMediaImageFileInfo = item as JellyfinMediaImageFileInfo;

        if (jellyfinMediaImageFileInfo == null)
        {
            LogService.Log($@"item is not JellyfinMediaImageFileInfo");
            return;
        }

        GlobalSetting.Instance._bJellyfinItemListPageResourceNeedRefresh = true;

        var allCredentials = await NetDiskHelper.GetJellyfinCredentialsAsync();

        var targetHeader = jellyfinMediaImageFileInfo.ImageName;
        if (allCredentials?.Count > 1)
        {
            // The user name is looked up only when more than one Jellyfin credential exists, keyed
            // by the clicked item's credential user_id.
            targetHeader = targetHeader + global::Resources.StringPool.GetString1868() + await NetDiskHelper.GetNetDiskUserName(DriveType.Jellyfin, jellyfinMediaImageFileInfo.Credential.user_id);
        }
        var target = new JellyfinItemViewModelRecord(targetHeader, jellyfinMediaImageFileInfo.Credential, jellyfinMediaImageFileInfo.Item);
        ShellPage.ShellNavigateToPage(this, typeof(JellyfinItemListViewModel).FullName, target, false);


        OnHyperlinkPointerExited(sender, null);
    }



    private async void ReFreshButton_Click(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
    {
        // The clicked button is stored in the shared themeButton field before the load starts. A
        // sender that is not a Button stores null.
        themeButton = sender as Button;
        await StartLoadAsync();
    }



    protected override async void OnNavigatedTo(NavigationEventArgs e)
    {
        bool bHaveLoggedAccc = App.GetService<ILocalSettingsService>().IsUerAccountLogged;

        // Because && binds tighter than ||, a logged-in user reloads when the refresh flag is set
        // or the page has no resource. A network-unconnected or data-load-error state reloads
        // regardless of login.
        if (bHaveLoggedAccc && (GlobalSetting.Instance._bHomePageResourceNeedRefresh || ViewModel._bHomePageNoResource) || ViewModel.IsNetWorkUnConnected || ViewModel.IsDataLoadError)
        {
            await StartLoadAsync();
        }

        // The base call runs only after any awaited load has finished.
        base.OnNavigatedTo(e);
    }
}
