/*
 * Hashes text with SHA-256, SHA-512 or MD5 and returns the digest as uppercase hexadecimal, two
 * characters per byte. The results are 64, 128 and 32 characters long respectively.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace ConvenientLib.Common.Cryption
{
    /// <summary>
    /// 암호화 클래스
    /// </summary>
    public class Encrypt
    {
        /// <summary>
        /// SHA-256
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string Sha256(string text)
        {
            // Encoding.Default is the system ANSI code page on .NET Framework and UTF-8 on .NET
            // Core. Non-ASCII text can therefore hash differently between machines or runtimes.
            var hash = SHA256.Create().ComputeHash(Encoding.Default.GetBytes(text));
            StringBuilder sb = new StringBuilder();
            // X2 writes each byte as two uppercase hex digits, e.g. 10 becomes "0A".
            Array.ForEach(hash, x => sb.Append(x.ToString("X2")));
            return sb.ToString();
        }

        /// <summary>
        /// SHA-512
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string Sha5121(string text)
        {
            var hash = SHA512.Create().ComputeHash(Encoding.Default.GetBytes(text));
            StringBuilder sb = new StringBuilder();
            Array.ForEach(hash, x => sb.Append(x.ToString("X2")));
            return sb.ToString();
        }

        /// <summary>
        /// MD5
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string Md5(string text)
        {
            var hash = MD5.Create().ComputeHash(Encoding.Default.GetBytes(text));
            StringBuilder sb = new StringBuilder();
            Array.ForEach(hash, x => sb.Append(x.ToString("X2")));
            return sb.ToString();
        }
    }
}
