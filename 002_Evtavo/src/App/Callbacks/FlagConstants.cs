/*
 * Named integer and unsigned flag constants, several sharing a value: NoneZero and DefaultZero are
 * both 0, and DefaultFlag, FlagOne and FlagOneAlt are all 1.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Diagnostics.CodeAnalysis;

namespace App.Callbacks;

internal static class FlagConstants
{
	public const int DefaultOne = 1;

	public const int NoneZero = 0;

	public const int DefaultZero = 0;

	public const uint Flag65536 = 65536U;

	public const uint DefaultFlag = 1U;

	public const uint Flag2 = 2U;

	public const uint FlagOne = 1U;

	public const uint FlagOneAlt = 1U;
}
