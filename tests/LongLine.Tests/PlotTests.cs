/*
 * After a full update, the gamma plot's two line series must be bound to the absГ and argГ axes,
 * in that order.
 */
using LongLine.Models.Plot;

using OxyPlot;
using OxyPlot.Series;

namespace LongLine.Tests;

public class PlotTests
{
    [Fact]
    public void GammaSeriesLieOnTheirOwnAxes()
    {
        var model = new GammaPlotModel();

        ((IPlotModel)model).Update(true);

        Assert.Equal(["absГ", "argГ"], model.Series.Cast<LineSeries>().Select(s => s.YAxis.Key));
    }
}
