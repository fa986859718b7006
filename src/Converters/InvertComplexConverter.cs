/*
 * Converter that takes the reciprocal of a complex value in both directions, since 1/(1/z) = z.
 * Null passes through as null, and any other input returns Binding.DoNothing, which leaves the
 * bound target unchanged.
 */
using System;
using System.Windows.Data;
using System.Windows.Markup;
using MathCore;
using MathCore.WPF.Converters.Base;

namespace LongLine.Converters
{
    [MarkupExtensionReturnType(typeof(InvertComplexConverter))]
    internal class InvertComplexConverter : ValueConverter
    {
        protected override object Convert(object v, Type t, object p, System.Globalization.CultureInfo c) =>
            v is Complex z ? 1 / z : v is null ? null : Binding.DoNothing;

        protected override object ConvertBack(object v, Type t, object p, System.Globalization.CultureInfo c) =>
            v is Complex z ? 1 / z : v is null ? null : Binding.DoNothing;
    }
}
