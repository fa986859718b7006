/*
 * Converter mapping v to p − v in both directions; the map is its own inverse.
 */
using System.Windows.Markup;
using MathCore.WPF.Converters.Base;

namespace LongLine.Converters;

[MarkupExtensionReturnType(typeof(ReverseConverter))]
internal class ReverseConverter() : SimpleDoubleValueConverter(1, (v, p) => p - v, (v, p) => p - v);
