/*
 * Static helpers for reversible string transforms: a byte-shift-and-Base64 encoding of a key, and
 * AES encryption and decryption of UTF-8 text as Base64. The AES pair derives key and IV from the
 * passphrase in the same way, so output of AesEncryptBase64 decrypts only with the identical
 * CryptoKey. Both AES methods swallow every exception and return an empty string instead.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace CYBERIO.Invoice.App;

public class EncryptHelpers
{
    static public string EncryptCryptoKey(string key)
    {
        byte[] data = System.Text.Encoding.UTF8.GetBytes(key);

        // Adds the 1-based index to each byte: "ab" (0x61, 0x62) becomes 0x62, 0x64, Base64
        // "YmQ=". The byte sum wraps past 255, and Convert.ToByte throws once the index exceeds
        // 254.
        for (int i = 0; i < data.Length; i++)
        {
            data[i] += Convert.ToByte(i + 1);
        }

        return Convert.ToBase64String(data);
    }
    public static string AesEncryptBase64(string SourceStr, string CryptoKey)
    {
        string m_Result = string.Empty;

        try
        {
            AesCryptoServiceProvider aesProvider = new AesCryptoServiceProvider();
            MD5CryptoServiceProvider md5Provider = new MD5CryptoServiceProvider();
            SHA256CryptoServiceProvider shaProvider = new SHA256CryptoServiceProvider();
            var sSHA = shaProvider.ComputeHash(Encoding.UTF8.GetBytes(CryptoKey));
            var md5 = md5Provider.ComputeHash(Encoding.UTF8.GetBytes(CryptoKey));
            // SHA-256 yields 32 bytes, which selects AES-256; MD5 yields 16 bytes, exactly the AES
            // block size the IV needs. Mode and padding stay at the provider defaults, CBC with
            // PKCS7.
            aesProvider.Key = sSHA;
            aesProvider.IV = md5;
            byte[] inputBuffer = Encoding.UTF8.GetBytes(SourceStr);
            using (MemoryStream memory = new MemoryStream())
            {
                using (CryptoStream encStream = new CryptoStream(memory, aesProvider.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    encStream.Write(inputBuffer, 0, inputBuffer.Length);
                    // FlushFinalBlock writes the padded last block into the buffer; reading the
                    // buffer before this call would leave that block out.
                    encStream.FlushFinalBlock();
                    m_Result = Convert.ToBase64String(memory.ToArray());
                }
            }
        }
        catch (Exception)
        {
        }

        return m_Result;
    }

    public static string AesDecryptBase64(string SourceStr, string CryptoKey)
    {
        string m_Result = string.Empty;
        try
        {
            AesCryptoServiceProvider aesProvider = new AesCryptoServiceProvider();
            MD5CryptoServiceProvider md5Provider = new MD5CryptoServiceProvider();
            SHA256CryptoServiceProvider shaProvider = new SHA256CryptoServiceProvider();
            var sSHA = shaProvider.ComputeHash(Encoding.UTF8.GetBytes(CryptoKey));
            var md5 = md5Provider.ComputeHash(Encoding.UTF8.GetBytes(CryptoKey));
            aesProvider.Key = sSHA;
            aesProvider.IV = md5;
            byte[] inputBuffer = Convert.FromBase64String(SourceStr);
            using (MemoryStream memory = new MemoryStream())
            {
                using (CryptoStream decStream = new CryptoStream(memory, aesProvider.CreateDecryptor(), CryptoStreamMode.Write))
                {
                    decStream.Write(inputBuffer, 0, inputBuffer.Length);
                    decStream.FlushFinalBlock();
                    m_Result = Encoding.UTF8.GetString(memory.ToArray());
                }
            }
        }
        catch (Exception)
        {
        }

        return m_Result;
    }

}
