/*
 * Wraps a Generator model for binding, exposing frequency in MHz and power in both dBm and linear
 * form. Each setter writes the model in its own unit and also raises change for the paired
 * property, so views bound to either unit stay in step.
 */
#nullable enable

using LongLine.Models;

using MathCore.Data;
using MathCore.WPF.ViewModels;

using static System.Math;

namespace LongLine.ViewModels.Domain;

internal class GeneratorViewModel(MeasureStandViewModel? Stand, Generator Generator) : ViewModel(true)
{
    private readonly Generator _Generator = Generator;

    public GeneratorViewModel() : this(null, new()) { }

    public MeasureStandViewModel? Stand { get; } = Stand;

    public double Frequency_MHz
    {
        get => _Generator.Frequency_GHz * 1000;
        set
        {
            if (value <= 0) return;
            // Changes under 0.01 MHz are ignored: setting 500 stores Frequency_GHz = 0.5, and a
            // later 500.005 is dropped.
            if (Abs(_Generator.Frequency_GHz * 1000 - value) < 0.01) return;
            _Generator.Frequency_GHz = value / 1000;
            OnPropertyChanged();
            OnPropertyChanged(nameof(WaveLength_sm));
        }
    }

    public double WaveLength_sm
    {
        get => _Generator.WaveLength_sm;
        set
        {
            if (value <= 0) return;
            // Wavelength is written to the model as given, and Frequency_MHz is then re-announced
            // because it reads the model's frequency.
            if (Abs(_Generator.WaveLength_sm - value) < 0.01) return;
            _Generator.WaveLength_sm = value;
            OnPropertyChanged();
            OnPropertyChanged(nameof(Frequency_MHz));
        }
    }

    public double Power_dBm
    {
        get => _Generator.Power_dBm;
        set
        {
            if (Abs(_Generator.Power_dBm - value) < 0.001) return;
            _Generator.Power_dBm = value;
            OnPropertyChanged();
            OnPropertyChanged(nameof(Power_Linear));
        }
    }

    public double Power_Linear
    {
        get => _Generator.Power_Linear;
        set
        {
            // Zero or negative linear power is rejected before the model is touched.
            if (value <= 0)
                return;
            if (Abs(_Generator.Power_Linear - value.IsValidMin(0d)) < 0.1) return;
            _Generator.Power_Linear = value;
            OnPropertyChanged();
            OnPropertyChanged(nameof(Power_dBm));
        }
    }
}
