/*
 * Turns a serializable deferred cloud image card back into a full detail-page payload and
 * navigates to it. ResolveAndNavigateAsync first checks the item id, then picks a per-server local
 * function by Source. Each local function looks up credentials by CredentialsId and returns false
 * when there are none. Otherwise it builds the server-specific image info and navigates to that
 * server's video detail page. An unknown Source tries the four servers in a fixed order and stops
 * at the first that has credentials. When nothing resolves, the shell goes to a blank page and
 * then to the load-error page, whose retry command runs the whole resolution again with the same
 * card.
 */
using CommunityToolkit.Mvvm.Input;
using Evtavo.Core.Helpers;
using Evtavo.Services;
using Evtavo.ViewModels;
using Evtavo.Views;
using Microsoft.UI.Xaml.Media.Imaging;
using System.Threading.Tasks;
using static Evtavo.Helpers.NtHelperRecord;

namespace Evtavo.Helpers;

/// <summary>
/// 云盘图片卡片的延迟解析与导航辅助工具类
/// 负责将可序列化的DeferredCloudImageFileInfo解析为完整的云盘文件信息并导航到详情页
/// </summary>
public static class DeferredCloudCardResolver
{
    /// <summary>
    /// 解析延迟的云盘图片卡片信息，获取云盘凭据并导航到视频详情页
    /// </summary>
    /// <param name="sender">触发解析的UI元素，用于页面导航的上下文</param>
    /// <param name="deferredCard">可序列化的图片来源信息，用于获取对应账号的凭据和文件信息</param>
    /// <returns>异步任务，解析并导航完成时返回</returns>
    public static async Task ResolveAndNavigateAsync(object sender, DeferredCloudImageFileInfo deferredCard)
    {
        //定义错误重试命令，以加载失败页面作为来源，使用原始的可序列化信息进行重试
        var retryCommand = new RelayCommand<object>(async _ =>
            await Helpers.DeferredCloudCardResolver.ResolveAndNavigateAsync(typeof(LoadDataErrorViewModel).FullName, deferredCard));

        //若云盘条目ID为空，无法解析
        if (string.IsNullOrEmpty(deferredCard.ItemId))
        {
            //先导航至空白页面，清理导航栈
            ShellPage.ShellNavigateToPage(sender, typeof(BlankViewModel).FullName, null, false);
            //再导航到加载失败页面，传递重试命令
            ShellPage.ShellNavigateToPage(sender, typeof(LoadDataErrorViewModel).FullName, retryCommand, false);
            // Returns before any credential lookup, so an empty item id reaches the error page
            // without the log entry that a credential failure writes below.
            return;
        }
        //获取图片URL，为空则使用空字符串
        var imageUrl = deferredCard.ImageUri?.OriginalString ?? string.Empty;
        //获取图片名称，为空则使用空字符串
        var imageName = deferredCard.ImageName ?? string.Empty;
        
        // Every switch branch assigns this. It is true only when one of the local functions found
        // credentials and has already issued its navigation.
        bool success;
        
        //根据媒体服务器类型分发到各自的解析与导航方法
        switch (deferredCard.Source)
        {
            //解析并导航到Jellyfin云盘播放界面
            case CloudSourceType.Jellyfin:
                //解析Jellyfin云盘的导航界面
                success = await NavigateToJellyfinAsync(imageName, imageUrl);
                break;
                
            //解析并导航到Fnos飞牛云盘播放界面
            case CloudSourceType.Fnos:
                //解析Fnos云盘的导航界面
                success = await NavigateToFnosAsync(imageName, imageUrl);
                break;
                
            //解析并导航到Zspace云盘播放界面
            case CloudSourceType.Zspace:
                //解析Zspace云盘的导航界面
                success = await NavigateToZspaceAsync(imageName, imageUrl);
                break;
                
            //解析并导航到Emby云盘播放界面
            case CloudSourceType.Emby:
                //解析Emby云盘的导航界面
                success = await NavigateToEmbyAsync(imageName, imageUrl);
                break;
                
            //其他未知类型，按优先级尝试所有支持的云盘
            default:
                // Example: Emby has no credential for this id, but Jellyfin does. Emby returns
                // false, Jellyfin navigates and returns true, and Fnos and Zspace are never
                // queried.
                success = await NavigateToCloudByCredentialId(imageName, imageUrl);
                break;
        }
        
        //导航失败时的兜底处理
        if (!success)
        {
            // Uses the same blank-then-error order as the empty-id path. The retry command holds
            // the original card, so a retry reads the credentials again from scratch.
            ShellPage.ShellNavigateToPage(sender, typeof(BlankViewModel).FullName, null, false);
            ShellPage.ShellNavigateToPage(sender, typeof(LoadDataErrorViewModel).FullName, retryCommand, false);
            LogService.Log($"统一图片来源无法找到凭据：编号{deferredCard.CredentialsId}，来源{deferredCard.Source}");
        }

        #region  按优先级尝试Emby/Jellyfin/飞牛/Zspace云盘导航 
        //尝试导航到各个云盘（按优先级顺序）
        async Task<bool> NavigateToCloudByCredentialId(string name, string url)
        {
            //按优先级尝试各个云盘
            if (await NavigateToEmbyAsync(name, url)) return true;
            // Each later server is tried only after every earlier one had no credential, so a
            // credential for several servers always resolves to the first in this order.
            if (await NavigateToJellyfinAsync(name, url)) return true;
            if (await NavigateToFnosAsync(name, url)) return true;
            if (await NavigateToZspaceAsync(name, url)) return true;

            //所有云盘都尝试失败
            return false;
        }
        #endregion

        #region  统一的导航到Emby/Jellyfin/飞牛/Zspace云盘播放界面 
        //定义统一的导航到Jellyfin云盘播放界面逻辑
        async Task<bool> NavigateToJellyfinAsync(string name, string url)
        {
            var credentials = await NetDiskHelper.GetJellyfinCredentialAsync(deferredCard.CredentialsId);
            // A missing credential is the only way these helpers report failure. The caller then
            // either tries the next server or shows the error page.
            if (credentials == null) return false;

            var userFolder = await NetDiskHelper.GetNetDiskUserName(DriveType.Jellyfin, credentials.user_id);
            // The file record carries only the drive type and the item id. Name and image URL come
            // from the card, while the two empty strings and the trailing nulls are passed as they
            // stand.
            var file = new Base_File_Info { drive_path_info = new Drive_Path_Info { drive_type = DriveType.Jellyfin }, id = deferredCard.ItemId };
            var item = new EmbyRecord.Item { Name = name, Id = deferredCard.ItemId };
            var imageInfo = new JellyfinImageFileInfo(name, url, file, deferredCard.ItemId, deferredCard.MediaType,
                deferredCard.Subtitle, deferredCard.PlayerTitle, userFolder,
                new JellyfinRelatedInfo(credentials, item, userFolder, string.Empty, string.Empty), null, null);

            // Navigation happens inside the helper before it returns true, so the caller never
            // navigates again on success.
            ShellPage.ShellNavigateToPage(sender, typeof(JellyfinVideoDetailViewModel).FullName, imageInfo, true);
            return true;
        }
        //定义统一的导航到Fnos云盘播放界面逻辑
        async Task<bool> NavigateToFnosAsync(string name, string url)
        {
            var credentials = await NetDiskHelper.GetFnosCredentialAsync(deferredCard.CredentialsId);
            if (credentials == null) return false;

            var userFolder = await NetDiskHelper.GetNetDiskUserName(DriveType.Fnos, credentials.user_id);
            var file = new Base_File_Info { drive_path_info = new Drive_Path_Info { drive_type = DriveType.Fnos }, id = deferredCard.ItemId };
            var item = new EmbyRecord.Item { Name = name, Id = deferredCard.ItemId };
            var imageInfo = new FnosImageFileInfo(name, url, file, deferredCard.ItemId, deferredCard.MediaType,
                deferredCard.Subtitle, deferredCard.PlayerTitle, userFolder,
                new FnosRelatedInfo(credentials, item, userFolder, string.Empty, string.Empty), null, null);

            ShellPage.ShellNavigateToPage(sender, typeof(FnosVideoDetailViewModel).FullName, imageInfo, true);
            return true;
        }
        //定义统一的导航到Zspace云盘播放界面逻辑
        async Task<bool> NavigateToZspaceAsync(string name, string url)
        {
            var credentials = await NetDiskHelper.GetZspaceCredentialAsync(deferredCard.CredentialsId);
            if (credentials == null) return false;

            // Zspace credentials supply zspace_user_id here, where the other three servers pass
            // user_id to the same user-name lookup.
            var userFolder = await NetDiskHelper.GetNetDiskUserName(DriveType.Zspace, credentials.zspace_user_id);
            var file = new Base_File_Info { drive_path_info = new Drive_Path_Info { drive_type = DriveType.Zspace }, id = deferredCard.ItemId };
            var item = new EmbyRecord.Item { Name = name, Id = deferredCard.ItemId };
            var imageInfo = new ZspaceImageFileInfo(name, url, file, deferredCard.ItemId, deferredCard.MediaType,
                deferredCard.Subtitle, deferredCard.PlayerTitle, userFolder,
                new ZspaceRelatedInfo(credentials, item, userFolder, string.Empty, string.Empty), null, null);

            ShellPage.ShellNavigateToPage(sender, typeof(ZspaceVideoDetailViewModel).FullName, imageInfo, true);
            return true;
        }
        //定义统一的导航到Emby云盘播放界面逻辑
        async Task<bool>  NavigateToEmbyAsync(string name, string url)
        {
            var credentials = await NetDiskHelper.GetEmbyCredentialAsync(deferredCard.CredentialsId);
            if (credentials == null) return false;
            var userFolder = await NetDiskHelper.GetNetDiskUserName(DriveType.Emby, credentials.user_id);
            var file = new Base_File_Info { drive_path_info = new Drive_Path_Info { drive_type = DriveType.Emby }, id = deferredCard.ItemId };
            // The same EmbyRecord.Item shape serves as the item for all four servers, filled only
            // with the card's name and item id.
            var item = new EmbyRecord.Item { Name = name, Id = deferredCard.ItemId };
            var imageInfo = new EmbyImageFileInfo(name, url, file, deferredCard.ItemId, deferredCard.MediaType,
                deferredCard.Subtitle, deferredCard.PlayerTitle, userFolder,
                new EmbyRelatedInfo(credentials, item, userFolder, string.Empty, string.Empty), null, null);

            // Like the other three helpers, it passes true as the last argument, whereas the blank
            // and error navigations above pass false.
            ShellPage.ShellNavigateToPage(sender, typeof(EmbyVideoDetailViewModel).FullName, imageInfo, true);
            return true;
        }
        #endregion
    }
}
