/*
 * Turns a server string back into T by Base64-decoding it, gunzipping the bytes, reading them as
 * UTF-8 text and deserializing the JSON with Newtonsoft.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using Newtonsoft.Json;

namespace CYBERIO.Invoice.Gzip
{
    /// <summary>
    /// Lists the server packs into a Response message: JSON, gzip-compressed, then Base64.
    /// </summary>
    public static class Gzip<T>
    {
        public static T UnZip(string value)
        {
            // Null, empty or whitespace input returns default(T), which is null for reference
            // types, without any decoding.
            if (string.IsNullOrWhiteSpace(value))
            {
                return default(T);
            }
            using (var input = new MemoryStream(Convert.FromBase64String(value)))
            using (var zip = new GZipStream(input, CompressionMode.Decompress))
            using (var reader = new StreamReader(zip, Encoding.UTF8))
            {
                return JsonConvert.DeserializeObject<T>(reader.ReadToEnd());
            }
        }
    }
}
