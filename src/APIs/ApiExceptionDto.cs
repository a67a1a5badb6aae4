using System;

namespace ConvenientLib.APIs
{
    /// <summary>
    /// API 예외 DTO 클래스
    /// </summary>
    public class ApiExceptionDto
    {
        /// <summary>
        /// 상태 코드
        /// </summary>
        public int StatusCode { get; set; }

        /// <summary>
        /// 타임스탬프
        /// </summary>
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// 메시지
        /// </summary>
        public string Message { get; set; } = "";

        /// <summary>
        /// 경로
        /// </summary>
        public string Path { get; set; } = "";

        /// <summary>
        /// 생성자
        /// </summary>
        public ApiExceptionDto()
        {
            
        }
    }
}
