/*
 * Plots КБВ on a fixed 0 to 1 linear left axis and КСВ on a logarithmic right axis that starts at
 * 1, both against z. The constructor builds the axes and series once. Each Set call then rebinds
 * the data, rescales the КСВ and z axes, replaces the cut lines and redraws.
 */
#nullable enable
// ReSharper disable InconsistentNaming

using LongLine.Infrastructure.Extensions;

namespace LongLine.Models.Plot;

/// <summary>Модель графиков распределения КСВ и КБВ</summary>
internal class KSVPlotModel : DistributionPlotModel
{
    private readonly DistributionLogarithmicAxis _AxisKSV;
    private readonly LineSeries _SeriesKBV;
    private readonly LineSeries _SeriesKSV;

    /// <summary>Модель графиков распределения КСВ и КБВ</summary>
    public KSVPlotModel()
    {
        var axisKBV = new DistributionLinearAxis(AxisPosition.Left, "КБВ(z)", "KBV", "-", OxyColors.Red, 700) { Minimum = 0, Maximum = 1, MaximumPadding = 0.1 };
        var axisKSV = new DistributionLogarithmicAxis(AxisPosition.Right, "КСВ(z)", "KSV", "-", OxyColors.Blue, 700) { Minimum = 1, MinimumPadding = 0.1 };

        // Only the КСВ axis is kept, since Set rescales it and leaves the КБВ axis at its fixed
        // range.
        _AxisKSV = axisKSV;

        Axes.Add(axisKBV);
        Axes.Add(axisKSV);

        var seriesKBV = new LineSeries()
        {
            Title       = "КБВ(z)",
            Color       = axisKBV.TitleColor,
            YAxisKey    = axisKBV.Key,
            DataFieldX  = nameof(Point.X),
            DataFieldY  = nameof(Point.Y),
            CanTrackerInterpolatePoints = true,
            TrackerFormatString = $"{{0}}\r\n{{1}} = {{2:f3}} м\r\n{{3}} = {{4:f3}}",
        };

        var seriesKSV = new LineSeries()
        {
            Title       = "КСВ(z)",
            Color       = axisKSV.TitleColor,
            YAxisKey    = axisKSV.Key,
            DataFieldX  = nameof(Point.X),
            DataFieldY  = nameof(Point.Y),
            CanTrackerInterpolatePoints = true,
            TrackerFormatString = $"{{0}}\r\n{{1}} = {{2:f3}} м\r\n{{3}} = {{4:f3}}",
        };

        Series.Add(_SeriesKBV = seriesKBV);
        Series.Add(_SeriesKSV = seriesKSV);
    }

    /// <summary>Установка данных</summary>
    /// <param name="KSV">Распределение КСВ по длине линии</param>
    /// <param name="KBV">Распределение КБВ по длине линии</param>
    /// <param name="Lines">Список значений длин для которых показаны линии сечения</param>
    /// <param name="MaxKSV">Максимальное значение КСВ</param>
    /// <param name="MaxZ">Длина линии</param>
    public void Set(IEnumerable<Point> KSV, IEnumerable<Point> KBV, IEnumerable<double> Lines, double MaxKSV, double MaxZ)
    {
        _SeriesKBV.ItemsSource = KBV;
        _SeriesKSV.ItemsSource = KSV;

        // This gives ten percent headroom: a peak КСВ of 3 puts the axis top at 3.3.
        _AxisKSV.Maximum = 1.1 * MaxKSV;

        // With the base AbsoluteMinimum of 0, zoom and pan along z stay within 0 to MaxZ.
        AxisZ.AbsoluteMaximum = MaxZ;

        // Clearing first stops cut lines from earlier calls piling up.
        Annotations.Clear();
        Annotations.AddItems(Lines.Select(z => new LineAnnotation { X = z, Type = LineAnnotationType.Vertical, LineStyle = LineStyle.Dash, StrokeThickness = 2, Color = OxyColors.Red}));
        // Passing true makes the plot reread ItemsSource rather than only repaint.
        InvalidatePlot(true);
    }
}
