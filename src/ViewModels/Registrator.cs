/*
 * Registers the main window view model as a singleton, so every resolution from the service
 * container returns the same instance.
 */
#nullable enable

using System.Collections.Immutable;
using System.Windows;
using System.Windows.Markup;

using Microsoft.Extensions.DependencyInjection;

namespace LongLine.ViewModels;

internal static class Registrator
{
    public static IServiceCollection AddViewModels(this IServiceCollection services)
    {
        services.AddSingleton<MainWindowViewModel>();

        return services;
    }
}
