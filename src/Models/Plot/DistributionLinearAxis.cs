/*
 * Preset linear axis for distribution plots: one optional colour, black by default, tints the
 * title and gridlines, and the axis position decides zoom, pan and label angle.
 */
#nullable enable
namespace LongLine.Models.Plot;

internal class DistributionLinearAxis : LinearAxis
{
    public DistributionLinearAxis(AxisPosition Position, string Title, string Key, string? Unit = null, OxyColor? Color = null, double TitleFontWeight = 700)
    {
        var color = Color ?? OxyColors.Black;
        this.Position = Position;
        this.Title = Title;
        this.Key = Key;
        this.Unit = Unit;
        MajorGridlineColor = color.ChangeIntensity(0.9);
        MajorGridlineStyle = LineStyle.LongDash;
        MajorGridlineThickness = 0.95;
        MinorGridlineColor = color.ChangeIntensity(0.6);
        MinorGridlineStyle = LineStyle.Dash;
        MinorGridlineThickness = 0.3;
        // Only the bottom axis zooms and pans, so dragging moves along the line while the vertical
        // ranges stay put.
        IsZoomEnabled = Position == AxisPosition.Bottom;
        IsPanEnabled = Position == AxisPosition.Bottom;
        MinimumPadding = 1e-2;
        MaximumPadding = 1e-2;
        AxislineThickness = 2;
        IntervalLength = 30;
        // Tick labels turn by -90 degrees on a left axis and by 90 degrees on a right axis, and
        // stay level otherwise.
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
