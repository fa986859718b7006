/*
 * Checks the generator view model and model: frequency and wavelength stay paired through the view
 * model, non-positive or out-of-range input is ignored or clamped, and decibel power maps to a
 * linear value.
 */
using LongLine.Models;
using LongLine.ViewModels.Domain;

namespace LongLine.Tests;

public class GeneratorTests
{
    [Fact]
    public void FrequencyAndWavelengthAndPowersArePaired()
    {
        var generator = new GeneratorViewModel(null, new Generator());
        var changed = new List<string?>();
        generator.PropertyChanged += (_, e) => changed.Add(e.PropertyName);

        Assert.Equal(500, generator.Frequency_MHz, 6);
        Assert.Equal(60, generator.WaveLength_sm, 6);

        // A wavelength of 30 halves the default 60, so the frequency doubles from 500 to 1000. The
        // change list must show the written property first and the paired one after it.
        generator.WaveLength_sm = 30;
        Assert.Equal(1000, generator.Frequency_MHz, 6);
        Assert.Equal([nameof(GeneratorViewModel.WaveLength_sm), nameof(GeneratorViewModel.Frequency_MHz)], changed);

        generator.Power_dBm = 10;
        Assert.Equal(10, generator.Power_Linear, 6);
    }

    [Fact]
    public void NonPositiveFrequencyIsIgnored()
    {
        var generator = new GeneratorViewModel(null, new Generator());

        generator.Frequency_MHz = 0;

        Assert.Equal(500, generator.Frequency_MHz, 6);
    }

    [Fact]
    public void PowerIsClampedToTheGeneratorRange()
    {
        var generator = new Generator { Power_dBm = 100 };
        Assert.Equal(70, generator.Power_dBm);

        generator.Power_dBm = -50;
        Assert.Equal(-30, generator.Power_dBm);
    }
}
