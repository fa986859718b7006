/*
 * Value converter that maps a double through arctangent going forward and tangent going back, so
 * each direction undoes the other within (−π/2, π/2).
 */
using System;
using System.Windows.Markup;
using MathCore.WPF.Converters.Base;

namespace LongLine.Converters
{
    [MarkupExtensionReturnType(typeof(AtanConverter))]
    internal class AtanConverter : DoubleValueConverter
    {
        protected override double Convert(double v, double? p = null) => System.Math.Atan(v);

        protected override double ConvertBack(double v, double? p = null) => System.Math.Tan(v);
    }
}
