#nullable enable

using MathCore.Data;

// ReSharper disable InconsistentNaming
// ReSharper disable UnusedAutoPropertyAccessor.Local
// ReSharper disable UnusedMember.Local
// ReSharper disable ConvertToAutoProperty
// ReSharper disable MemberCanBePrivate.Global
// ReSharper disable UnusedAutoPropertyAccessor.Global
// ReSharper disable UnusedMember.Global

namespace LongLine.Models;

using Complex = MathCore.Complex;
using static LongLine.Infrastructure.LongLineMath;

/// <summary>Длинная линия</summary>
internal class TransmissionLine : LongLineElement
{
    /// <summary>Коэффициент отражения от нагрузки</summary>
    /// <param name="Load">Нагрузка</param>
    /// <param name="Impedance">Характеристическое сопротивление линии</param>
    /// <returns>Коэффициент отражения от нагрузки</returns>
    public static Complex GetReflection(Complex Load, double Impedance) => (Load - Impedance) / (Load + Impedance);

    /// <summary>Коэффициент отражения от нагрузки</summary>
    /// <param name="Load">Нагрузка</param>
    /// <returns>Коэффициент отражения от нагрузки</returns>
    public Complex GetReflection(Complex Load) => GetReflection(Load, Impedance);

    /// <summary>Коэффициент трансформации в согласованную линию</summary>
    /// <param name="Length">Длина линии</param>
    /// <param name="Load">Нагрузка</param>
    /// <param name="Impedance">Сопротивление волны</param>
    /// <param name="Losses">Потери в линии</param>
    /// <returns>Коэффициент трансформации в согласованную линию</returns>
    public static double GetTransmissionEfficiency(double Length, Complex Load, double Impedance = 50, double Losses = 0)
    {
        // Power loss over the line and back again, so a matched load with Losses 0.1 and Length 1
        // gives exp(-0.2) ≈ 0.819.
        var EAtten = Math.Exp(-2 * Losses * Length);
        // Power of the reflection coefficient, taken here as |Г|²; a short or open load gives 1
        // and the result 0.
        var S = GetReflection(Load, Impedance).Power;
        // With Losses and Length both zero this is (1 - S) / (1 - S), which is 0/0 when the load
        // fully reflects.
        return (1 - S) * EAtten / (1 - S * EAtten * EAtten);
    }

    /// <summary>Коэффициент трансформации в согласованную линию</summary>
    /// <param name="Load">Нагрузка</param>
    /// <returns>Коэффициент трансформации в согласованную линию</returns>
    public double GetTransmissionEfficiency(Complex Load) => GetTransmissionEfficiency(Length, Load, Impedance, Losses);

    /// <summary>Трансформация нагрузки вдоль линии</summary>
    /// <param name="Length">Длина длинной линии</param>
    /// <param name="Load">Присоединённая нагрузка</param>
    /// <param name="Beta">Волновое число</param>
    /// <param name="Impedance">Характеристическое сопротивление линии</param>
    /// <param name="Losses">Потери в линии</param>
    /// <returns>Значение присоединённой нагрузки в начале длинной линии</returns>
    public static Complex TransformLoad(double Length, Complex Load, double Beta, double Impedance = 50, double Losses = 0)
    {
        // Propagation constant times length, gamma·l = (Losses + i·Beta)·Length, feeds the
        // hyperbolic pair.
        var (ShG, ChG) = ShCh(new Complex(Losses, Beta) * Length);
        // Zin = W·(Zl·ch + W·sh)/(W·ch + Zl·sh); at Length 0 sh is 0 and ch is 1, so the load
        // comes back unchanged.
        return
               Impedance
               *
               Complex.Mod(Load * ChG, Impedance * ShG)
               /
               Complex.Mod(Impedance * ChG, Load * ShG);
    }

    /// <summary>Трансформация нагрузки вдоль линии</summary>
    /// <param name="Load">Присоединённая нагрузка</param>
    /// <returns>Значение присоединённой нагрузки в начале длинной линии</returns>
    public Complex TransformLoad(Complex Load) => TransformLoad(Length, Load, Wavenumber, Impedance, Losses);

    /// <summary>
    /// Every setter below rejects out-of-range values through IsValid, so each field keeps the
    /// range named in its message.
    /// </summary>
    private double _Impedance = 50;
    /// <summary>Сопротивление линии</summary>
    // ReSharper disable once ConvertToAutoPropertyWhenPossible
    public double Impedance { get => _Impedance; set => _Impedance = value.IsValid(v => v > 0, $"Сопротивление линии должно быть больше нуля"); }

    private double _Length = 1;
    /// <summary>Длина линии</summary>
    // ReSharper disable once ConvertToAutoPropertyWhenPossible
    public double Length { get => _Length; set => _Length = value.IsValid(v => v >= 0, "Длина линии должна быть больше, либо равна нулю"); }

    private double _Losses;
    /// <summary>Потери в линии</summary>
    // ReSharper disable once ConvertToAutoPropertyWhenPossible
    public double Losses { get => _Losses; set => _Losses = value.IsValid(v => v >= 0, "Потери должны быть величиной больше, либо равной нулю"); }
    #region Параметры расчёта

    /// <summary>
    /// Units are chosen so that GHz and metres agree: 0.3 divided by 0.5 gives a wavelength of 0.6 m.
    /// </summary>
    private const double __SpeedOfLight = 0.3;
    private const double __DefaultFrequencyGHz = 0.5;
    private const double __DefaultWaveLength_m = __SpeedOfLight / __DefaultFrequencyGHz;
    /// <summary>
    /// 2π/0.6 ≈ 10.47 radians per unit of length, the default Beta for TransformLoad.
    /// </summary>
    private const double __DefaultWavenumber = 2 * Math.PI / __DefaultWaveLength_m;

    /// <summary>Волновое число</summary>
    private double _Wavenumber = __DefaultWavenumber;
    /// <summary>Волновое число</summary>
    // ReSharper disable once ConvertToAutoPropertyWhenPossible
    public double Wavenumber { get => _Wavenumber; set => _Wavenumber = value.IsValid(v => v > 0, "Волновое число должно быть больше 0"); }
    #endregion

    /// <summary>Постоянная распространения</summary>
    public Complex Gamma { get => new(Losses, Wavenumber); }
}
