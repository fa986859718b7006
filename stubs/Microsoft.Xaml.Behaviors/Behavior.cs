// Stand-in for Microsoft.Xaml.Behaviors.Wpf (not served by any registry here): behaviours attached
// to an element through the Interaction.Behaviors collection. The collection and the behaviours are
// Freezables, so bindings set on a behaviour reach the element's DataContext and names.
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media.Animation;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/xaml/behaviors", "Microsoft.Xaml.Behaviors")]

namespace Microsoft.Xaml.Behaviors;

public abstract class Behavior : Animatable
{
    protected DependencyObject? AssociatedObjectBase { get; private set; }

    internal void Attach(DependencyObject obj)
    {
        AssociatedObjectBase = obj;
        OnAttached();
    }

    internal void Detach()
    {
        OnDetaching();
        AssociatedObjectBase = null;
    }

    protected virtual void OnAttached() { }

    protected virtual void OnDetaching() { }

    protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType())!;
}

public abstract class Behavior<T> : Behavior where T : DependencyObject
{
    protected T AssociatedObject => (T)AssociatedObjectBase!;
}

public sealed class BehaviorCollection : FreezableCollection<Behavior>
{
    private DependencyObject? _AssociatedObject;

    public BehaviorCollection() => ((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;

    internal void Attach(DependencyObject obj)
    {
        _AssociatedObject = obj;
        foreach (var behavior in this) behavior.Attach(obj);
    }

    private void OnCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        if (_AssociatedObject is null) return;
        foreach (Behavior behavior in e.OldItems ?? Array.Empty<Behavior>()) behavior.Detach();
        foreach (Behavior behavior in e.NewItems ?? Array.Empty<Behavior>()) behavior.Attach(_AssociatedObject);
    }

    protected override Freezable CreateInstanceCore() => new BehaviorCollection();
}

public static class Interaction
{
    /// <summary>Registered under another name, so that XAML reaches the collection through GetBehaviors</summary>
    private static readonly DependencyProperty BehaviorsProperty = DependencyProperty.RegisterAttached(
        "ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction), new PropertyMetadata(null, OnBehaviorsChanged));

    public static BehaviorCollection GetBehaviors(DependencyObject obj)
    {
        if (obj.GetValue(BehaviorsProperty) is not BehaviorCollection behaviors)
            obj.SetValue(BehaviorsProperty, behaviors = []);
        return behaviors;
    }

    /// <summary>A change inside the collection (a behaviour's own property) comes here too, with the same collection</summary>
    private static void OnBehaviorsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (!ReferenceEquals(e.OldValue, e.NewValue)) ((BehaviorCollection)e.NewValue).Attach(d);
    }
}
