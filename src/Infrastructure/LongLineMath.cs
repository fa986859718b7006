/*
 * Computes complex sinh and cosh in one pass, and falls back to real Math calls when the imaginary
 * part is zero.
 */
#nullable enable

namespace LongLine.Infrastructure;

using Complex = MathCore.Complex;

/// <summary>Функции для лабораторной</summary>
internal static class LongLineMath
{
    /// <summary>Вычисление гиперболического синуса и косинуса</summary>
    /// <param name="z">Комплексное число</param>
    public static (Complex sh, Complex ch) ShCh(Complex z)
    {
        var (x, y) = z;
        if (y is 0) return (new(Math.Sinh(x), 0), new(Math.Cosh(x), 0));
        var Exp = Math.Exp(x);
        var sin = (Math.Sin(y) * 0.5);
        var cos = (Math.Cos(y) * 0.5);
        // Here sh holds e^z/2 and ch holds e^-z/2; their difference is sinh z and their sum is
        // cosh z.
        Complex sh = new(cos * Exp, sin * Exp), ch = new(cos / Exp, -sin / Exp);
        return (sh - ch, sh + ch);
    }
}
