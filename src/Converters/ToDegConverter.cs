/*
 * Converts radians to degrees by multiplying by 180/π, so π/2 becomes 90.
 */
#nullable disable
using System.Windows.Markup;
using MathCore.WPF.Converters.Base;

namespace LongLine.Converters
{
    [MarkupExtensionReturnType(typeof(ToDegConverter))]
    internal class ToDegConverter : DoubleValueConverter
    {
        protected override double Convert(double v, double? p = null) => v * (180 / System.Math.PI);
    }
}
