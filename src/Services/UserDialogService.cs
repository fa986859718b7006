/*
 * Opens a modal element-picker dialog centred on the mouse pointer and turns the user's choice
 * into a new line element view model with default values, or null when nothing usable was chosen.
 */
using System.Windows;
using System.Windows.Input;

using LongLine.Services.Interfaces;
using LongLine.ViewModels;
using LongLine.ViewModels.Domain;
using LongLine.Views.Windows;

namespace LongLine.Services
{
    class UserDialogService : IUserDialog
    {
        public LongLineElementViewModel? CreateLineElement()
        {
            var view_model = new AddLineElementDialogViewModel();
            var dialog_window = new AddLineElementDialogWindow { DataContext = view_model };
            var mouse_position = Mouse.GetPosition(null);
            dialog_window.WindowStartupLocation = WindowStartupLocation.Manual;
            // Subtracting half the declared Width and Height puts the pointer at the window's
            // centre.
            dialog_window.Left = mouse_position.X - dialog_window.Width / 2;
            dialog_window.Top = mouse_position.Y - dialog_window.Height / 2;

            // Setting DialogResult to true before closing is what makes ShowDialog return true;
            // closing the window any other way leaves the result false and the method returns
            // null.
            view_model.Completed += (_, _) =>
            {
                dialog_window.DialogResult = true;
                dialog_window.Close();
            };

            if (dialog_window.ShowDialog() != true) return null;
            // The selected caption picks the element type: a line starts with impedance 50 and
            // length 1, a loop with impedance 0, and any other caption gives null.
            return view_model.Elements.SelectedItem switch
            {
                "Линия" => new TransmissionLineViewModel { Impedance = 50, Length = 1 },
                "Шлейф" => new LoopViewModel { Impedance = 0 },
                _ => null,
            };
        }
    }
}
