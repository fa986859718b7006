/*
 * Converter that returns p / v in both directions, giving 1000 instead when |v| is below 1e-5, so
 * a near-zero value never divides.
 */
using System;
using System.Windows.Markup;
using MathCore.WPF.Converters.Base;

namespace LongLine.Converters;

[MarkupExtensionReturnType(typeof(InverseConverter))]
internal class InverseConverter() : SimpleDoubleValueConverter(1,
    (v, p) => Math.Abs(v) < 1e-5 ? 1000 : p / v,
    (v, p) => Math.Abs(v) < 1e-5 ? 1000 : p / v);
