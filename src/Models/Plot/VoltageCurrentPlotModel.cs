#nullable enable

using LongLine.Infrastructure.InterpolationAlgorithms;

namespace LongLine.Models.Plot;

/// <summary>Модель вольт-амперной характеристики линии</summary>
internal class VoltageCurrentPlotModel : DistributionPlotModel
{
    private readonly DistributionLinearAxis _AxisU;
    private readonly DistributionLinearAxis _AxisI;
    private readonly LineSeries _SeriesU;
    private readonly LineSeries _SeriesI;

    /// <summary>Модель вольт-амперной характеристики линии</summary>
    public VoltageCurrentPlotModel()
    {
        // Both magnitudes are moduli and never negative, so both axes start from 0.
        var axisU = new DistributionLinearAxis(AxisPosition.Left, "|U(z)|", "U", "В", OxyColors.Red, 700) { Minimum = 0, MaximumPadding = 0.1 };
        var axisI = new DistributionLinearAxis(AxisPosition.Right, "|I(z)|", "I", "А", OxyColors.Blue, 700) { Minimum = 0, MaximumPadding = 0.1 };
        Axes.Add(axisU);
        Axes.Add(axisI);

        // Each curve takes the colour of its own axis: voltage red on the left, current blue on the
        // right.
        var seriesU = new LineSeries()
        {
            Title       = "U(z)",
            Color       = OxyColors.Red,
            YAxisKey    = axisU.Key,
            DataFieldX  = nameof(Point.X),
            DataFieldY  = nameof(Point.Y),
            InterpolationAlgorithm = new Spline { Tension = 0.5},
            CanTrackerInterpolatePoints = true,
            TrackerFormatString = $"{{0}}\r\n{{1}} = {{2:f3}} м\r\n{{3}} = {{4:f3}} В",
        };
        var seriesI = new LineSeries()
        {
            Title       = "I(z)",
            Color       = OxyColors.Blue,
            YAxisKey    = axisI.Key,
            DataFieldX  = nameof(Point.X),
            DataFieldY  = nameof(Point.Y),
            InterpolationAlgorithm = new Spline { Tension = 0.5},
            CanTrackerInterpolatePoints = true,
            TrackerFormatString = $"{{0}}\r\n{{1}} = {{2:f3}} м\r\n{{3}} = {{4:f3}} А",
        };
        Series.Add(seriesU);
        Series.Add(seriesI);

        _AxisU   = axisU;
        _AxisI   = axisI;
        _SeriesU = seriesU;
        _SeriesI = seriesI;
    }

    /// <summary>Установка данных</summary>
    /// <param name="DistributionVoltage">Распределение напряжения по длине линии</param>
    /// <param name="DistributionCurrent">Распределение тока по длине линии</param>
    /// <param name="Lines">Список значений длин для которых показаны линии сечения</param>
    /// <param name="MaxU">Максимальное напряжения</param>
    /// <param name="MaxI">Максимальный ток</param>
    /// <param name="MaxZ">Максимальная длина линии</param>
    public void Set(IEnumerable<Point> DistributionVoltage, IEnumerable<Point> DistributionCurrent, IEnumerable<double> Lines, double MaxU, double MaxI, double MaxZ)
    {
        // The sequences are kept by reference and enumerated on every redraw, so they should be
        // able to enumerate again.
        _SeriesU.ItemsSource = DistributionVoltage;
        _SeriesI.ItemsSource = DistributionCurrent;

        // 10% headroom over each maximum keeps the peaks clear of the plot's upper edge.
        _AxisU.Maximum = 1.1 * MaxU;
        _AxisI.Maximum = 1.1 * MaxI;

        // Caps the z axis so it cannot be panned beyond the line's length.
        AxisZ.AbsoluteMaximum = MaxZ;

        // Clearing first means each Set shows only the current section list; an empty Lines leaves
        // no markers.
        Annotations.Clear();
        Annotations.AddItems(Lines.Select(z => new LineAnnotation { X = z, Type = LineAnnotationType.Vertical, LineStyle = LineStyle.Dash, StrokeThickness = 2, Color = OxyColors.Red}));
        InvalidatePlot(true);
    }
}
