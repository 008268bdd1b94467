using System.Security.Cryptography;

namespace Evtavo.Helpers;

/// <summary>Digests of downloaded data.</summary>
public static class EncryptionHelper
{
    /// <summary>The MD5 digest of the bytes as lower-case hex.</summary>
    public static string GetMd5Hash(byte[] data) => Convert.ToHexStringLower(MD5.HashData(data));
}
