namespace LongLine.Services.Interfaces;

/// <summary>
/// Calculation service of the long line; it has no members yet.
/// </summary>
internal interface ILongLineCalculation;
