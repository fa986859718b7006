using MathCore;

namespace LongLine.Models;

public readonly record struct LineMeasure(
    double z,
    Complex U, Complex I, double W = 1)
{
    public double W { get; } = W;

    public Complex U { get; } = U;
    public Complex I { get; } = I;

    public double Power => (U * I).Abs;

    public Complex Z => U / I;
    public double R => Z.Re;
    public double X => Z.Im;

    public Complex Y => I / U;
    public double G => Y.Re;
    public double B => Y.Im;

    public Complex Znorm => Z / W;
    public Complex Ynorm => Y * W;

    public double Rnorm => Znorm.Re;
    public double Xnorm => Znorm.Im;
    public double Gnorm => Ynorm.Re;
    public double Bnorm => Ynorm.Im;

    public Complex Gamma
    {
        get
        {
            var Z = this.Z;
            // Z equal to W gives zero; for example, W = 50 and Z = 150 give 100 / 200 = 0.5.
            return (Z - W) / (Z + W);
        }
    }
}
