/*
 * Converts degrees to radians by multiplying by π/180, so 180 becomes π.
 */
using System;
using System.Windows.Markup;
using MathCore.WPF.Converters.Base;

namespace LongLine.Converters
{
    [MarkupExtensionReturnType(typeof(ToRadConverter))]
    internal class ToRadConverter : DoubleValueConverter
    {
        protected override double Convert(double v, double? p = null) => v * (System.Math.PI / 180);
    }
}
