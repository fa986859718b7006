// Stand-in for OxyPlot.Wpf's PlotView (OxyPlot.Wpf is not served by any registry here): a plain
// control that holds its plot model and does not draw it.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://oxyplot.org/wpf", "OxyPlot.Wpf")]

namespace OxyPlot.Wpf;

public class PlotView : Control
{
    public static readonly DependencyProperty ModelProperty = DependencyProperty.Register(
        nameof(Model), typeof(PlotModel), typeof(PlotView), new PropertyMetadata(null));

    public PlotModel? Model { get => (PlotModel?)GetValue(ModelProperty); set => SetValue(ModelProperty, value); }
}
