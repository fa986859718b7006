/*
 * Models a measuring stand of generator, line and load, and recomputes the voltage, current,
 * impedance and standing-wave distributions along the line whenever one of them changes. Change
 * handlers on the three parts call ComputeDistributionsAsync, which waits an adaptive delay and
 * lets only the latest request run, so a burst of edits yields one computation.
 * ComputeDistributions derives voltage and current at position zero from the power reaching the
 * load, then walks the elements in list order: loops rescale voltage and current, and transmission
 * lines are sampled step by step. Results are published as properties and handed to three of the
 * four plot models.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;

using LongLine.Models;
using LongLine.Models.Plot;

using MathCore;
using MathCore.Values;
using MathCore.WPF.Commands;
using MathCore.WPF.ViewModels;

using Point = System.Windows.Point;

namespace LongLine.ViewModels.Domain
{
    [MarkupExtensionReturnType(typeof(MeasureStandViewModel))]
    internal class MeasureStandViewModel : ViewModel
    {
        /// <summary>
        /// Uses a generator at 0.5 GHz and no main model, so MainModel is null for instances built
        /// this way.
        /// </summary>
        public MeasureStandViewModel() : this(new Generator { Frequency_GHz = 0.5 }, null) { }

        public MeasureStandViewModel(Generator Generator, MainWindowViewModel? MainModel) : base(true)
        {
            this.MainModel = MainModel;
            this.Generator = new GeneratorViewModel(this, Generator);
            this.Generator.PropertyChanged += OnGeneratorPropertyChanged;
            // The initial 40 and 70 are assigned before Load's handler is attached below, so they
            // queue no computation of their own; the constructor's final call covers them.
            Load = new LoadViewModel(this) { Real = 40, Imaginary = 70 };
            LongLine = new LongLineViewModel(this);
            LongLine.PropertyChanged += OnLongLinePropertyChanged;
            Load.PropertyChanged += OnLoadPropertyChanged;
            // Fire-and-forget: the first computation runs after the initial delay, back on the
            // creating thread.
            _ = ComputeDistributionsAsync();
        }

        public MainWindowViewModel? MainModel { get; }

        public GeneratorViewModel Generator { get; }

        public LongLineViewModel LongLine { get; }

        public LoadViewModel Load { get; }


        /// <summary>Распределение напряжения и тока по линии</summary>
        public VoltageCurrentPlotModel VoltageCurrentDistribution { get; } = new();
        /// <summary>Распределение сопротивления активного и реактивного по линии</summary>
        public ImpedancePlotModel ImpedanceDistribution { get; } = new();
        /// <summary>Распределение КБВ и КСВ по линии</summary>
        public KSVPlotModel KSVDistribution { get; } = new();
        /// <summary>График модуля и аргумента коэффициента отражения</summary>
        public GammaPlotModel GammaDistribution { get; } = new();


        #region Distributions

        /// <summary>
        /// Assigned only inside ComputeDistributions; the handlers also raise its change
        /// notification when generator power or line losses change, before the next computation
        /// updates the value.
        /// </summary>
        private double _PowerOnLoad_Linear;
        /// <summary>Мощность в нагрузке</summary>
        public double PowerOnLoad_Linear { get => _PowerOnLoad_Linear; private set => Set(ref _PowerOnLoad_Linear, value); }

        /// <summary>Мощность в нагрузке в дБм</summary>
        [DependencyOn(nameof(PowerOnLoad_Linear))]
        public double PowerOnLoad_dB => PowerOnLoad_Linear.In_dB_byPower();


        /// <summary>
        /// Each distribution starts empty so bindings have a value before the first computation;
        /// every run replaces the whole sequence with a new collection rather than editing it.
        /// </summary>
        private IEnumerable<Point> _DistributionVoltage = [];
        /// <summary>Распределение напряжения</summary>
        public IEnumerable<Point> DistributionVoltage
        {
            get => _DistributionVoltage;
            private set => Set(ref _DistributionVoltage, value);
        }

        private IEnumerable<Point> _DistributionCurrent = [];
        /// <summary>Распределение тока</summary>
        public IEnumerable<Point> DistributionCurrent { get => _DistributionCurrent; private set => Set(ref _DistributionCurrent, value); }

        private IEnumerable<Point> _DistributionResistanceActive = [];
        /// <summary>Распределение активного сопротивления нагрузки</summary>
        public IEnumerable<Point> DistributionResistanceActive { get => _DistributionResistanceActive; private set => Set(ref _DistributionResistanceActive, value); }

        private IEnumerable<Point> _DistributionResistanceReactive = [];
        /// <summary>Распределение реактивного сопротивления нагрузки</summary>
        public IEnumerable<Point> DistributionResistanceReactive { get => _DistributionResistanceReactive; private set => Set(ref _DistributionResistanceReactive, value); }

        private IEnumerable<Point> _KBV = [];
        /// <summary>Распределение КБВ</summary>
        public IEnumerable<Point> KBV { get => _KBV; private set => Set(ref _KBV, value); }
        /// <summary>Распределение КСВ</summary>
        private IEnumerable<Point> _KSV = [];
        public IEnumerable<Point> KSV { get => _KSV; private set => Set(ref _KSV, value); }

        private IEnumerable<Point> _LineImpedance = [];
        /// <summary>Распределение импеданса</summary>
        public IEnumerable<Point> LineImpedance { get => _LineImpedance; private set => Set(ref _LineImpedance, value); }

        /// <summary>
        /// Unlike the point sequences, each entry keeps the complex voltage and current at its
        /// position together with the line impedance there.
        /// </summary>
        private IEnumerable<LineMeasure> _LineMeasure = [];
        /// <summary>Измерения в линии</summary>
        public IEnumerable<LineMeasure> LineMeasure { get => _LineMeasure; private set => Set(ref _LineMeasure, value); }
        #endregion

        /// <summary>
        /// Incremented for every request; a delayed run proceeds only if no later request changed
        /// it during the delay, so of three quick requests only the third computes.
        /// </summary>
        private volatile uint _ComputeDistributionsCounter;
        /// <summary>
        /// Delay in milliseconds before a requested computation runs; starts at 250 and is retuned
        /// after each successful run, first inside ComputeDistributions and then in
        /// ComputeDistributionsAsync.
        /// </summary>
        private int _ComputeDistributionTimeout = 250;

        #region ComputeCommand : ICommand ⏩ Команда расчёта распределений

        /// <summary>
        /// Created on first access; executing it goes through the same delayed, latest-request-wins
        /// path as property changes.
        /// </summary>
        [AllowNull, MaybeNull] private ICommand _ComputeCommand;

        /// <summary>Команда расчёта распределений</summary>
        public ICommand ComputeCommand => _ComputeCommand ??= Command.New(() => ComputeDistributionsAsync());

        #endregion

        /// <summary>
        /// Records its ticket, waits, gives up if superseded, computes, reports a failure in a
        /// message box and otherwise moves the delay toward the measured run time.
        /// </summary>
        private async Task ComputeDistributionsAsync()
        {
            var counter = Interlocked.Increment(ref _ComputeDistributionsCounter);

            // Resumes on the UI thread, so runs never overlap and never read the collections
            // off it.
            await Task.Delay(_ComputeDistributionTimeout).ConfigureAwait(true);
            // A later request has incremented the counter, so this run is stale and that later run
            // computes instead.
            if (_ComputeDistributionsCounter != counter) return;

            var timer = Stopwatch.StartNew();
            try
            {
                ComputeDistributions();
            }
            catch (Exception e)
            {
                // Properties assigned before the failure, such as PowerOnLoad_Linear, keep their
                // new values; the early return also skips retuning the delay.
                MessageBox.Show(e.Message, "Ошибка расчёта распределений", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            timer.Stop();

            var elapsed = timer.ElapsedMilliseconds;
            var wait = _ComputeDistributionTimeout - elapsed;
            // Algebraically T/2 + elapsed/2, so the delay moves halfway to the run time. Example:
            // ComputeDistributions turns 250 into 235 for a 50 ms run, then wait is 185 and
            // timeout 235 - 92.5 = 142.5, stored as 142.
            var timeout = _ComputeDistributionTimeout - wait / 2d;
            // A result below 1 ms is discarded and the delay kept, e.g. T 1 and elapsed 0 give
            // 0.5.
            if (timeout < 1) return;
            _ComputeDistributionTimeout = (int)timeout;
        }

        /// <summary>
        /// Runs the whole computation synchronously on the calling thread and publishes results
        /// only after all elements are walked.
        /// </summary>
        private void ComputeDistributions()
        {
            // Timed separately from the caller's Stopwatch, for the delay update at the end.
            var start = TimeSpan.FromMilliseconds(Environment.TickCount64);
            // Sampling step: WaveLength_sm divided by 100 and then by 50, e.g. 60 gives 0.012, so
            // a wavelength spans 50 steps in the units left after the division by 100.
            var d = Generator.WaveLength_sm / 100 / 50;
            var length = LongLine.TotalLength;
            var load = Load.Value;
            // Efficiency of the whole line for this load, used as the share of generator power
            // that reaches the load.
            var totalEfficiency = LongLine.GetTotalEfficiency(load).Efficiency;
            // Example: generator power 1 and efficiency 0.8 give 0.8 at the load.
            var load_power = Generator.Power_Linear * totalEfficiency;
            PowerOnLoad_Linear = load_power;
            var load_abs = load.Abs;

            Complex voltage, current;
            // Chooses the split so the larger of voltage or current is derived from power first;
            // the first transmission line's impedance is the reference, and First throws if the
            // line has none, which the caller shows.
            if (load_abs >= LongLine.Items.OfType<TransmissionLineViewModel>().First().Impedance)
            {
                // Example: load 40 + j70 has magnitude about 80.6, above a first-line impedance of
                // 50, so at power 0.8 voltage is the real value sqrt(64.5) ≈ 8.03 and current 8.03
                // / (40 + j70) carries the load's phase.
                voltage = (load_power * load_abs).Sqrt();
                current = voltage / load;
            }
            else
            {
                // Here current is real and voltage takes the load's phase, e.g. a 20-ohm resistive
                // load at power 0.8 gives current 0.2 and voltage 4.
                current = (load_power / load_abs).Sqrt();
                voltage = current * load;
            }

            var elements_count = LongLine.Items.Count;
            // Pre-sizes for one sample per step over the total length; the extra end sample of
            // each line can grow the lists past this.
            var lines = new List<LineMeasure>((int)(length / d) + 1);
            var voltages = new List<Point>((int)(length / d) + 1);
            var currents = new List<Point>(voltages.Capacity);
            var r_actives = new List<Point>(voltages.Capacity);
            var r_reactives = new List<Point>(voltages.Capacity);
            var kbvs = new List<Point>(voltages.Capacity);
            var ksvs = new List<Point>(voltages.Capacity);
            var impedances = new List<Point>(voltages.Capacity);
            // Collects the far-end position of each sampled transmission line; these boundaries go
            // to the plots as section markers.
            var sections = new List<double>(elements_count);

            // Running maxima and the reactance range scale the plot axes.
            var maxI = new MaxValue();
            var maxU = new MaxValue();
            var maxR_active = new MaxValue();
            var maxKSV = new MaxValue();
            var x_range = new MinMaxValue();

            // Position where the current element starts; only transmission lines advance it, loops
            // occupy no length.
            var length_sum = 0d;
            for (var j = 0; j < elements_count; j++)
            {
                var element = LongLine.Items[j];

                switch (element)
                {
                    // A loop changes voltage and current in place without adding samples or
                    // length.
                    case LoopViewModel loop:
                        var loop_impedance = loop.Impedance;
                        if (loop.IsParallel)
                        {
                            // A zero-impedance parallel loop is skipped entirely; continue moves
                            // on to the next element.
                            if (loop_impedance == 0) continue;
                            // current / voltage is the admittance at this point and the loop adds
                            // a purely imaginary term built from its impedance, so Zeq holds an
                            // admittance in this branch.
                            var Zeq = current / voltage + Complex.ImValue(loop_impedance.GetInverse());
                            var Zeq_abs = Zeq.Abs;
                            // Skip(j) starts at this loop itself, which is not a line, so this
                            // finds the nearest transmission line after the loop; without one the
                            // loop has no effect.
                            var transmission = LongLine.Items.Skip(j).OfType<TransmissionLineViewModel>().FirstOrDefault();
                            // Only the magnitude of the complex power voltage × conj(current) is
                            // kept, so the loop preserves apparent power while changing how it
                            // splits between voltage and current.
                            var P_total = voltage * current.ComplexConjugate;
                            var P = P_total.Abs;
                            if (transmission is null) continue;
                            var transmission_impedance = transmission.Impedance;
                            // Comparing with GetInverse of the next line's impedance picks which
                            // quantity is derived from power first, mirroring the split made at
                            // the load.
                            if (Zeq_abs < transmission_impedance.GetInverse())
                            {
                                P_total = P / Zeq;
                                voltage = P_total.Sqrt();
                                current = voltage * Zeq;
                            }
                            else
                            {
                                P_total = P * Zeq;
                                current = P_total.Sqrt();
                                voltage = current / Zeq;
                            }
                        }
                        else
                        {
                            if (loop_impedance == 0) continue;
                            var z_loop = loop_impedance;
                            // The negated comparison also skips NaN and magnitudes up to 1e-12,
                            // not just exact zero.
                            if (!(z_loop.Abs() > 1e-12)) continue;
                            // Series case: the loop's impedance is added as reactance to the
                            // impedance voltage / current.
                            var Zeq = voltage / current + new Complex(0, z_loop);
                            var Zeq_abs = Zeq.Abs;
                            var transmission = LongLine.Items.Skip(j).OfType<TransmissionLineViewModel>().FirstOrDefault();
                            var P_total = voltage * current.ComplexConjugate;
                            var P = P_total.Abs;
                            if (transmission is null) continue;
                            var transmission_impedance = transmission.Impedance;
                            // A total impedance above the next line's impedance derives voltage
                            // first, otherwise current first, keeping apparent power P either way.
                            if (Zeq_abs > transmission_impedance)
                            {
                                P_total = P * Zeq;
                                voltage = P_total.Sqrt();
                                current = voltage / Zeq;
                            }
                            else
                            {
                                P_total = P / Zeq;
                                current = P_total.Sqrt();
                                voltage = current * Zeq;
                            }
                        }
                        break;

                    // Matches only lines whose Element is not null; other elements fall through
                    // the switch and are ignored.
                    case TransmissionLineViewModel { Element: { } transmission_line }:
                        var line_length = transmission_line.Length;
                        // The negated test skips zero, negative and NaN lengths; such a line adds
                        // no samples, no section and no length.
                        if (!(line_length > 0)) continue;
                        var line_impedance = transmission_line.Impedance;
                        var gamma = transmission_line.Gamma;

                        // Uses step d when the line holds at least 50 of them, otherwise splits it
                        // into 51 steps: with d 0.012, a line of length 1 uses 0.012 and one of
                        // 0.3 uses about 0.0059.
                        var dx = line_length / d >= 50 ? d : line_length / (50 + 1);//дополнительная точка
                        var Z = voltage / current;
                        var ZL_to_Z = line_impedance / Z;
                        var Z_to_ZL = Z / line_impedance;
                        // Since Z is voltage / current, Up0 equals current × line_impedance and
                        // Ip0 equals voltage / line_impedance, the coefficients of the long-line
                        // equations U = voltage·ch + current·line_impedance·sh and I = current·ch
                        // + (voltage / line_impedance)·sh evaluated below.
                        var Up0 = voltage * ZL_to_Z;
                        var Ip0 = current * Z_to_ZL;
                        // Position of this line's far end, used for its final sample and as the
                        // next element's start.
                        var start_length = length_sum + line_length;
                        var length_step = 0d;
                        // Samples from the line's start while strictly inside it; the far end is
                        // added separately after the loop so it lands exactly on the boundary.
                        while (length_step < line_length)
                        {
                            var x = length_step + length_sum;
                            var (sh, ch) = Infrastructure.LongLineMath.ShCh(gamma * length_step);
                            var U = voltage * ch + Up0 * sh;
                            var I = current * ch + Ip0 * sh;
                            var Zx = U / I;
                            var (r, x_z) = Zx;

                            // Z is reused for the reflection coefficient relative to this line's
                            // impedance, and k_BV = (1 - |Γ|)/(1 + |Γ|): |Γ| 0.5 gives 1/3, whose
                            // reciprocal 3 is the KSV value.
                            Z = (Zx - line_impedance) / (Zx + line_impedance);
                            var gamma_abs = Z.Abs;
                            var k_BV = (1 - gamma_abs) / (1 + gamma_abs);

                            maxU.Add(U.Abs);
                            maxI.Add(I.Abs);
                            maxR_active.Add(r);
                            maxKSV.Add(1 / k_BV);
                            x_range.AddValue(x_z);

                            voltages.Add(new(x, U.Abs));
                            currents.Add(new(x, I.Abs));
                            r_actives.Add(new(x, r));
                            // Reactance below 1e-10 in magnitude is plotted as exactly 0.
                            r_reactives.Add(new(x, x_z.Abs() < 1e-10 ? 0 : x_z));
                            kbvs.Add(new(x, k_BV));
                            // The plotted ratio is capped at 100, since full reflection gives k_BV
                            // 0 and an infinite reciprocal.
                            ksvs.Add(new(x, Math.Min(1 / k_BV, 100)));
                            // The line's own impedance is constant along it, so across elements
                            // this plots as steps.
                            impedances.Add(new(x, line_impedance));

                            lines.Add(new(x, U, I, line_impedance));

                            length_step += dx;
                        }

                        // Evaluates the equations once more at the full length so the end values
                        // are exact rather than the last sample before it.
                        var (sh_end, ch_end) = Infrastructure.LongLineMath.ShCh(gamma * line_length);
                        var U_end = voltage * ch_end + Up0 * sh_end;
                        var I_end = current * ch_end + Ip0 * sh_end;
                        // The far-end voltage and current become the starting state for the next
                        // element, loops included.
                        voltage = U_end;
                        current = I_end;
                        var Z_end = U_end / I_end;
                        var (r_end, x_z_end) = Z_end;
                        Z = (Z_end - line_impedance) / (Z_end + line_impedance);
                        var gamma_abs_end = Z.Abs;
                        var k_BV_end = (1 - gamma_abs_end) / (1 + gamma_abs_end);
                        maxU.Add(U_end.Abs);
                        maxI.Add(I_end.Abs);
                        maxR_active.Add(r_end);
                        maxKSV.Add(1 / k_BV_end);
                        x_range.AddValue(x_z_end);

                        voltages.Add(new(start_length, U_end.Abs));
                        currents.Add(new(start_length, I_end.Abs));
                        r_actives.Add(new(start_length, r_end));
                        r_reactives.Add(new(start_length, x_z_end.Abs() < 1e-10 ? 0 : x_z_end));
                        kbvs.Add(new(start_length, k_BV_end));
                        ksvs.Add(new(start_length, Math.Min(1 / k_BV_end, 100)));
                        impedances.Add(new(start_length, line_impedance));

                        lines.Add(new(start_length, U_end, I_end, line_impedance));

                        sections.Add(length_sum + line_length);

                        length_sum = start_length;
                        break;
                }
            }
            // The last boundary is the line end and is not drawn; this throws if no transmission
            // line with positive length was processed, which the caller shows.
            sections.RemoveAt(sections.Count - 1);

            // Each property gets a new collection built from its working list.
            DistributionVoltage = [.. voltages];
            DistributionCurrent = [.. currents];
            DistributionResistanceActive = [.. r_actives];
            DistributionResistanceReactive = [.. r_reactives];
            KBV = [.. kbvs];
            KSV = [.. ksvs];
            LineImpedance = [.. impedances];
            LineMeasure = [.. lines];

            // Plots receive the published sequences, section boundaries, maxima for scaling and
            // the total length; GammaDistribution is not updated here.
            VoltageCurrentDistribution.Set(DistributionVoltage, DistributionCurrent, sections, (double)maxU, (double)maxI, length);
            ImpedanceDistribution.Set(DistributionResistanceActive, DistributionResistanceReactive, LineImpedance, sections, (double)maxR_active, (Interval)x_range, length);
            KSVDistribution.Set(KSV, KBV, sections, (double)maxKSV, length);

            var end = TimeSpan.FromMilliseconds(Environment.TickCount64);
            var elapsed = end - start;
            var timeout_ms = elapsed.TotalMilliseconds;
            // Exponential smoothing: the new delay is 0.9 × old + 0.2 × run time, e.g. 250 and 50
            // ms give 235; ComputeDistributionsAsync adjusts it again afterwards.
            var new_timeout = _ComputeDistributionTimeout + (2 * timeout_ms - _ComputeDistributionTimeout) / 10;
            _ComputeDistributionTimeout = (int)new_timeout;
        }

        private void OnGeneratorPropertyChanged(object Sender, System.ComponentModel.PropertyChangedEventArgs E)
        {
            if (Sender is not GeneratorViewModel) return;
            switch (E.PropertyName)
            {
                // Power edits refresh PowerOnLoad_Linear's notification at once; the stored value
                // follows after the delayed computation.
                case nameof(GeneratorViewModel.Power_Linear):
                case nameof(GeneratorViewModel.Power_dBm):
                    OnPropertyChanged(nameof(PowerOnLoad_Linear));
                    break;
            }

            // WaveLength_sm and Power_dBm changes queue nothing; every other name, including
            // Power_Linear, queues a computation.
            switch (E.PropertyName)
            {
                case nameof(GeneratorViewModel.WaveLength_sm):
                case nameof(GeneratorViewModel.Power_dBm):
                    return;
                default:
                    _ = ComputeDistributionsAsync();
                    break;
            }
        }

        private void OnLongLinePropertyChanged(object Sender, System.ComponentModel.PropertyChangedEventArgs E)
        {
            if (Sender is not LongLineViewModel) return;
            switch (E.PropertyName)
            {
                // Loss changes only re-notify the load power, TotalLength is ignored, and any
                // other line property queues a computation.
                case nameof(LongLineViewModel.TotalLosses):
                    OnPropertyChanged(nameof(PowerOnLoad_Linear));
                    break;

                case nameof(LongLineViewModel.TotalLength):
                    break;

                default:
                    _ = ComputeDistributionsAsync();
                    break;
            }
        }
        private void OnLoadPropertyChanged(object Sender, System.ComponentModel.PropertyChangedEventArgs E)
        {
            // Value and ReactiveValue changes are ignored; any other property name from the load
            // queues a computation.
            switch (E.PropertyName)
            {
                case nameof(LoadViewModel.Value):
                    break;
                case nameof(LoadViewModel.ReactiveValue):
                    break;
                default:
                    _ = ComputeDistributionsAsync();
                    break;
            }
        }
    }
}
