// Stand-in for MathCore.Extensions (MathCore is not served by any registry here).
namespace MathCore.Extensions;

public static class TupleExtensions
{
    /// <summary>The pair ordered: the smaller value first</summary>
    public static (double Min, double Max) MinMax(this (double a, double b) Values) =>
        Values.a <= Values.b ? (Values.a, Values.b) : (Values.b, Values.a);
}
