using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;

namespace Resources;

internal partial class StringPool
{
	/// <summary>
	/// Returns the pooled string for slot 4631, decoding it from offset 140496 with length 72 on
	/// first use; later calls return the cached copy.
	/// </summary>
	public static string GetString4631()
	{
		return StringPool.CachedStrings[4631] ?? StringPool.DecodeAndCache(4631, 140496, 72);
	}

	public static string GetString4632()
	{
		return StringPool.CachedStrings[4632] ?? StringPool.DecodeAndCache(4632, 140568, 56);
	}

	public static string GetString4633()
	{
		return StringPool.CachedStrings[4633] ?? StringPool.DecodeAndCache(4633, 140624, 56);
	}

	public static string GetString4634()
	{
		return StringPool.CachedStrings[4634] ?? StringPool.DecodeAndCache(4634, 140680, 56);
	}

	public static string GetString4635()
	{
		return StringPool.CachedStrings[4635] ?? StringPool.DecodeAndCache(4635, 140736, 42);
	}

	public static string GetString4636()
	{
		// Each accessor passes its own slot, offset and length; a new entry starts where the
		// previous one ended, e.g. 140736 + 42 = 140778.
		return StringPool.CachedStrings[4636] ?? StringPool.DecodeAndCache(4636, 140778, 8);
	}

	public static string GetString4637()
	{
		return StringPool.CachedStrings[4637] ?? StringPool.DecodeAndCache(4637, 140786, 9);
	}

	public static string GetString4638()
	{
		return StringPool.CachedStrings[4638] ?? StringPool.DecodeAndCache(4638, 140795, 50);
	}
}
