/*
 * Gives bindings the main window view model, resolving it from App.Services on each access.
 */
#nullable enable
#pragma warning disable CA1822

using Microsoft.Extensions.DependencyInjection;

namespace LongLine.ViewModels;

/// <summary>Локатор вьюмоделей</summary>
internal class ViewModelLocator
{
    public MainWindowViewModel MainWindowModel => App.Services.GetRequiredService<MainWindowViewModel>();
}
