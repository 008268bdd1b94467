/*
 * Platform invoke declarations for two Win32 calls. One writes a minidump of a process to an open
 * file handle, with the dump contents chosen by MiniDumpOptions. The other reads the DPI of a
 * window. MiniDumpOptions is a flags enum, so options combine with bitwise OR before they are
 * passed as the dump type.
 */
using System;
using System.Runtime.InteropServices;

public static class NativeMethods
{
	/// <summary>
	/// Returns false when the dump fails. The file handle must be open for writing, and the
	/// exception, user stream and callback pointers may be zero when none is supplied.
	/// </summary>
	[DllImport("dbghelp.dll", EntryPoint = "MiniDumpWriteDump")]
	public static extern bool MiniDumpWriteDump(IntPtr hProcess, int processId, IntPtr hFile, NativeMethods.MiniDumpOptions dumpType, IntPtr expParam, IntPtr userStreamParam, IntPtr callbackParam);

	/// <summary>
	/// Returns the window's DPI, 96 at 100 percent scaling, and 0 for an invalid handle; a value of
	/// 144 gives a scale factor of 144 / 96 = 1.5.
	/// </summary>
	[DllImport("user32.dll", EntryPoint = "GetDpiForWindow")]
	public static extern uint GetDpiForWindow(IntPtr hwnd);

	/// <summary>
	/// Combine members with |: MiniDumpWithDataSegs | MiniDumpWithHandleData gives 1 + 4 = 5.
	/// </summary>
	[Flags]
	public enum MiniDumpOptions : uint
	{
		MiniDumpNormal = 0U,
		MiniDumpWithDataSegs = 1U,
		MiniDumpWithFullMemory = 2U,
		MiniDumpWithHandleData = 4U,
		MiniDumpFilterMemory = 8U,
		MiniDumpScanMemory = 16U,
		MiniDumpWithUnloadedModules = 32U,
		MiniDumpWithIndirectlyReferencedMemory = 64U,
		MiniDumpFilterModulePaths = 128U,
		MiniDumpWithProcessThreadData = 256U,
		MiniDumpWithPrivateReadWriteMemory = 512U,
		MiniDumpWithoutOptionalData = 1024U,
		MiniDumpWithFullMemoryInfo = 2048U,
		MiniDumpWithThreadInfo = 4096U,
		MiniDumpWithCodeSegs = 8192U,
		MiniDumpWithoutAuxiliaryState = 16384U,
		MiniDumpWithFullAuxiliaryState = 32768U,
		MiniDumpWithPrivateWriteCopyMemory = 65536U,
		MiniDumpIgnoreInaccessibleMemory = 131072U,
		MiniDumpWithTokenInformation = 262144U,
		MiniDumpWithModuleHeaders = 524288U,
		MiniDumpFilterTriage = 1048576U,
		MiniDumpWithAvxXStateContext = 2097152U,
		MiniDumpWithIptTrace = 4194304U,
		MiniDumpScanInaccessiblePartialPages = 8388608U,
		MiniDumpFilterWriteCombinedMemory = 8388609U,
		/// <summary>
		/// Equals 2^25 - 1, which has the low 25 bits set, so ANDing an option value with it keeps
		/// only those bits.
		/// </summary>
		MiniDumpValidTypeFlags = 33554431U
	}
}
