/*
 * Exercises the line chain: validation of loads and sections, total length over mixed elements,
 * how a new section inherits its parameters, the impedance transform and the efficiency fold over
 * sections, and the standing-wave helpers.
 */
using LongLine.Models;
using LongLine.ViewModels.Domain;

using MathCore;

namespace LongLine.Tests;

public class LineTests
{
    [Fact]
    public void LoadKeepsItsImpedanceAndRefusesNegativeResistance()
    {
        var load = new Load { Impedance = new Complex(40, 70) };

        Assert.Equal(new Complex(40, 70), load.Impedance);
        Assert.Throws<ArgumentOutOfRangeException>(() => load.Impedance = new Complex(-1, 0));
    }

    [Fact]
    public void LoadViewModelBuildsWithoutAStandAndRefusesNegativeResistance()
    {
        var load = new LoadViewModel(null);

        load.Real = 30;
        load.Real = -1;

        // The rejected -1 leaves the earlier real part of 30. The imaginary part -10 is the view
        // model's starting value, since only Real is written.
        Assert.Equal(new Complex(30, -10), load.Value);
    }

    [Fact]
    public void TotalLengthFollowsSectionsAndLoopsAddNone()
    {
        var chain = new LongLineViewModel(null!);
        // A new chain already holds one section as its first item, and this cast relies on it.
        var section = (TransmissionLineViewModel)chain.Items[0];

        section.Length = 2.5;
        Assert.Equal(2.5, chain.TotalLength);

        chain.Items.Add(new LoopViewModel { Impedance = 20 });
        chain.Items.Add(new TransmissionLineViewModel { Length = 0.5 });
        // 2.5 + 0.5 = 3, because the loop between the sections adds no length.
        Assert.Equal(3, chain.TotalLength);
    }

    [Fact]
    public void NewSectionTakesImpedanceAndWavenumberFromTheLastEarlierSection()
    {
        LongLineElementViewModel[] items =
        [
            new TransmissionLineViewModel { Impedance = 75, Wavenumber = 5 },
            new TransmissionLineViewModel { Impedance = 60, Wavenumber = 7 },
            new LoopViewModel { Impedance = 10 },
        ];

        // The values are copied from the last transmission line before the new one. The trailing
        // loop is skipped, so 60 and 7 win over 75 and 5.
        var line = LongLineViewModel.FixLineSampling(items, new TransmissionLineViewModel());

        Assert.Equal((60d, 7d), (line.Impedance, line.Wavenumber));
    }

    [Fact]
    public void TransformLoadKeepsTheLoadAtZeroLengthAndInvertsItOverAQuarterWave()
    {
        Assert.Equal(new Complex(30, -20), TransmissionLine.TransformLoad(0, new Complex(30, -20), 10, 50));

        // Length 1 with wavenumber π/2 is a quarter wave, so 100 becomes 50²/100 = 25 with no
        // reactive part.
        var z = TransmissionLine.TransformLoad(1, 100, Math.PI / 2, 50);

        Assert.Equal(25, z.Re, 9);
        Assert.Equal(0, z.Im, 9);
    }

    [Fact]
    public void TotalEfficiencyFoldsTheLoadThroughEachSection()
    {
        var chain = new LongLineViewModel(null!);
        chain.Items.Clear();
        chain.Items.Add(new TransmissionLineViewModel { Impedance = 50, Length = 1, Wavenumber = Math.PI / 2 });
        chain.Items.Add(new TransmissionLineViewModel { Impedance = 25, Length = 1, Losses = 0.1 });

        // The expected values hold when the first item faces the load. The quarter-wave 50 section
        // turns 100 into 25, which matches the lossy 25 section. So z stays 25, and only that
        // section's exp(-2·0.1·1) counts.
        var (z, efficiency) = chain.GetTotalEfficiency(100);

        Assert.Equal(25, z.Re, 9);
        Assert.Equal(Math.Exp(-0.2), efficiency, 9);
    }

    [Fact]
    public void MatchedLossyLinePassesExpOfMinusTwiceItsLosses() =>
        Assert.Equal(Math.Exp(-2 * 0.1 * 2), TransmissionLine.GetTransmissionEfficiency(2, 50, 50, 0.1), 12);

    [Fact]
    public void SectionRefusesNegativeImpedanceAndLengthOverTen()
    {
        var section = new TransmissionLineViewModel { Impedance = 50, Length = 1 };

        section.Impedance = -1;
        section.Length = 11;

        // Both rejected writes leave the earlier values in place instead of throwing.
        Assert.Equal((50d, 1d), (section.Impedance, section.Length));
    }

    [Fact]
    public void LossesInDecibelsConvertBothWaysAndFollowLosses()
    {
        var section = new TransmissionLineViewModel();
        var changed = new List<string?>();
        section.PropertyChanged += (_, e) => changed.Add(e.PropertyName);

        section.Losses = 0.5;
        // Losses of 0.5 keep half the power, which is 10·log10(2) ≈ 3.01 dB. Going back, 10 dB
        // keeps a tenth of the power, so the losses are 0.9.
        Assert.Equal(10 * Math.Log10(2), section.Losses_db, 9);
        Assert.Contains(nameof(TransmissionLineViewModel.Losses_db), changed);

        section.Losses_db = 10;
        Assert.Equal(0.9, section.Losses, 9);
    }

    [Fact]
    public void MeasureGivesImpedanceAndReflection()
    {
        var measure = new LineMeasure(0, new Complex(0, 10), 0.1, 100);

        // The expected Γ = j agrees with (Z−100)/(Z+100) for Z = j100. A pure reactance reflects
        // fully, with a magnitude of one.
        Assert.Equal(0, measure.Z.Re, 12);
        Assert.Equal(100, measure.Z.Im, 12);
        Assert.Equal(0, measure.Gamma.Re, 12);
        Assert.Equal(1, measure.Gamma.Im, 12);
    }

    [Fact]
    public void StandingWaveRatiosOfHalfReflection()
    {
        // |Γ| = 0.5 gives (1+0.5)/(1−0.5) = 3, and its inverse is 1/3. GammaAbsKbv maps 1/3 back
        // to 0.5.
        Assert.Equal(3, LongLineMath.Ksv(0.5), 12);
        Assert.Equal(1 / 3d, LongLineMath.Kbv(0.5), 12);
        Assert.Equal(0.5, LongLineMath.GammaAbsKbv(1 / 3d), 12);
    }
}
