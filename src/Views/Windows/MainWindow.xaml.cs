using System.Windows;

namespace LongLine.Views.Windows;

/// <summary>
/// Логика взаимодействия для MainWindow.xaml
/// </summary>
public partial class MainWindow 
{
    /// <summary>
    /// Builds the window from its XAML. The markup holds all the content.
    /// </summary>
    public MainWindow ()
    {
        InitializeComponent();
    }
}
