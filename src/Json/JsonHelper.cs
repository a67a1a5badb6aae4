using Newtonsoft.Json;

namespace ConvenientLib.Json
{
    /// <summary>
    /// JSON 변환 클래스
    /// </summary>
    public static class JsonHelper
    {
        /// <summary>
        /// 객체 -> JSON 문자열로 변환
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        /// <summary>
        /// JSON 문자열 -> 객체로 변환 (비어 있거나 JSON이 아니면 기본값)
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="json"></param>
        /// <returns></returns>
        public static T Deserialize<T>(string json)
        {
            if (string.IsNullOrWhiteSpace(json))
                return default;

            try
            {
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch (JsonException)
            {
                return default;
            }
        }
    }
}
