using System.Windows.Controls;

namespace LongLine.Views;

/// <summary>
/// Логика взаимодействия для GeneratorControl.xaml
/// </summary>
public partial class GeneratorControl
{
    /// <summary>
    /// Builds the control from its XAML. The markup holds all the content.
    /// </summary>
    public GeneratorControl ()
    {
        InitializeComponent();
    }
}
