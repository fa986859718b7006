/*
 * Plots the reflection coefficient along z, with magnitude in red on a left axis and phase in
 * radians in blue on a right axis, each drawn with circle markers.
 */
#nullable enable

namespace LongLine.Models.Plot;

/// <summary>Модель графика зависимости коэффициента отражения от нагрузки</summary>
internal class GammaPlotModel : DistributionPlotModel
{
    private readonly LineSeries _SeriesGammaAbs;
    private readonly LineSeries _SeriesGammaArg;

    /// <summary>Модель графика зависимости коэффициента отражения от нагрузки</summary>
    public GammaPlotModel()
    {
        // The YAxisKey of each series below is set from this axis Key, and that is what ties a
        // curve to its own vertical axis.
        var axis_gamma     = new DistributionLinearAxis(AxisPosition.Left, "|Г(z)|", "absГ", "-", OxyColors.Red, 700);
        var axis_gamma_arg = new DistributionLinearAxis(AxisPosition.Right, "arg{Г(z)}", "argГ", "rad", OxyColors.Blue, 700);

        Axes.Add(axis_gamma);
        Axes.Add(axis_gamma_arg);

        // Marker stroke and fill reuse the line colour, so points and line read as one series.
        _SeriesGammaAbs = new()
        {
            Title       = "|Г(z)|",
            Color       = OxyColors.Red,
            YAxisKey    = axis_gamma.Key,
            MarkerType  = MarkerType.Circle,
            MarkerSize  = 3,
            MarkerStroke = OxyColors.Red,
            MarkerFill  = OxyColors.Red,
            MarkerStrokeThickness = 1,
        };
        _SeriesGammaArg = new()
        {
            Title       = "arg{Г(z)}",
            Color       = OxyColors.Blue,
            YAxisKey    = axis_gamma_arg.Key,
            MarkerType  = MarkerType.Circle,
            MarkerSize  = 3,
            MarkerStroke = OxyColors.Blue,
            MarkerFill  = OxyColors.Blue,
            MarkerStrokeThickness = 1,
        };
        Series.Add(_SeriesGammaAbs);
        Series.Add(_SeriesGammaArg);
    }
}
