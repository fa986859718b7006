// Stand-in for MathCore.WPF.ViewModels (MathCore.WPF is not served by any registry here): a base
// for view models with property notification. It holds no WPF type, so view models load without WPF.
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace MathCore.WPF.ViewModels;

/// <summary>The marked property is notified whenever the named one changes</summary>
[AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
public sealed class DependencyOnAttribute(string Name) : Attribute
{
    public string Name { get; } = Name;
}

public abstract class ViewModel : INotifyPropertyChanged
{
    /// <summary>Names of the properties notified after a change of the key property</summary>
    private readonly Dictionary<string, List<string>> _Dependents = [];

    protected ViewModel() : this(false) { }

    /// <param name="CheckDependencies">Honour <see cref="DependencyOnAttribute"/></param>
    protected ViewModel(bool CheckDependencies)
    {
        if (!CheckDependencies) return;
        foreach (var property in GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            foreach (var dependency in property.GetCustomAttributes<DependencyOnAttribute>())
                if (_Dependents.TryGetValue(dependency.Name, out var names))
                    names.Add(property.Name);
                else
                    _Dependents[dependency.Name] = [property.Name];
    }

    public static bool IsDesignMode => LicenseManager.UsageMode == LicenseUsageMode.Designtime;

    public event PropertyChangedEventHandler? PropertyChanged;

    protected virtual void OnPropertyChanged([CallerMemberName] string? PropertyName = null)
    {
        PropertyChanged?.Invoke(this, new(PropertyName));
        if (PropertyName is not null && _Dependents.TryGetValue(PropertyName, out var names))
            foreach (var name in names)
                OnPropertyChanged(name);
    }

    protected bool Set<T>(ref T field, T value, [CallerMemberName] string? PropertyName = null)
    {
        if (Equals(field, value)) return false;
        field = value;
        OnPropertyChanged(PropertyName);
        return true;
    }

    /// <summary>Calls the setter when the validator accepts a changed value, then notifies</summary>
    protected bool Set<T>(T value, T OldValue, Action<T> Setter, Func<T, bool> Validator, [CallerMemberName] string? PropertyName = null)
    {
        if (Equals(value, OldValue) || !Validator(value)) return false;
        Setter(value);
        OnPropertyChanged(PropertyName);
        return true;
    }
}

public abstract class TitledViewModel : ViewModel
{
    private string? _Title;

    public string? Title { get => _Title; set => Set(ref _Title, value); }
}
