/*
 * Computes digests. MD5 of bytes or of a UTF-8 string can be returned as raw bytes, and MD5 of a
 * string can be returned as lowercase hex. MD5, CRC32 or SHA-1 of a file's contents are returned
 * as lowercase hex. The file methods return an empty string when the file does not exist instead
 * of throwing. TcpClientConnection builds its XOR key from the raw MD5 bytes.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;

namespace Assets.valdaren.framework.IO
{
    public sealed class HashHelper
    {

        public HashHelper()
        {
        }


        public static byte[] md5value(byte[] source)
        {

            // Each call creates and clears its own MD5 instance, so concurrent calls share no
            // hasher.
            MD5 md5 = MD5.Create();
            byte[] newArr = md5.ComputeHash(source);
            md5.Clear();
            return newArr;
        }
        public static byte[] md5value(string str)
        {

            // The string is encoded as UTF-8 before hashing, and the result is always 16 bytes.
            // Nesting two calls, as the encryption key setter does, hashes that 16-byte digest
            // again.
            return md5value(System.Text.Encoding.UTF8.GetBytes(str));
        }

        public static string md5(string str)
        {

            MD5 md5 = MD5.Create();
            byte[] newArr = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(str));
            md5.Clear();
            StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < newArr.Length; i++)
            {
                // "x2" writes each byte as two lowercase, zero-padded hex digits: 0x0A becomes
                // "0a", and a 16-byte digest becomes 32 characters.
                sb.Append(newArr[i].ToString("x2"));
            }

            return sb.ToString();
        }


        public static string ComputeMD5(string fileName)
        {
            string hashMD5 = string.Empty;
            //检查文件是否存在，如果文件存在则进行计算，否则返回空值
            if (File.Exists(fileName))
            {
                // The using block closes the file even if hashing throws.
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    //计算文件的MD5值
                    MD5 calculator = MD5.Create();
                    Byte[] buffer = calculator.ComputeHash(fs);
                    calculator.Clear();
                    //将字节数组转换成十六进制的字符串形式
                    StringBuilder stringBuilder = new StringBuilder();
                    for (int i = 0; i < buffer.Length; i++)
                    {
                        stringBuilder.Append(buffer[i].ToString("x2"));
                    }
                    hashMD5 = stringBuilder.ToString();
                }//关闭文件流
            }
            return hashMD5;
        }


        public static String ComputeCRC32(String fileName)
        {
            String hashCRC32 = string.Empty;
            //检查文件是否存在，如果文件存在则进行计算，否则返回空值
            if (System.IO.File.Exists(fileName))
            {
                using (System.IO.FileStream fs = new System.IO.FileStream(fileName,
                    System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    //计算文件的CRC32值
                    Crc32 calculator = new Crc32();
                    // The hex string has two characters for each byte the calculator returns.
                    Byte[] buffer = calculator.ComputeHash(fs);
                    calculator.Clear();
                    //将字节数组转换成十六进制的字符串形式
                    StringBuilder stringBuilder = new StringBuilder();
                    for (int i = 0; i < buffer.Length; i++)
                    {
                        stringBuilder.Append(buffer[i].ToString("x2"));
                    }
                    hashCRC32 = stringBuilder.ToString();
                }//关闭文件流
            }
            return hashCRC32;
        }




        public static string ComputeSHA1(string fileName)
        {
            string hashSHA1 = string.Empty;
            //检查文件是否存在，如果文件存在则进行计算，否则返回空值
            if (File.Exists(fileName))
            {
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    //计算文件的SHA1值
                    SHA1 calculator = SHA1.Create();
                    // SHA-1 gives 20 bytes, so the result is 40 hex characters.
                    Byte[] buffer = calculator.ComputeHash(fs);
                    calculator.Clear();
                    //将字节数组转换成十六进制的字符串形式
                    StringBuilder stringBuilder = new StringBuilder();
                    for (int i = 0; i < buffer.Length; i++)
                    {
                        stringBuilder.Append(buffer[i].ToString("x2"));
                    }
                    hashSHA1 = stringBuilder.ToString();
                }//关闭文件流
            }
            return hashSHA1;
        }
    }
}
