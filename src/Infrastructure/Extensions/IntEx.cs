/*
 * Lets a Range drive foreach, yielding Start through End inclusive, so 2..5 gives 2, 3, 4 and 5.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LongLine.Infrastructure.Extensions
{
    internal static class IntEx
    {
        public static IEnumerator<int> GetEnumerator(this Range range) =>
            Enumerable.Range(range.Start.Value, range.End.Value - range.Start.Value + 1).GetEnumerator();
    }
}
