/*
 * Base for the distribution plots: it adds a legend and a shared bottom z axis in metres that
 * stays at zero or above.
 */
#nullable enable

using LongLine.Infrastructure.Extensions;

namespace LongLine.Models.Plot;

internal class DistributionPlotModel : PlotModel
{
    public DistributionLinearAxis AxisZ { get; } = new(AxisPosition.Bottom, "z", "z", "м") { AbsoluteMinimum = 0 };
    protected DistributionPlotModel()
    {
        this.WithLegend();
        Axes.Add(AxisZ);
    }
}
