#nullable enable

using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;

using MathCore.WPF.Commands;

namespace LongLine.ViewModels;

/// <summary>
/// Choice of the kind of element to insert into the line chain.
/// </summary>
internal class AddLineElementDialogViewModel : ViewModel
{
    public ElementsList Elements { get; } = ["Линия", "Шлейф"];

    /// <summary>
    /// Raised when the user confirms the choice.
    /// </summary>
    public event EventHandler? Completed;

    [field: AllowNull, MaybeNull]
    public ICommand CompleteCommand => field ??= Command.New(() => Completed?.Invoke(this, EventArgs.Empty));

    internal class ElementsList : List<string>
    {
        public string? SelectedItem { get; set; }
    }
}
