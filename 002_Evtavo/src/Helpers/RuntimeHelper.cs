/*
 * Checks package identity through kernel32, calling it again on each read of IsMSIX.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace Evtavo.Helpers;

public class RuntimeHelper
{
    [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    private static extern int GetCurrentPackageFullName(ref int packageFullNameLength, StringBuilder? packageFullName);

    /// <summary>True when the process runs with package identity (APPMODEL_ERROR_NO_PACKAGE is 15700).</summary>
    public static bool IsMSIX
    {
        get
        {
            if (!OperatingSystem.IsWindows()) return false;
            var length = 0;
            // A zero length and no buffer only probe, so no name is written; any code but 15700
            // counts as packaged.
            return GetCurrentPackageFullName(ref length, null) != 15700L;
        }
    }
}
