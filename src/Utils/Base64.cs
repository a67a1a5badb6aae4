using System;
using System.Text;

namespace ConvenientLib.Utils
{
    public static class Base64
    {
        public static string Encode(string plainText)
        {
            if (string.IsNullOrEmpty(plainText)) return string.Empty;

            var plainTextBytes = Encoding.UTF8.GetBytes(plainText);
            return Convert.ToBase64String(plainTextBytes);
        }


        public static string Decode(string base64String)
        {
            if (string.IsNullOrEmpty(base64String)) return string.Empty;

            var base64Bytes = Convert.FromBase64String(base64String);
            return Encoding.UTF8.GetString(base64Bytes);
        }
    }
}
