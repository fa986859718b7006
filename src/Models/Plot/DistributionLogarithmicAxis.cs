/*
 * Logarithmic twin of the linear distribution axis: same colour, zoom and angle rules, but dash
 * and dot gridlines, thinner lines and ten times the padding.
 */
#nullable enable
namespace LongLine.Models.Plot;

internal class DistributionLogarithmicAxis : LogarithmicAxis
{
    public DistributionLogarithmicAxis(AxisPosition Position, string Title, string Key, string? Unit = null, OxyColor? Color = null, double TitleFontWeight = 700)
    {
        // A null colour falls back to black for the title and both gridline shades.
        var color = Color ?? OxyColors.Black;
        this.Position = Position;
        this.Title = Title;
        this.Key = Key;
        this.Unit = Unit;
        MajorGridlineColor = color.ChangeIntensity(0.7);
        MajorGridlineStyle = LineStyle.Dash;
        MajorGridlineThickness = 0.5;
        MinorGridlineColor = color.ChangeIntensity(0.5);
        MinorGridlineStyle = LineStyle.Dot;
        MinorGridlineThickness = 0.1;
        // As on the linear axis, zoom and pan are allowed only at the bottom position.
        IsZoomEnabled = Position == AxisPosition.Bottom;
        IsPanEnabled = Position == AxisPosition.Bottom;
        MinimumPadding = 1e-1;
        MaximumPadding = 1e-1;
        AxislineThickness = 2;
        IntervalLength = 30;
        Angle = Position switch
        {
            AxisPosition.Left   => -90,
            AxisPosition.Right  => 90,
            _                   => 0,
        };
        TitleColor = color;
        this.TitleFontWeight = TitleFontWeight;
    }
}
