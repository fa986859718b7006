/*
 * Bindable loop element holding an impedance and whether it is connected in parallel.
 */
#nullable enable
using LongLine.Models;

namespace LongLine.ViewModels.Domain;

internal class LoopViewModel : LongLineElementViewModel
{
    private bool _IsParallel;

    public bool IsParallel { get => _IsParallel; set => Set(ref _IsParallel, value); }

    private double _Impedance;

    public double Impedance { get => _Impedance; set => Set(ref _Impedance, value); }
}
