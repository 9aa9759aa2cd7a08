/*
 * Opens a file for reading, lets other readers share it, and exposes the stream as the public
 * field fs. If the open throws an IOException, the exception is logged and fs stays null, which
 * DataInputStream checks before reading.
 */
using UnityEngine;
using System.IO;

/**　
 * 文件输入类封装
 * */
namespace Assets.valdaren.framework.IO
{
    public class FileInputStream
    {

        public FileStream fs;

        //FileMode打开方式
        //FileAccess访问方式
        public FileInputStream(string url)
        {
            try
            {
                fs = new System.IO.FileStream(url, FileMode.Open, FileAccess.Read, FileShare.Read);
            }
            catch (System.IO.IOException ex)
            {

                Debug.Log(ex.ToString());
            }
        }

        public void close()
        {

            fs.Close();
        }

    }
}
