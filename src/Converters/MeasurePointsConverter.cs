/*
 * Converts a list or sequence of LineMeasure into a PointCollection, one point per measure, with X
 * the imaginary part and Y the real part of its Gamma, so the whole set can be drawn as a
 * polyline. Other input returns Binding.DoNothing.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using LongLine.Models;
using MathCore.WPF.Converters.Base;

namespace LongLine.Converters
{
    [ValueConversion(typeof(IList<LineMeasure>), typeof(PointCollection))]
    [ValueConversion(typeof(IEnumerable<LineMeasure>), typeof(PointCollection))]
    [MarkupExtensionReturnType(typeof(MeasurePointsConverter))]
    internal class MeasurePointsConverter : ValueConverter
    {
        protected override object Convert(object v, Type t, object p, System.Globalization.CultureInfo c)
        {
            if(v is not IList<LineMeasure> lines)
            {
                if(v is not IEnumerable<LineMeasure> ec)
                    return Binding.DoNothing;

                // Any other sequence is copied into a list once before projecting.
                lines = [.. ec];
            }

            // An empty input gives an empty collection.
            return new PointCollection(lines.Select(m => m.Gamma).Select(m => new Point(m.Im, m.Re)));
        }
    }
}
