/*
 * Holds the ordered list of line elements, subscribes to each element's change events, and keeps a
 * running total length of its transmission lines. Commands insert an element, copying impedance
 * and wavenumber from a neighbouring line, or remove one under placement rules. GetTotalEfficiency
 * folds the lines outward from the load to give the transformed impedance and the product of the
 * per-line efficiencies.
 */
#nullable enable

using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;

using LongLine.Models;

using MathCore;
using MathCore.WPF.Commands;
using MathCore.WPF.ViewModels;

namespace LongLine.ViewModels.Domain;

internal class LongLineViewModel : ViewModel
{
    /// <summary>
    /// The list starts with one line of impedance 50 and length 1.2, which the constructor then
    /// subscribes to.
    /// </summary>
    public ObservableCollection<LongLineElementViewModel> Items { get; } =
    [
        new TransmissionLineViewModel()
        {
            Impedance = 50,
            Length    = 1.2,
        }
    ];

    public LongLineViewModel(MeasureStandViewModel Stand) : base(true)
    {
        this.Stand = Stand;
        Items.CollectionChanged += OnItemsChanged;
        // Replaying the initial contents as an Add subscribes the starting item and computes
        // TotalLength before any real change occurs.
        OnItemsChanged(Items, new(NotifyCollectionChangedAction.Add, Items));
    }

    private void OnItemsChanged(object? Sender, NotifyCollectionChangedEventArgs E)
    {
        if (Sender is not ObservableCollection<LongLineElementViewModel> collection) return;
        switch (E.Action)
        {
            case NotifyCollectionChangedAction.Add:
                if (E.NewItems is { } new_items)
                    foreach (LongLineElementViewModel item in new_items)
                        item.PropertyChanged += OnLongLineElementViewModelPropertyChanged;
                break;

            case NotifyCollectionChangedAction.Remove:
                if (E.OldItems is { } old_items)
                    foreach (LongLineElementViewModel item in old_items)
                        item.PropertyChanged -= OnLongLineElementViewModelPropertyChanged;
                break;

            case NotifyCollectionChangedAction.Replace:
                if ((E.NewItems, E.OldItems) is ({ } added, { } removed))
                {
                    foreach (LongLineElementViewModel item in removed)
                        item.PropertyChanged -= OnLongLineElementViewModelPropertyChanged;
                    foreach (LongLineElementViewModel item in added)
                        item.PropertyChanged += OnLongLineElementViewModelPropertyChanged;
                }

                break;

            // On Reset every current item is subscribed; after Clear the collection is already
            // empty at this point.
            case NotifyCollectionChangedAction.Reset:
                foreach (LongLineElementViewModel item in collection)
                    item.PropertyChanged += OnLongLineElementViewModelPropertyChanged;
                break;

            case NotifyCollectionChangedAction.Move:
                // нечего обновлять. элементов не стало больше и не стало меньше
                break;
        }

        // TotalLength is recomputed after any collection change, since the set of lines may
        // differ.
        TotalLength = Items.OfType<TransmissionLineViewModel>().Sum(v => v.Length);
        OnPropertyChanged("Items.$Changed");
    }

    private void OnLongLineElementViewModelPropertyChanged(object? Sender, PropertyChangedEventArgs E)
    {
        // Length changes refresh TotalLength and Losses changes re-announce TotalLosses. Losses_db
        // changes stop here without raising the general Items.Changed notification.
        if (Sender is TransmissionLineViewModel)
        {
            switch (E.PropertyName)
            {
                case nameof(TransmissionLineViewModel.Length):
                    TotalLength = Items.OfType<TransmissionLineViewModel>().Sum(v => v.Length);
                    break;
                case nameof(TransmissionLineViewModel.Losses):
                    OnPropertyChanged(nameof(TotalLosses));
                    break;
                case nameof(TransmissionLineViewModel.Losses_db): return;
            }
        }

        OnPropertyChanged("Items.Changed");
    }

    public MeasureStandViewModel Stand { get; }

    private double _TotalLength;

    public double TotalLength
    {
        get => _TotalLength;
        private set => Set(ref _TotalLength, value);
    }

    /// <summary>
    /// Starts from 1 and multiplies in Length times Losses for each line, so with no lines the
    /// result is 1.
    /// </summary>
    [DependencyOn(nameof(TotalLength))]
    public double TotalLosses => Items.OfType<TransmissionLineViewModel>()
       .Aggregate(1.0, (q, v) => q * v.Length * v.Losses);

    #region AddElementAfterCommand

    /// <summary>
    /// Executable with no parameter, which means append, or with an element present in Items.
    /// </summary>
    [field: AllowNull, MaybeNull]
    public ICommand AddElementAfterCommand => field ??= Command.New<LongLineElementViewModel>(
        OnAddElementAfterCommandExecuted,
        p => p is null || Items.Contains(p));

    private void OnAddElementAfterCommandExecuted(LongLineElementViewModel? p)
    {
        var wave_length = Stand.Generator.WaveLength_sm;
        if (p is null)
        {
            // The wavelength in centimetres is converted to metres and divided by eight, so at 60
            // cm the new line is 0.075 long.
            Items.Add(FixLineSampling(Items, new()
            {
                Impedance = 50,
                Length    = wave_length / 100 / 8
            }));
            return;
        }

        var element = Stand.MainModel.UserDialog.CreateLineElement();
        if (element is null) return;

        // The new element takes p's index, so p and everything after it shift one place on.
        var index = Items.IndexOf(p);
        if (element is TransmissionLineViewModel new_line)
        {
            new_line.Length = wave_length / 100 / 8;
            // When there are elements before p, settings come from the nearest line before it. At
            // index 0 the reversed list makes the first line of the chain the source.
            if (index > 0)
                FixLineSampling(Items.Take(index), new_line);
            else
                FixLineSampling(Items.Reverse(), new_line);
        }

        Items.Insert(index, element);
    }

    #endregion

    #region RemoveElementCommand

    [field: AllowNull, MaybeNull]
    public ICommand RemoveElementCommand
        => field ??= Command.New<LongLineElementViewModel>(p => Items.Remove(p), CanRemoveElementCommandExecute);

    private bool CanRemoveElementCommandExecute(LongLineElementViewModel? p)
    {
        if (p is null) return false;
        if (p is TransmissionLineViewModel)
        {
            // The last line may not be removed when a loop sits directly before it.
            if (Items is { Count: >= 2 } items &&
                items[^2] is LoopViewModel &&
                items[^1] is TransmissionLineViewModel last &&
                ReferenceEquals(last, p))
                return false;
        }

        // Otherwise removal is allowed only while Items holds any transmission line.
        return Items.OfType<TransmissionLineViewModel>().Any();
    }

    #endregion

    /// <summary>
    /// Lines are taken in list order starting from the load. Each converts the impedance it sees
    /// and contributes its efficiency at that impedance, so efficiencies of 0.9 and 0.8 give 0.72.
    /// </summary>
    public (Complex Z, double Efficiency) GetTotalEfficiency(Complex Load) => Items.OfType<TransmissionLineViewModel>()
       .Select(v => v.Element)
       .Aggregate((Z: Load, Efficiency: 1.0), (E, Line) => (
            Line.TransformLoad(E.Z),
            E.Efficiency * Line.GetTransmissionEfficiency(E.Z)
        ));

    [return: NotNullIfNotNull(nameof(line))]
    internal static TransmissionLineViewModel? FixLineSampling(IEnumerable<LongLineElementViewModel> items, TransmissionLineViewModel? line)
    {
        if (line is null) return null;

        // Copies impedance and wavenumber from the last line in items; when items holds no line,
        // the new line keeps its own values.
        if (items.OfType<TransmissionLineViewModel>().LastOrDefault() is not { } prev) return line;

        line.Impedance  = prev.Impedance;
        line.Wavenumber = prev.Wavenumber;
        return line;
    }
}
