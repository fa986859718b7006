/*
 * Holds a generator frequency in GHz, with wavelength derived as 30 / frequency (centimetres), and
 * output power in dBm clamped to [-30, 70], with a linear view converted through dB.
 */
using MathCore.Data;

namespace LongLine.Models;

internal class Generator
{
    public double Frequency_GHz
    {
        get => _Frequency;
        set => _Frequency = value.IsValidMin(0, "Частота должна быть положительной");
    }

    public double WaveLength_sm
    {
        // The default 0.5 GHz gives 30 / 0.5 = 60.
        get => 30 / Frequency_GHz;
        set => Frequency_GHz = 30 / value.IsValidMin(0, "Длина волны должна быть больше 0");
    }

    private double _Frequency = 0.5;

    private double _Power_dBm;
    public double Power_dBm { get => _Power_dBm; set => _Power_dBm = Math.Max(-30, Math.Min(70, value)); }

    public double Power_Linear { get => Power_dBm.From_dB_byPower(); set => Power_dBm = value.In_dB_byPower(); }
}
