/*
 * Declares an empty abstract base type with no members or behaviour.
 */
namespace LongLine.Models;

internal abstract class LongLineElement;
