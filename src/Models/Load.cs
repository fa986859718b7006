/*
 * Holds a load impedance, default 50, whose real part must be non-negative; a magnitude under 1e-5
 * becomes real part 1e-5, keeping Im.
 */
using MathCore;
using MathCore.Data;

namespace LongLine.Models;

internal class Load
{
    private Complex _Impedance = 50;

    public Complex Impedance
    {
        get => _Impedance;
        set
        {
            _Impedance = value.IsValid(v => v.Re >= 0, "Значение действительной части сопротивления должно быть больше, либо равно нулю");
            _Impedance = _Impedance.Abs < 1e-5 ? new Complex(1e-5, value.Im) : value;
        }
    }
}
