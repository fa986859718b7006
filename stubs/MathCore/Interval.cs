// Stand-in for MathCore.Interval (MathCore is not served by any registry here).
namespace MathCore;

public readonly record struct Interval(double Min, double Max);
