using LongLine.Views.Windows;

using Microsoft.Extensions.DependencyInjection;

namespace LongLine.Views
{
    static class Registrator
    {
        /// <summary>
        /// Windows are transient so each request gets a new window.
        /// </summary>
        public static IServiceCollection AddViews(this IServiceCollection services) => services
            .AddTransient<MainWindow>()
            .AddTransient<AboutWindow>()
            .AddTransient<AddLineElementDialogWindow>();
    }
}
