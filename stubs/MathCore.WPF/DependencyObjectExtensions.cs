// Stand-in for MathCore.WPF's logical tree helper (MathCore.WPF is not served by any registry
// here). It sits in System.Windows, beside DependencyObject, which its caller already sees.
namespace System.Windows;

public static class DependencyObjectExtensions
{
    /// <summary>The logical parents, nearest first</summary>
    public static IEnumerable<DependencyObject> GetLogicalParents(this DependencyObject obj)
    {
        for (var parent = LogicalTreeHelper.GetParent(obj); parent is not null; parent = LogicalTreeHelper.GetParent(parent))
            yield return parent;
    }
}
