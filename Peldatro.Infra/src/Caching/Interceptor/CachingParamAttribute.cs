using System;

namespace Peldatro.Infra.Caching.Interceptor;

/// <summary>
/// Marks a service method parameter that is part of the cache key.
/// </summary>
[AttributeUsage(AttributeTargets.Parameter)]
public class CachingParamAttribute : Attribute
{
}
