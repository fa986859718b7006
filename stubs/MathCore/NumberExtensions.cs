// Stand-in for MathCore's number helpers (MathCore is not served by any registry here). They sit
// in the namespaces of the types they extend, which every caller already sees.
namespace System
{
    public static class DoubleExtensions
    {
        /// <summary>10·lg(x)</summary>
        public static double In_dB_byPower(this double x) => 10 * Math.Log10(x);

        /// <summary>10^(x/10)</summary>
        public static double From_dB_byPower(this double x) => Math.Pow(10, x / 10);

        public static double GetInverse(this double x) => 1 / x;

        public static double Abs(this double x) => Math.Abs(x);

        public static double Sqrt(this double x) => Math.Sqrt(x);

        public static double Pow(this int x, double p) => Math.Pow(x, p);
    }
}

namespace System.Collections.Generic
{
    public static class CollectionItemsExtensions
    {
        public static void AddItems<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items) collection.Add(item);
        }
    }
}

namespace System.IO
{
    public static class DirectoryInfoExtensions
    {
        public static FileInfo CreateFileInfo(this DirectoryInfo directory, string FileName) =>
            new(Path.Combine(directory.FullName, FileName));
    }
}
