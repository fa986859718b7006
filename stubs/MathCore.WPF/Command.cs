// Stand-in for MathCore.WPF.Commands.Command (MathCore.WPF is not served by any registry here): a
// command that is also a markup extension, and the factories that build commands from delegates.
using System.Windows.Input;
using System.Windows.Markup;

namespace MathCore.WPF.Commands;

public abstract class Command : MarkupExtension, ICommand
{
    public event EventHandler? CanExecuteChanged
    {
        add => CommandManager.RequerySuggested += value;
        remove => CommandManager.RequerySuggested -= value;
    }

    public virtual bool CanExecute(object? parameter) => true;

    public abstract void Execute(object? parameter);

    public override object ProvideValue(IServiceProvider sp) => this;

    public static Command New(Action Execute) => new DelegateCommand(_ => Execute(), _ => true);

    public static Command New(Func<Task> Execute) => new DelegateCommand(async _ => await Execute(), _ => true);

    public static Command New<T>(Action<T?> Execute, Func<T?, bool>? CanExecute = null) =>
        new DelegateCommand(p => Execute(p is T t ? t : default), p => CanExecute?.Invoke(p is T t ? t : default) ?? true);

    private sealed class DelegateCommand(Action<object?> OnExecute, Func<object?, bool> OnCanExecute) : Command
    {
        public override bool CanExecute(object? parameter) => OnCanExecute(parameter);

        public override void Execute(object? parameter) => OnExecute(parameter);
    }
}
