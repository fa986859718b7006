/*
 * Registers the dialog service as transient, so each resolution creates a new instance, and the
 * calculation service as a singleton shared by every consumer.
 */
using LongLine.Services.Interfaces;

using Microsoft.Extensions.DependencyInjection;

namespace LongLine.Services
{
    static class Registrator
    {
        public static IServiceCollection AddServices(this IServiceCollection services) => services
            .AddTransient<IUserDialog, UserDialogService>()
            .AddSingleton<ILongLineCalculation, LongLineCalculationService>();
    }
}
