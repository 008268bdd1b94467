/*
 * Adds a SetForegroundWindow extension for WinUIEx windows that passes the window's native handle
 * to the user32 function of the same name.
 */
using Microsoft.UI;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Hosting;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using WinRT;
using WinUIEx;
using System.Runtime.InteropServices;
using Windows.Graphics;
using Windows.UI;
using WinRT.Interop;

namespace Evtavo.Helpers
{
    public static class WindowExtensions
    {    
        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// The IntPtr argument makes this call bind to the imported function, not back to this
        /// extension.
        /// </summary>
        public static void SetForegroundWindow(this WindowEx window) => WindowExtensions.SetForegroundWindow(WindowNative.GetWindowHandle((object) window));
    }
}
