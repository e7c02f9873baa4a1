using System;
using System.Threading.Tasks;
using Peldatro.Infra.Caching.Core;

namespace Peldatro.Infra.Caching;

/// <summary>
/// Key/value cache that the contract classes read and write. The library's caller hands an
/// implementation in (a constructor argument or SetCacheProvider).
/// </summary>
public interface ICacheProvider
{
    /// <summary>
    /// The cached value under the key, or null on a miss.
    /// </summary>
    Task<CacheValue<T>> GetAsync<T>(string key);

    Task SetAsync<T>(string key, T value, TimeSpan expiration);
}
