using System.Windows.Controls;

namespace LongLine.Views;

/// <summary>
/// Логика взаимодействия для LongLineControl.xaml
/// </summary>
public partial class LongLineControl
{
    /// <summary>
    /// Builds the control from its XAML. The markup holds all the content.
    /// </summary>
    public LongLineControl ()
    {
        InitializeComponent();
    }
}
