namespace Peldatro.Infra.Caching.Core;

/// <summary>
/// A value read from an ICacheProvider.
/// </summary>
public class CacheValue<T>
{
    public CacheValue(T value)
    {
        Value = value;
    }

    public T Value { get; }
}
