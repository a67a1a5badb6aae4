using System;
using System.Runtime.Caching;

namespace ConvenientLib.Caches
{
    /// <summary>
    /// 캐시 관리 클래스
    /// </summary>
    public class CacheManager : IDisposable
    {
        /// <summary>
        /// 인스턴스
        /// </summary>
        private static readonly CacheManager instance = new CacheManager();

        /// <summary>
        /// 인스턴스
        /// </summary>
        public static CacheManager Instance => instance;

        /// <summary>
        /// MemoryCache
        /// </summary>
        private MemoryCache cache = MemoryCache.Default;

        /// <summary>
        /// 생성자
        /// </summary>
        public CacheManager()
        {
            
        }

        /// <summary>
        /// 캐시 추가
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <param name="absoluteExpiration"></param>
        public void Add<T>(string key, T value, DateTimeOffset absoluteExpiration = default)
        {
            // The default expiration is ten minutes from now, by the local clock.
            if (absoluteExpiration == default)
                absoluteExpiration = DateTimeOffset.Now.AddMinutes(10);

            // MemoryCache.Default is shared, so every CacheManager, not only Instance, reads the
            // same store. Add keeps an existing entry under the same key and does not replace it.
            cache.Add(key, value, absoluteExpiration);
        }

        /// <summary>
        /// 키로 캐시 값 반환
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public T Get<T>(string key)
        {
            // A missing or expired key gives default(T). A stored value of another type throws
            // InvalidCastException.
            object obj = cache.Get(key);

            return obj == null ? default : (T)obj;
        }

        /// <summary>
        /// 키로 캐시 값 반환
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool TryGetValue<T>(string key, out T value)
        {
            // For non-nullable value types the null check is always true, so the result then
            // depends only on Contains.
            if (cache.Contains(key))
            {
                value = (T)cache.Get(key);
                return value != null;
            }

            value = default;
            return false;
        }

        #region IDisposable Support
        private bool disposedValue = false;

        /// <summary>
        /// Disposes
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // Only the reference is dropped. Later Add or Get calls on this instance then
                // throw NullReferenceException.
                if (disposing)
                {
                    // MemoryCache.Default 는 프로세스 전체가 함께 쓰므로 해제하지 않음
                    cache = null;
                }

                disposedValue = true;
            }
        }

        /// <summary>
        /// This code added to correctly implement the disposable pattern.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
