using CYBERIO.Invoice.App;

namespace CYBERIO.Invoice.Security;

/// <summary>
/// AES of a string with a key, as the backup file uses it; the cipher is EncryptHelpers'.
/// </summary>
public static class AES256
{
    public static string EncryptString(string source, string key) => EncryptHelpers.AesEncryptBase64(source, key);

    public static string DecryptString(string source, string key) => EncryptHelpers.AesDecryptBase64(source, key);
}
