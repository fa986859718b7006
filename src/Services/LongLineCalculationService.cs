/*
 * Provides the class registered as the ILongLineCalculation service; it declares no members of its
 * own.
 */
using LongLine.Services.Interfaces;

namespace LongLine.Services
{
    class LongLineCalculationService : ILongLineCalculation
    {
    }
}
