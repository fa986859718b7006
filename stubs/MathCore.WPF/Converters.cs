// Stand-in for MathCore.WPF.Converters.Base (MathCore.WPF is not served by any registry here):
// value converters that are also markup extensions.
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace MathCore.WPF.Converters.Base;

public abstract class ValueConverter : MarkupExtension, IValueConverter
{
    public override object ProvideValue(IServiceProvider sp) => this;

    protected abstract object? Convert(object v, Type t, object p, CultureInfo c);

    protected virtual object? ConvertBack(object v, Type t, object p, CultureInfo c) => throw new NotSupportedException();

    object? IValueConverter.Convert(object v, Type t, object p, CultureInfo c) => Convert(v, t, p, c);

    object? IValueConverter.ConvertBack(object v, Type t, object p, CultureInfo c) => ConvertBack(v, t, p, c);
}

/// <summary>Converts numbers; a parameter, where given, is a number too</summary>
public abstract class DoubleValueConverter : ValueConverter
{
    protected abstract double Convert(double v, double? p = null);

    protected virtual double ConvertBack(double v, double? p = null) => throw new NotSupportedException();

    private static double? Parameter(object p) => p is null ? null : System.Convert.ToDouble(p, CultureInfo.InvariantCulture);

    protected override object? Convert(object v, Type t, object p, CultureInfo c) =>
        v is null ? null : Convert(System.Convert.ToDouble(v, c), Parameter(p));

    protected override object? ConvertBack(object v, Type t, object p, CultureInfo c) =>
        v is null ? null : ConvertBack(System.Convert.ToDouble(v, c), Parameter(p));
}

/// <summary>Converts by two functions of the value and the parameter; Parameter stands where none is given</summary>
public abstract class SimpleDoubleValueConverter(double Parameter, Func<double, double, double> To, Func<double, double, double> From)
    : DoubleValueConverter
{
    protected override double Convert(double v, double? p = null) => To(v, p ?? Parameter);

    protected override double ConvertBack(double v, double? p = null) => From(v, p ?? Parameter);
}
