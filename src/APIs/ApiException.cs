using System;

namespace ConvenientLib.APIs
{
    /// <summary>
    /// API 예외 클래스
    /// </summary>
    public class ApiException : Exception
    {
        /// <summary>
        /// 상태 코드
        /// </summary>
        public int StatusCode { get; }

        /// <summary>
        /// 타임스탬프
        /// </summary>
        public DateTime Timestamp { get; }

        /// <summary>
        /// 경로
        /// </summary>
        public string Path { get; }

        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="message"></param>
        /// <param name="dto"></param>
        public ApiException(string message, ApiExceptionDto dto) : base(message)
        {
            // The DTO's Message is not copied here; the constructor passes it to the base
            // exception message instead. A null dto throws at this line.
            StatusCode = dto.StatusCode;
            Timestamp = dto.Timestamp;
            Path = dto.Path;
        }
    }
}
