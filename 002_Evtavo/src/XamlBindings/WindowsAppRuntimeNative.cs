/*
 * Imports the Windows App Runtime load check by its exact entry-point name, with Unicode strings;
 * the call returns an int result.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace XamlBindings;

internal static class WindowsAppRuntimeNative
{
	[DllImport("Microsoft.WindowsAppRuntime.dll", EntryPoint = "WindowsAppRuntime_EnsureIsLoaded", ExactSpelling = true, CharSet = CharSet.Unicode)]
	internal static extern int WindowsAppRuntimeEnsureIsLoaded();
}
