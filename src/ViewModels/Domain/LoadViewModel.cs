/*
 * Exposes a Load's complex impedance for editing as real and imaginary parts, and also as a single
 * reactive value converted with the stand generator's frequency. Value gives the impedance as a
 * whole, and the attributes tie its notifications to Real and Imaginary.
 */
#nullable enable

using System.ComponentModel;

using LongLine.Models;

using MathCore;
using MathCore.WPF.ViewModels;

using static System.Math;

namespace LongLine.ViewModels.Domain;

internal class LoadViewModel : ViewModel
{
    private readonly Load _Load;
    /// <summary>
    /// Multiplying a frequency in MHz by this gives the angular frequency ω in rad/s.
    /// </summary>
    private const double __Kw = 2 * Math.PI * 1e6;

    /// <summary>
    /// The default load impedance is 75 - j10.
    /// </summary>
    public LoadViewModel(MeasureStandViewModel? Stand)
        : this(Stand, new() { Impedance = (75.0, -10.0) }) { }

    public LoadViewModel()
        : this(null, new() { Impedance = (75.0, -10.0) })
    {
        if (!IsDesignMode)
            throw new InvalidOperationException("Данный конструктор должен использоваться только в режиме разработки");
    }

    public LoadViewModel(MeasureStandViewModel? Stand, Load Load) : base(true)
    {
        _Load = Load;
        this.Stand = Stand;
        // The reactive value depends on generator frequency, so it is refreshed on frequency
        // changes; without a Stand there is nothing to follow.
        if (Stand is not null) Stand.Generator.PropertyChanged += OnGeneratorPropertyChanged;
    }

    private void OnGeneratorPropertyChanged(object? Sender, PropertyChangedEventArgs E)
    {
        if(E.PropertyName == nameof(GeneratorViewModel.Frequency_MHz))
            OnPropertyChanged(nameof(ReactiveValue));
    }

    public MeasureStandViewModel? Stand { get; }

    public double Real
    {
        get => _Load.Impedance.Re;
        // The last argument is the check passed to Set, so Real accepts only non-negative
        // resistance.
        set => Set(value, _Load.Impedance.Re, v => _Load.Impedance = _Load.Impedance with { Re = v }, v => v >= 0);
    }

    public double Imaginary
    {
        get => _Load.Impedance.Im;
        set => Set(value, _Load.Impedance.Im, v => _Load.Impedance = _Load.Impedance with { Im = v }, _ => true);
    }

    [DependencyOn(nameof(Imaginary))]
    public double ReactiveValue
    {
        get
        {
            var im = _Load.Impedance.Im;
            var kw = Stand.Generator.Frequency_MHz * __Kw;
            // Positive reactance is turned into an inductance X/ω times 1e9, and negative
            // reactance into a capacitance 1/(ω|X|) times 1e12. At 500 MHz, X = 70 gives about
            // 22.3 and X = -10 gives about 31.8.
            return Abs(im > 0 ? im / kw * 1e9 : 1 / (im * kw) * 1e12);
        }
        set
        {
            // The current sign of Im decides between inductive and capacitive, and a negative
            // input flips it. Entering -22.3 on an inductive load at 500 MHz therefore yields an
            // Im of about -14.3.
            var sign = _Load.Impedance.Im < 0d ? -1 : 1;
            var kw   = Stand.Generator.Frequency_MHz * __Kw;
            if (value < 0)
            {
                sign *= -1;
                value =  Abs(value);
            }

            var im = sign > 0 ? kw * value / 1e9 : -1 / (kw * value / 1e12);

            Imaginary = im;
        }
    }

    [DependencyOn(nameof(Real))]
    [DependencyOn(nameof(Imaginary))]
    public Complex Value => _Load.Impedance;
}
