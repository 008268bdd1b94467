/*
 * Fetches an update configuration through NtHelper and compares it with the app's own version code
 * to decide whether to offer an update. CheckUpdate returns false only when the configuration is
 * missing or carries a nonzero code. It returns true in every other case, whether or not an update
 * is needed. When the app is behind, it either calls NtHelper.ForceUpdate or queues an update
 * dialog on the UI thread.
 */
using Evtavo.Helpers;
using Evtavo.Views;
using Microsoft.UI.Dispatching;

using static Evtavo.Helpers.NtHelperRecord;
using static Evtavo.Services.UpdateService;


namespace Evtavo.Services;

public class UpdateService
{
    public async Task<bool> CheckUpdate()
    {
        var _Record = await NtHelper.Query_GetUpdateConfig();
        if (_Record == null)
        {
            LogService.Log(Tags.DateInterface, Tags.UpgradeHelper, Tags.DataManager, 34);
            return await Task.FromResult(false);
        }

        if (_Record.code != 0)
        {
            LogService.Log($"{Tags.Fail}{_Record.code}", Tags.UpgradeHelper, Tags.DataManager, 39);
            return await Task.FromResult(false);
        }

        var cur = XamlBindings.AppInfo.GetVersionCode();
        LogService.Log($"{Tags.Current}{cur}{Tags.Data}{_Record.data.current_version}", Tags.UpgradeHelper, Tags.DataManager, 44);
        // The app counts as up to date when its code is at or above current_version, and no dialog
        // is shown.
        if (cur >= _Record.data.current_version)
        {
            LogService.Log(Tags.True, Tags.UpgradeHelper, Tags.DataManager, 49);
            return await Task.FromResult(true);
        }

        if (forceUpdate)
        {
            LogService.Log(Tags.test, Tags.UpgradeHelper, Tags.DataManager, 55);
            NtHelper.ForceUpdate();
        }
        else
        {
            UpdateType type;
            // A version below min_support_version must update; a version between the minimum and
            // the current one may update quietly. For example, with minimum 6 and current 8,
            // version 5 gives ForceUpdate and version 7 gives SilentUpdate.
            if (cur < _Record.data.min_support_version)
                type = UpdateType.ForceUpdate;
            else
                type = UpdateType.SilentUpdate;
            LogService.Log(Tags.UpdateType + type.ToString(), Tags.UpgradeHelper, Tags.DataManager, 74);
            // The dialog touches window content, so it is queued on the UI dispatcher; the cast
            // requires the main window content to be a ShellPage.
            UIDispatcher.TryEnqueue(DispatcherQueuePriority.Low,
                () =>
                {
                    ((ShellPage)App.MainWindow.Content).NavigateToUpdateContentDialog(_Record.data, type);
                });
        }
        return await Task.FromResult(true);
    }
    public enum UpdateType
    {
        ForceUpdate,
        SilentUpdate,
        WindowsStableUpdate
    }
    /// <summary>
    /// This flag is static and shared by all instances; when set, it takes the NtHelper.ForceUpdate
    /// path instead of the dialog.
    /// </summary>
    private static bool forceUpdate = false;
}
