// Stand-in for MathCore.Data's validation helpers (MathCore is not served by any registry here):
// each returns the value, or throws ArgumentOutOfRangeException with the message.
namespace MathCore.Data;

public static class ValidationExtensions
{
    public static T IsValid<T>(this T Value, Func<T, bool> Predicate, string? Message = null) =>
        Predicate(Value) ? Value : throw new ArgumentOutOfRangeException(nameof(Value), Value, Message);

    /// <summary>The value must be greater than the minimum</summary>
    public static double IsValidMin(this double Value, double Min, string? Message = null) =>
        Value.IsValid(v => v > Min, Message ?? $"Значение должно быть больше {Min}");
}
