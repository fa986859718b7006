/*
 * Shorthand for resolving a required class service T; GetRequiredService throws when none is
 * registered.
 */
#nullable disable
using System;
using Microsoft.Extensions.DependencyInjection;

namespace LongLine.Infrastructure.Extensions
{
    internal static class ServiceProviderEx
    {
        public static T Get<T>(this IServiceProvider provider) where T : class => provider.GetRequiredService<T>();
    }
}
