/*
 * Opens the about window as a modal dialog owned by the main window, and keeps the command
 * disabled while that window is open by holding it in a static field that the window's Closed
 * handler clears.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;

using LongLine.Views.Windows;

using MathCore.WPF.Commands;

namespace LongLine.Commands;

[MarkupExtensionReturnType(typeof(AboutCommand))]
class AboutCommand : Command
{
    private static AboutWindow? __Window;

    public override bool CanExecute(Object? c) => __Window is null;

    public override void Execute(Object? c)
    {
        var about_window = new AboutWindow()
        {
            Owner = Application.Current.MainWindow
        };
        __Window = about_window;
        about_window.Closed += OnWindowClosed;
        about_window.ShowDialog();
    }

    private void OnWindowClosed(Object? sender, EventArgs e)
    {
        __Window = null;
        // Makes WPF query CanExecute again, so controls bound to the command re-enable as soon as
        // the field is null.
        CommandManager.InvalidateRequerySuggested();
    }
}
