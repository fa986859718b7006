/*
 * Static formulas: GammaZ maps a normalised impedance to a reflection coefficient, GammaAbsKbv
 * inverts Kbv, and Ksv is the reciprocal of Kbv.
 */
using MathCore;

namespace LongLine.Models;

internal static class LongLineMath
{
    public static Complex GammaZ(Complex Z) => (Z - 1) / (Z + 1);
    public static double GammaAbsKbv(double Kbv) => (1 - Kbv) / (1 + Kbv);
    public static double Kbv(double GammaAbs) => (1 - GammaAbs) / (1 + GammaAbs);
    public static double Kbv(Complex Gamma) => Kbv(Gamma.Abs);
    public static double Ksv(double GammaAbs) => (1 + GammaAbs) / (1 - GammaAbs);
    public static double Ksv(Complex Gamma) => Ksv(Gamma.Abs);

    /// <summary>
    /// Results fall in [0, 0.5); X = 0 gives 1 % 0.5 = 0.
    /// </summary>
    public static double LinePosX(double X) => (1 - Math.Atan(X) / (2 * double.Pi)) % 0.5;
}
