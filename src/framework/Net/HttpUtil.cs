/*
 * Downloads a URL synchronously with WebClient and returns the body as raw bytes or as UTF-8 text.
 * Get catches nothing, so download failures reach the caller as exceptions from DownloadData.
 */
using UnityEngine;
using System.Net;
using System.Text;

namespace Assets.valdaren.framework.Net
{
    class HttpUtil
    {

        public HttpUtil()
        {
        }

        public static byte[] Get(string url)
        {
            Debug.Log("HttpGet:"+url);


            WebClient client = new WebClient();
            return client.DownloadData(url);
            
    }
        public static string GetString(string url)
        {
            byte[] buf = Get(url);
            // GetString returns null only when Get returns null.
            if (buf != null)
            {
                return System.Text.Encoding.UTF8.GetString(buf);
            }
            return null;

        }
    }
}
