/*
 * Maps a complex value z = x + iy to a number in [0, 0.5) taken from atan2 of two expressions in x
 * and y. Non-complex input yields null.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;
using MathCore;
using MathCore.WPF.Converters.Base;

namespace LongLine.Converters
{
    [ValueConversion(typeof(Complex), typeof(double))]
    [MarkupExtensionReturnType(typeof(ToZshConverter))]
    internal class ToZshConverter : ValueConverter
    {
        /// <summary>
        /// False selects the larger of y + n and y − n, true the smaller.
        /// </summary>
        public bool Second { get; set; } = false;

        protected override object? Convert(object v, Type t, object p, System.Globalization.CultureInfo c)
        {
            double x, y;
            if(v is Complex z)
            {
                x = z.Re;
                y = z.Im;
            }
            else
                return null;
            var x2 = x * x;
            var y2 = y * y;
            var x4 = x2 * x2;
            var y4 = y2 * y2;

            // The radicand equals |z|² − |z|⁴, so n = |z|·sqrt(1 − |z|²), which is real only for
            // |z| ≤ 1; larger magnitudes give NaN.
            var n = System.Math.Sqrt(x2 + y2 - x4 - y4 - ( 2 * x2 * y2 ));
            var n2 = x2 + y2 + x;

            var mx = Second ? System.Math.Min(y + n, y - n) : System.Math.Max(y + n, y - n);
            // Example z = 0.5: n ≈ 0.433 and n2 = 0.75, atan2(0.75, 0.433) = π/3 gives 1/6 + 0.5
            // and then 0.167 after % 0.5; with Second, atan2(0.75, −0.433) = 2π/3 gives 0.333.
            return (System.Math.Atan2(n2, mx) / ( 2 * System.Math.PI ) + 0.5) % 0.5;
        }
    }
}
