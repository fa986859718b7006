using System.Windows.Controls;

namespace LongLine.Views;

/// <summary>
/// Логика взаимодействия для MeasureStandControl.xaml
/// </summary>
public partial class MeasureStandControl
{
    /// <summary>
    /// Builds the control from its XAML. The markup holds all the content.
    /// </summary>
    public MeasureStandControl ()
    {
        InitializeComponent();
    }
}
