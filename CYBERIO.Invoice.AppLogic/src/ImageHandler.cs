/*
 * Downloads each URL in order with one WebClient and returns the bytes keyed by URL.
 */
using System;
using System.Collections.Generic;
using System.Net;

namespace CYBERIO.Invoice
{
    public class ImageHandler
    {
        public static Dictionary<string, byte[]> GetImageFiles(List<string> urls)
        {
            Dictionary<string, byte[]> imageFiles = new Dictionary<string, byte[]>();
            // Any failure ends the loop silently, whether a bad download or a repeated URL that
            // Add rejects, and the dictionary keeps only the entries fetched before it.
            try
            {
                using (WebClient webClient = new WebClient())
                {
                    foreach (var url in urls)
                    {
                        var imgByte = webClient.DownloadData(url);
                        imageFiles.Add(url, imgByte);
                    }
                }
            }
            catch (System.Exception)
            {
            }


            return imageFiles;
        }
    }

}
