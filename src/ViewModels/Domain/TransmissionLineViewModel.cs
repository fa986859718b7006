/*
 * Exposes a TransmissionLine element for editing: each property reads the element and writes
 * through Set with a predicate on the new value, and Losses_db presents Losses in decibels.
 */
using System.Diagnostics.CodeAnalysis;
using LongLine.Models;

namespace LongLine.ViewModels.Domain
{
    internal class TransmissionLineViewModel : LongLineElementViewModel<TransmissionLine>
    {
        public TransmissionLineViewModel(TransmissionLine TransmissionLine) : base(TransmissionLine) { }

        public TransmissionLineViewModel() : this(new()) { }

        [AllowNull]
        [MaybeNull]
        private string _Name = "Линия";
        public string Name
        {
            get => _Name;
            set => Set(ref _Name, value);
        }

        public double Impedance
        {
            get => Element.Impedance;
            set => Set(value, Element.Impedance, v => Element.Impedance = v, v => v >= 0);
        }

        public double Length
        {
            get => Element.Length;
            set => Set(value, Element.Length, v => Element.Length = v, v => v is >= 0 and <= 10);
        }

        public double Losses
        {
            get => Element.Losses;
            set => Set(value, Element.Losses, v => Element.Losses = v, v => v >= 0);
        }

        /// <summary>
        /// Converts with 1 - Losses as the power ratio: Losses 0.5 gives about 3.01 dB, and
        /// GetLossesFrom_db maps 3.01 back to about 0.5.
        /// </summary>
        private static double GetLossesIn_db(double value) => -10 * Math.Log10(1 - value);
        private static double GetLossesFrom_db(double db) => 1 - 10.Pow(-db / 10);

        [DependencyOn(nameof(Losses))]
        public double Losses_db
        {
            // Writing Losses_db goes through Losses, so the same non-negative predicate applies to
            // the converted value.
            get => Math.Max(0, GetLossesIn_db(Losses));
            set => Losses = GetLossesFrom_db(value);
        }

        public double Wavenumber
        {
            get => Element.Wavenumber;
            set => Set(value, Element.Wavenumber, v => Element.Wavenumber = v, v => v >= 0);
        }
    }
}
