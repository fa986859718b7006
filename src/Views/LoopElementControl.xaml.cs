using System.Windows.Controls;

namespace LongLine.Views;

/// <summary>
/// Логика взаимодействия для LoopElementControl.xaml
/// </summary>
public partial class LoopElementControl
{
    /// <summary>
    /// Builds the control from its XAML. The markup holds all the content.
    /// </summary>
    public LoopElementControl ()
    {
        InitializeComponent();
    }
}
