/*
 * Holds one process-wide set of public flags, reached through the lazily created Instance. Most of
 * the flags are named for a page's need to refresh its resources. Every such flag starts true, and
 * ResetPageRefresh sets a subset of them back to true. ExitLoginAccount logs the user out in a
 * fixed order: it resets those flags, trims the shell's back stack, clears stored credentials and
 * cached requests, and finally clears the login state in local settings.
 */
using Evtavo.Contracts.Services;
using Evtavo.Helpers;
using Evtavo.Services.Cache;
using Evtavo.Views;

namespace Evtavo;

/// <summary>
/// The constructor is private, so the only instance is the one Instance creates. The lock guards
/// only that creation, not reads or writes of the public fields.
/// </summary>
public class GlobalSetting {
    // 静态实例
    private static GlobalSetting _instance;

    // 用于线程安全的锁对象
    private static readonly object _instanceLock = new object();

    // 私有构造函数
    private GlobalSetting() {
    }

    /// <summary>
    /// These two flags start false; every flag declared below starts true.
    /// </summary>
    public bool _bIsOpenNativeVLCPlayer;
    public bool _IsLibVLCSharpModeSwitched;
    public bool _bHomePageResourceNeedRefresh = true;
    public bool _bRecentPageResourceNeedRefresh = true;
    public bool _bEmbyMediaSimplifiedPageResourceNeedRefresh = true;
    public bool _bJellyfinMediaSimplifiedPageResourceNeedRefresh = true;
    public bool _bFnosMediaSimplifiedPageResourceNeedRefresh = true;
    public bool _bZspaceMediaSimplifiedPageResourceNeedRefresh = true;
    public bool _bEmbyMediaDetailPageResourceNeedRefresh = true;
    public bool _bEmbyItemListPageResourceNeedRefresh = true;
    public bool _bJellyfinItemListPageResourceNeedRefresh = true;
    public bool _bFnosItemListPageResourceNeedRefresh = true;
    public bool _bZspaceItemListPageResourceNeedRefresh = true;
    public bool _bFilmPageResourceNeedRefresh = true;
    public bool _bTVShowPageResourceNeedRefresh = true;
    public bool _bAninePageResourceNeedRefresh = true;
    public bool _bCustomizePageResourceNeedRefresh = true;
    public bool _bFavoritePageResourceNeedRefresh = true;
    public bool _bDocumentaryPageResourceNeedRefresh = true;
    public bool _bMusicPageResourceNeedRefresh = true;
    public bool _bSecondaryPageResourceNeedRefresh = true;
    public bool _bTVSeriesPageResourceNeedRefresh = true;
    public bool _bOthersPageResourceNeedRefresh = true;
    public bool _bSearchVideoPageResourceNeedRefresh = true;

    /// <summary>
    /// Back stack trimming is skipped when the window content is not a ShellPage. Credentials and
    /// the request cache are cleared before the logged-in flag, name and id in local settings are
    /// reset.
    /// </summary>
    public async void ExitLoginAccount() {
        ResetPageRefresh();

        (App.MainWindow.Content as ShellPage)?.RemoveNoneMainPageBackStacks();

        // 登出同时清除账号的各项信息
        NetDiskHelper.ClearAllCredentialsInfo();

        // 清除所有关于账号的缓存
        RequestCacheStorage.Shared.RemoveAll();

        // 清除账号登录状态
        var iLocalSettingsService = App.GetService<ILocalSettingsService>();
        iLocalSettingsService.IsUerAccountLogged = false;
        iLocalSettingsService.UserAccountName = string.Empty;
        iLocalSettingsService.UserAccountId = string.Empty;
    }

    /// <summary>
    /// Sets 17 flags to true. It leaves unchanged the Emby, Jellyfin and Fnos simplified-page
    /// flags, the Emby detail-page flag and the search-page flag.
    /// </summary>
    public void ResetPageRefresh() {
        _bHomePageResourceNeedRefresh = true;
        _bRecentPageResourceNeedRefresh = true;
        _bEmbyItemListPageResourceNeedRefresh = true;
        _bJellyfinItemListPageResourceNeedRefresh = true;
        _bFnosItemListPageResourceNeedRefresh = true;
        _bZspaceItemListPageResourceNeedRefresh = true;
        _bZspaceMediaSimplifiedPageResourceNeedRefresh = true;
        _bFilmPageResourceNeedRefresh = true;
        _bTVShowPageResourceNeedRefresh = true;
        _bAninePageResourceNeedRefresh = true;
        _bCustomizePageResourceNeedRefresh = true;
        _bFavoritePageResourceNeedRefresh = true;
        _bMusicPageResourceNeedRefresh = true;
        _bDocumentaryPageResourceNeedRefresh = true;
        _bSecondaryPageResourceNeedRefresh = true;
        _bTVSeriesPageResourceNeedRefresh = true;
        _bOthersPageResourceNeedRefresh = true;
    }

    /// <summary>
    /// 获取GlobalSetting的唯一实例
    /// </summary>
    public static GlobalSetting Instance {
        get {
            // The lock is taken on every read, so two threads racing on first access still get the
            // same object. Later reads just return the stored instance under the lock.
            lock (_instanceLock) {
                if (_instance == null) {
                    _instance = new GlobalSetting();
                }
                return _instance;
            }
        }
    }
}
