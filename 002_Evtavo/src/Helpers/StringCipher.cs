namespace Evtavo.Helpers;

/// <summary>
/// Stand-in for the decoder of the encrypted string literals in NetDiskHelper.M115PlayUrl.cs
/// ("...".RTlUx0a5(key)). The cipher and its keys are not in the project and are not rebuilt:
/// like StringPool.DecodeAndCache, every literal decodes to an empty string.
/// </summary>
internal static class StringCipher
{
    public static string RTlUx0a5(this string cipherText, string key) => string.Empty;
}
