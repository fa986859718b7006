// Stand-in for MathCore.Complex (MathCore is not served by any registry here): a complex number
// with the members that LongLine calls.
namespace MathCore;

public readonly record struct Complex(double Re, double Im)
{
    public double Abs => Math.Sqrt(Power);

    public double Arg => Math.Atan2(Im, Re);

    /// <summary>|z|²</summary>
    public double Power => Re * Re + Im * Im;

    public Complex ComplexConjugate => new(Re, -Im);

    /// <summary>Principal square root</summary>
    public Complex Sqrt() => Exp(Math.Sqrt(Abs), Arg / 2);

    /// <summary>Complex number from its modulus and argument</summary>
    public static Complex Exp(double Abs, double Arg) => new(Abs * Math.Cos(Arg), Abs * Math.Sin(Arg));

    public static Complex ImValue(double Im) => new(0, Im);

    public static Complex Mod(Complex a, Complex b) => a + b;

    public static implicit operator Complex(double Re) => new(Re, 0);

    public static implicit operator Complex((double Re, double Im) z) => new(z.Re, z.Im);

    public static Complex operator +(Complex a, Complex b) => new(a.Re + b.Re, a.Im + b.Im);

    public static Complex operator -(Complex a, Complex b) => new(a.Re - b.Re, a.Im - b.Im);

    public static Complex operator *(Complex a, Complex b) => new(a.Re * b.Re - a.Im * b.Im, a.Re * b.Im + a.Im * b.Re);

    public static Complex operator /(Complex a, Complex b)
    {
        var d = b.Power;
        return new((a.Re * b.Re + a.Im * b.Im) / d, (a.Im * b.Re - a.Re * b.Im) / d);
    }

    public override string ToString() => $"{Re:0.###} {(Im < 0 ? '-' : '+')} j{Math.Abs(Im):0.###}";
}
