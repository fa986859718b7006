/*
 * Converts the first LineMeasure of a list or sequence into a Point whose X is the imaginary part
 * and Y the real part of its Gamma. Input that is not a LineMeasure sequence returns
 * Binding.DoNothing.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using LongLine.Models;
using MathCore.WPF.Converters.Base;

namespace LongLine.Converters
{
    [ValueConversion(typeof(IList<LineMeasure>), typeof(Point))]
    [ValueConversion(typeof(IEnumerable<LineMeasure>), typeof(Point))]
    [MarkupExtensionReturnType(typeof(LoadPointConverter))]
    internal class LoadPointConverter : ValueConverter
    {
        protected override object Convert(object v, Type t, object p, System.Globalization.CultureInfo c)
        {
            // An empty list also fails this test and, being an IEnumerable<LineMeasure>, goes to
            // the FirstOrDefault branch below.
            if (v is not IList<LineMeasure> lines || lines.Count <= 0)
                if(v is not IEnumerable<LineMeasure> e)
                    return Binding.DoNothing;
                else
                {
                    // An empty sequence gives the default measure here, whose Gamma is NaN, so no
                    // point is drawn.
                    var gamma = e.FirstOrDefault().Gamma;
                    return new Point(gamma.Im, gamma.Re);
                }

            // A non-empty list is indexed directly instead of being enumerated.
            var g = lines[0].Gamma;
            return new Point(g.Im, g.Re);
        }
    }
}
