/*
 * Static helpers for a Unity client. They extract zip archives to disk, encrypt with AES, sort
 * integers, and toggle rendering or layers across a hierarchy. They also produce random values and
 * resolve localized text. The pseudo-random functions share one static state: scand sets it, and
 * each rand call advances it, so the same seed gives the same sequence. The locale functions read
 * SpartacusMain.instance.LocaleDict, which must already be loaded.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using Assets.valdaren.framework;
using Assets.valdaren.framework.util;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;
using System.Text.RegularExpressions;

namespace Assets.valdaren.framework.util
{
    public static class Common
    {
        public enum SortType
        {
            ASC,
            DESC
        }

        public enum StretchBase
        {
            None,
            OnHeight,
            OnWidth
        }

        /// <summary>
        /// State of the pseudo-random sequence. It starts at 100, scand replaces it and each rand
        /// call advances it.
        /// </summary>
        public static long r = 100;

        /// <summary>
        /// Returns true on success, or false with the exception message in err. unZipDir is joined
        /// to entry names by plain concatenation, so it needs a trailing separator. Creating the
        /// base directory happens before the try, so a failure there throws instead of returning
        /// false.
        /// </summary>
        public static bool UnZipFile(byte[] zipBytes, string unZipDir, out string err)
        {
            err = string.Empty;
            if (!Directory.Exists(unZipDir))
            {
                //目录不存在则创建
                Directory.CreateDirectory(unZipDir);
            }
            try
            {
                string baseDir = Path.GetFullPath(unZipDir);
                using (ZipInputStream s = new ZipInputStream(new MemoryStream(zipBytes)))
                {
                    ZipEntry theEntry;
                    while ((theEntry = s.GetNextEntry()) != null)
                    {
                        // Entries whose names are rooted or resolve outside the base directory are
                        // skipped, and extraction continues with the next entry.
                        if (Path.IsPathRooted(theEntry.Name) ||
                            !Path.GetFullPath(unZipDir + theEntry.Name).StartsWith(baseDir, StringComparison.Ordinal))
                        {
                            continue;
                        }
                        string directoryName = Path.GetDirectoryName(theEntry.Name);
                        string fileName = Path.GetFileName(theEntry.Name);

                        if (directoryName.Length > 0)
                        {
                            Directory.CreateDirectory(unZipDir + directoryName);
                        }
                        if (!directoryName.EndsWith("//"))
                            directoryName += "//";
                        if (fileName != String.Empty)
                        {
                            using (FileStream streamWriter = File.Create(unZipDir + theEntry.Name))
                            {
                                int size = 2048;
                                byte[] data = new byte[2048];
                                while (true)
                                {
                                    // Copies the current entry in 2048 byte chunks until Read
                                    // returns 0, which ends that entry's data.
                                    size = s.Read(data, 0, data.Length);
                                    if (size > 0)
                                    {
                                        streamWriter.Write(data, 0, size);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                err = ex.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// AES加密
        /// </summary>
        /// <param name="inputdata">输入的数据</param>  
        /// <param name="key">32位字符</param>  
        public static byte[] AESEncrypt(byte[] inputdata, byte[] key)
        {
            // Rijndael with its default 128 bit block size is used in CBC mode with PKCS7 padding.
            // The key must be 16, 24 or 32 bytes, or setting it throws. The IV is fixed, so
            // decryption has to use the same IV. Output is padded to the next multiple of 16, so
            // 20 bytes give 32 and 16 bytes also give 32.
            SymmetricAlgorithm mCSP = Rijndael.Create();
            byte[] encryptdata = inputdata;
            mCSP.Key = key;
            mCSP.IV = Encoding.Default.GetBytes("1234567890abcdef");
            mCSP.Mode = CipherMode.CBC;
            mCSP.Padding = PaddingMode.PKCS7;
            MemoryStream msEncrypt = new MemoryStream();
            CryptoStream encStream = new CryptoStream(msEncrypt, mCSP.CreateEncryptor(), CryptoStreamMode.Write);
            //加密写入
            encStream.Write(encryptdata, 0, encryptdata.Length);
            encStream.FlushFinalBlock();
            //返回加密的字节流  
            byte[] ret = msEncrypt.ToArray();
            encStream.Close();
            msEncrypt.Close();
            return ret;
        }

        //对int数组进行冒泡排序
        public static int[] Sort(int[] array, SortType type)
        {
            // Sorts in place and returns the same array. Example ASC on [3,1,2]: the first pass
            // gives [1,3,2] and then [1,2,3], and the second pass swaps nothing. Equal neighbours
            // are never swapped.
            for (int i = 0; i < array.Length - 1; i++)
            {
                for (int j = 0; j < array.Length - 1 - i; j++)
                {
                    if (type == SortType.ASC && array[j] <= array[j + 1]) continue;
                    if (type == SortType.DESC && array[j] >= array[j + 1]) continue;
                    int temp = array[j];
                    array[j] = array[j + 1];
                    array[j + 1] = temp;
                }
            }
            return array;
        }

        public static void setVisible(this GameObject _go, bool _visible)
        {
            // Without the includeInactive flag, renderers under inactive children are left
            // unchanged.
            Renderer[] renders = _go.GetComponentsInChildren<Renderer>();
            foreach (Renderer render in renders)
                render.enabled = _visible;
        }

        public static void setLayer(this GameObject _go, int _layer)
        {
            Transform[] trans = _go.GetComponentsInChildren<Transform>();
            foreach (Transform tran in trans)
                tran.gameObject.layer = _layer;
        }

        //产生的随机数序列需要和服务端的随机数发生器同步！
        public static void scand(long v)
        {
            r = v;
        }

        //不同步的结果将不能拿到正常的随机数
        public static long rand()
        {
            // Example: from 100, the next value is 100*16807+100 = 1680800, which is below the
            // modulus. Starting below 2147483647, the product stays below 2^46 and fits in a long.
            r = (r * 16807 + 100) % 2147483647;
            return r;
        }

        public static int getRandom(int a)
        {
            // a must not be 0, or the modulo throws. Example: r 1680800 and a 6 give 2. Abs keeps
            // results from a negative seed non-negative.
            int ret = (int)Mathf.Abs(rand() % a);
            return ret;
        }

        public static string getrKey(byte length)
        {
            string rValue = String.Empty;

            byte[] randomBytes = new byte[length];
            RNGCryptoServiceProvider rd = new RNGCryptoServiceProvider();
            rd.GetBytes(randomBytes);
            for (int i = 0; i < length; i++)
            {
                // 65 plus a value from 0 to 24 gives the codes 65 to 89, so each character is a
                // capital letter from 'A' to 'Y'.
                rValue += (char)(65 + randomBytes[i] % 25);
            }

            return rValue;
        }


        public static string replaceXMLWithLocale(string xml)
        {
            // Matches tokens of the form xml_, word characters, underscore, a digit and more word
            // characters, such as xml_title_1a. Each token found in LocaleDict is replaced
            // everywhere in the string. Unknown tokens are left in place and logged.
            string pattern = "xml_\\w+_\\d+\\w+";

            Regex r = new Regex(pattern);

            MatchCollection mc = r.Matches(xml);

            foreach (Match ma in mc)
            {
                if (SpartacusMain.instance.LocaleDict.ContainsKey(ma.Value))
                {
                    xml = xml.Replace(ma.Value, SpartacusMain.instance.LocaleDict[ma.Value]);
                }
                else
                {
                    Debug.Log("nothing find in dic with the key " + ma.Value);
                }
            }
            return xml;
        }

        /// <summary>
        /// Returns the localized value, or an empty string with a log message when the dictionary
        /// is null or the key is missing.
        /// </summary>
        public static string getLocaleString(this string key)
        {
            if (SpartacusMain.instance.LocaleDict != null)
            {
                if (SpartacusMain.instance.LocaleDict.ContainsKey(key))
                {
                    return SpartacusMain.instance.LocaleDict[key];
                }
                else
                {
                    Debug.Log("nothing find in dic with the key " + key);
                }
            }
            else
            {
                Debug.Log("Error! LocaleDict is null");
            }
            return String.Empty;

        }

    }
}
