using System;
using System.Text;
using ConvenientLib.Common.Converts;
using ConvenientLib.Common.Cryption;
using ConvenientLib.URIs;
using ConvenientLib.Utils;

namespace ConvenientLib.Example
{
    /// <summary>
    /// 입력한 문자열로 라이브러리의 몇 가지 기능을 보여주는 예제
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            var text = args.Length > 0 ? string.Join(" ", args) : "ConvenientLib";
            var parameters = new URIParameterCollection { { "q", text } };

            Console.WriteLine($"입력: {text}");
            Console.WriteLine($"크기: {ConvertEx.BytesToSize(Encoding.UTF8.GetByteCount(text))}");
            Console.WriteLine($"Base64: {Base64.Encode(text)}");
            Console.WriteLine($"SHA-256: {Encrypt.Sha256(text)}");
            Console.WriteLine($"MD5: {Encrypt.Md5(text)}");
            Console.WriteLine($"쿼리: {parameters.GetParameterString()}");
        }
    }
}
