// Stand-ins for MathCore.Values.MaxValue and MinMaxValue (MathCore is not served by any registry
// here): running maximum and running range of the values added.
namespace MathCore.Values;

public class MaxValue
{
    private double _Value = double.NaN;

    public void Add(double Value)
    {
        if (double.IsNaN(_Value) || Value > _Value) _Value = Value;
    }

    public static explicit operator double(MaxValue Value) => Value._Value;
}

public class MinMaxValue
{
    private double _Min = double.NaN;
    private double _Max = double.NaN;

    public void AddValue(double Value)
    {
        if (double.IsNaN(_Min) || Value < _Min) _Min = Value;
        if (double.IsNaN(_Max) || Value > _Max) _Max = Value;
    }

    public static explicit operator Interval(MinMaxValue Value) => new(Value._Min, Value._Max);
}
