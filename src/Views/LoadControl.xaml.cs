using System.Windows.Controls;

namespace LongLine.Views;

/// <summary>
/// Логика взаимодействия для LoadControl.xaml
/// </summary>
public partial class LoadControl
{
    /// <summary>
    /// Builds the control from its XAML. The markup holds all the content.
    /// </summary>
    public LoadControl ()
    {
        InitializeComponent();
    }
}
