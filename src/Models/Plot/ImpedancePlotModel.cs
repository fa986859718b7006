#nullable enable

using LongLine.Infrastructure.InterpolationAlgorithms;
// ReSharper disable InconsistentNaming

namespace LongLine.Models.Plot;

/// <summary>Модель графика распределения полного комплексного сопротивления</summary>
internal class ImpedancePlotModel : DistributionPlotModel
{
    private readonly DistributionLinearAxis _AxisR;
    private readonly DistributionLinearAxis _AxisX;
    private readonly LineSeries _SeriesR;
    private readonly LineSeries _SeriesW;
    private readonly LineSeries _SeriesX;

    /// <summary>Модель графика распределения полного комплексного сопротивления</summary>
    public ImpedancePlotModel()
    {
        // Resistance is never negative, so its axis starts at 0; reactance can take either sign
        // and gets padding both ways.
        var axisR = new DistributionLinearAxis(AxisPosition.Left, "R(z)", "R", "Ом", OxyColors.Red, 700) { Minimum = 0, MaximumPadding = 0.1 };
        var axisX = new DistributionLinearAxis(AxisPosition.Right, "X(z)", "X", "Ом", OxyColors.Blue, 700) { MinimumPadding = 0.1, MaximumPadding = 0.1 };

        Axes.Add(axisR);
        Axes.Add(axisX);

        // DataFieldX and DataFieldY read each Point through reflection; the spline smooths between
        // the computed samples.
        var seriesR = new LineSeries()
        {
            Title       = "R(z)",
            Color       = OxyColors.Red,
            YAxisKey    = axisR.Key,
            DataFieldX  = nameof(Point.X),
            DataFieldY  = nameof(Point.Y),
            InterpolationAlgorithm = new Spline { Tension = 0.5},
            CanTrackerInterpolatePoints = true,
            TrackerFormatString = $"{{0}}\r\n{{1}} = {{2:f3}} м\r\n{{3}} = {{4:f3}} Ом",
        };
        // W(z) shares the resistance axis so the characteristic impedance can be compared with R
        // directly; it is drawn unsmoothed.
        var seriesW = new LineSeries()
        {
            Title       = "W(z)",
            Color       = OxyColors.Red,
            LineStyle   = LineStyle.Dash,
            Dashes      = [4,4],
            YAxisKey    = axisR.Key,
            DataFieldX  = nameof(Point.X),
            DataFieldY  = nameof(Point.Y),
            CanTrackerInterpolatePoints = true,
            TrackerFormatString = $"{{0}}\r\n{{1}} = {{2:f3}} м\r\n{{3}} = {{4:f3}} Ом",
        };
        // Reactance on its own axis.
        var seriesX = new LineSeries()
        {
            Title       = "X(z)",
            Color       = OxyColors.Blue,
            YAxisKey    = axisX.Key,
            DataFieldX  = nameof(Point.X),
            DataFieldY  = nameof(Point.Y),
            InterpolationAlgorithm = new Spline { Tension = 0.5},
            CanTrackerInterpolatePoints = true,
            TrackerFormatString = $"{{0}}\r\n{{1}} = {{2:f3}} м\r\n{{3}} = {{4:f3}} Ом",
        };

        Series.Add(seriesR);
        Series.Add(seriesW);
        Series.Add(seriesX);

        _AxisR   = axisR;
        _AxisX   = axisX;
        _SeriesR = seriesR;
        _SeriesW = seriesW;
        _SeriesX = seriesX;
    }

    /// <summary>Установка данных</summary>
    /// <param name="DistributionR">Распределение сопротивления по длине линии</param>
    /// <param name="DistributionX">Распределение реактивного сопротивления по длине линии</param>
    /// <param name="DistributionW">Распределение волнового сопротивления по длине линии</param>
    /// <param name="Lines">Список значений длин для которых показаны линии сечения</param>
    /// <param name="MaxR">Максимальное значение активного сопротивления по длине линии</param>
    /// <param name="MinMaxX">Минимальное-максимальное значения реактивного сопротивления по длине линии</param>
    /// <param name="MaxZ">Максимальное значение длины линии</param>
    public void Set(IEnumerable<Point> DistributionR, IEnumerable<Point> DistributionX, IEnumerable<Point> DistributionW, IEnumerable<double> Lines, double MaxR, Interval MinMaxX, double MaxZ)
    {
        // The enumerables are held, not copied, and are read again whenever the plot redraws.
        _SeriesR.ItemsSource = DistributionR;
        _SeriesX.ItemsSource = DistributionX;
        _SeriesW.ItemsSource = DistributionW;

        // 10% headroom above the peak; a MaxR of 0 would leave an axis with Minimum and Maximum
        // both 0.
        _AxisR.Maximum = 1.1 * MaxR;

        // Each end moves outward by a tenth of its own size, whatever the signs of Min and Max.
        _AxisX.Minimum = MinMaxX.Min - 0.1 * Math.Abs(MinMaxX.Min);
        _AxisX.Maximum = MinMaxX.Max + 0.1 * Math.Abs(MinMaxX.Max);

        AxisZ.AbsoluteMaximum = MaxZ;

        // Old section markers are dropped before the new ones go in, so repeated calls never stack
        // them.
        Annotations.Clear();
        Annotations.AddItems(Lines.Select(z => new LineAnnotation { X = z, Type = LineAnnotationType.Vertical, LineStyle = LineStyle.Dash, StrokeThickness = 2, Color = OxyColors.Red}));
        // true makes OxyPlot re-read the data sources, not just redraw.
        InvalidatePlot(true);
    }
}
