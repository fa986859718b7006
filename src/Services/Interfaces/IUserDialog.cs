/*
 * Declares a dialog service that produces a new line element view model.
 */
using LongLine.ViewModels.Domain;

namespace LongLine.Services.Interfaces;

internal interface IUserDialog
{
    LongLineElementViewModel CreateLineElement();
}
