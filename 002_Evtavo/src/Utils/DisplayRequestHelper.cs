/*
 * Keeps one DisplayRequest, created on first use, and tracks its state in IsRequestActived, so
 * repeated activate or release calls never stack or over-release.
 */
using Evtavo.Helpers;
using Evtavo.Services;
using Windows.System.Display;

namespace Evtavo.Utils;

/// <summary>Keeps the display awake through a Windows DisplayRequest while playback runs.</summary>
public sealed class DisplayRequestHelper : IDisplayRequestHelper
{
    private DisplayRequest? _displayRequest;

    public bool IsRequestActived { get; private set; }

    public bool ActiveDisplayRequest()
    {
        if (IsRequestActived) return true;
        try
        {
            _displayRequest ??= new DisplayRequest();
            _displayRequest.RequestActive();
            // Set only after RequestActive succeeds; a failure is logged and the method returns
            // false.
            IsRequestActived = true;
        }
        catch (Exception ex)
        {
            LogService.Log(ex);
        }
        return IsRequestActived;
    }

    public bool ReleaseDisplayRequest()
    {
        // Releasing with nothing active returns false without touching the request.
        if (!IsRequestActived) return false;
        try
        {
            _displayRequest?.RequestRelease();
            IsRequestActived = false;
            return true;
        }
        catch (Exception ex)
        {
            LogService.Log(ex);
            return false;
        }
    }

    /// <summary>
    /// Releases only when active, so repeated Dispose calls do nothing more.
    /// </summary>
    public void Dispose() => ReleaseDisplayRequest();
}
