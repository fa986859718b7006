/*
 * Common base types for the elements of the line list; the generic form also keeps the model
 * element it wraps.
 */
#nullable enable

using LongLine.Models;

using MathCore.WPF.ViewModels;

namespace LongLine.ViewModels.Domain;

internal abstract class LongLineElementViewModel : ViewModel
{
    protected LongLineElementViewModel() : base(true) { }
}

internal abstract class LongLineElementViewModel<TElement>(TElement Element) : LongLineElementViewModel
    where TElement : LongLineElement
{
    public TElement Element { get; } = Element;
}
