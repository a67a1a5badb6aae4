using System;
using System.Diagnostics;
using System.IO;
using ConvenientLib.Models;

namespace ConvenientLib.Common.Utils
{
    /// <summary>
    /// 로그 유틸 클래스
    /// </summary>
    public static class LogUtils
    {
        /// <summary>
        /// 파일 잠금 객체
        /// </summary>
        private static readonly object _lock = new object();

        /// <summary>
        /// 호출한 메서드 정보와 함께 로그를 그날의 로그 파일에 저장
        /// </summary>
        /// <param name="text">로그 내용</param>
        public static void Save(string text)
        {
            var method = new StackFrame(1).GetMethod();
            var log = new LogInfo
            {
                Date = DateTime.Now,
                AssemblyName = method?.DeclaringType?.Assembly.GetName().Name,
                ClassName = method?.DeclaringType?.FullName,
                MethodName = method?.Name,
                LogText = text
            };

            var directory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs");
            var fileName = Path.Combine(directory, $"{log.Date:yyyyMMdd}.log");

            lock (_lock)
            {
                Directory.CreateDirectory(directory);
                File.AppendAllText(fileName, $"[{log.Date:yyyy-MM-dd HH:mm:ss.fff}] {log.AssemblyName} {log.ClassName}.{log.MethodName} : {log.LogText}{Environment.NewLine}");
            }
        }
    }
}
