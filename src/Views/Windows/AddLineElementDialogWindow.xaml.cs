using System.Windows;

namespace LongLine.Views.Windows;

/// <summary>
/// Логика взаимодействия для AddLineElementDialogWindow.xaml
/// </summary>
public partial class AddLineElementDialogWindow
{
    /// <summary>
    /// Builds the dialog from its XAML. The markup holds all the content.
    /// </summary>
    public AddLineElementDialogWindow ()
    {
        InitializeComponent();
    }
}
