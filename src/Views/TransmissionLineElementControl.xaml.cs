using System.Windows.Controls;

namespace LongLine.Views;

/// <summary>
/// Логика взаимодействия для TransmissionLineElementControl.xaml
/// </summary>
public partial class TransmissionLineElementControl
{
    /// <summary>
    /// Builds the control from its XAML. The markup holds all the content.
    /// </summary>
    public TransmissionLineElementControl ()
    {
        InitializeComponent();
    }
}
