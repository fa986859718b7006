/*
 * Keeps the Z-axis range of three distribution plots in step. A mouse-wheel event, or a mouse
 * event while the right button is held, on one plot copies that plot's actual Z minimum and
 * maximum to the other two and redraws them.
 */
using System.Collections.Frozen;
using System.Windows;
using System.Windows.Input;

using LongLine.Models.Plot;

using OxyPlot.Wpf;

namespace LongLine.Views;

/// <summary>
/// Логика взаимодействия для DistributionsControl.xaml
/// </summary>
public partial class DistributionsControl
{
    /// <summary>
    /// Null until the first handled event. It is then built once and reused.
    /// </summary>
    private FrozenDictionary<PlotView, DistributionPlotModel> _Plots;

    private void InitializePlots ()
    {
        PlotView [] plots = { VoltageDistr, ImpedanceDistr, KSVDistr };
        // The cast throws if any of the three views holds a model that is not a
        // DistributionPlotModel.
        _Plots = plots.ToFrozenDictionary ( p => p, p => ( DistributionPlotModel ) p.Model );
    }

    public DistributionsControl ()
    {
        InitializeComponent ();
    }

    private void UpdateMousePlot ( object Sender, MouseEventArgs E )
    {
        if ( E is not MouseWheelEventArgs && E.RightButton != MouseButtonState.Pressed )
            return;

        if ( _Plots == null )
            InitializePlots ();

        if ( E.Source is not PlotView pw || pw.Model is not DistributionPlotModel plot || plot.AxisZ is not { } axis_z )
            return;

        var (min, max) = ( axis_z.ActualMinimum, axis_z.ActualMaximum );
        // Continues only if Sender appears among the logical parents that GetLogicalParents
        // returns for the plot view.
        if ( pw.GetLogicalParents ().FirstOrDefault ( obj => obj == Sender ) == null )
            return;
        foreach ( var ( m, model ) in _Plots )
            if ( pw != m )
            {
                model.AxisZ.Zoom ( min, max );
                // Passing false redraws the plot without refreshing its data.
                m.Model.InvalidatePlot ( false );
            }
    }
}
