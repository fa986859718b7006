/*
 * Tracks the mouse over a grid that hosts a Smith chart and maps the pointer to the unit disk,
 * with the grid centre at (0,0) and up as positive y. From that point it derives the reflection
 * coefficient, input impedance, KBV and KSV. The mouse handlers only write CurrentMousePos and the
 * press flag. The change callback of CurrentMousePos fills every Current* property from it, and a
 * press or drag copies those values into the Selected* properties. When AlignMeasures is set, the
 * magnitude is snapped to one taken from Measures, which is looked up by angle.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

using LongLine.Infrastructure.Extensions;
using LongLine.Models;

using MathCore;
using MathCore.Extensions;
using MathCore.WPF;

using Microsoft.Xaml.Behaviors;

using OxyPlot;
using OxyPlot.Wpf;
using OxyPlot.Annotations;

namespace LongLine.Controls;

public class SmithChartBehavior : Behavior<System.Windows.Controls.Grid>
{
    public static readonly DependencyProperty AlignMeasuresProperty = DependencyProperty.Register(
        nameof(AlignMeasures), typeof(bool), typeof(SmithChartBehavior), new PropertyMetadata(default(bool))); 
    [Description("Прилипать к измерениям")]
    public bool AlignMeasures { get => (bool)GetValue(AlignMeasuresProperty); set => SetValue(AlignMeasuresProperty, value); }

    public static readonly DependencyProperty MeasuresProperty = DependencyProperty.Register(
        nameof(Measures), typeof(IEnumerable<LineMeasure>), typeof(SmithChartBehavior), new PropertyMetadata(default(IEnumerable<LineMeasure>)));
    [Description("Результаты измерений")]
    public IEnumerable<LineMeasure> Measures { get => (IEnumerable<LineMeasure>)GetValue(MeasuresProperty); set => SetValue(MeasuresProperty, value); }

    private static readonly DependencyPropertyKey __CurrentMousePosPropertyKey = DependencyProperty.RegisterReadOnly(
        nameof(CurrentMousePos), typeof(Point?), typeof(SmithChartBehavior), new PropertyMetadata(default(Point?), OnCurrentMousePosChanged));
    public static readonly DependencyProperty CurrentMousePosProperty = __CurrentMousePosPropertyKey.DependencyProperty;
    /// <summary>
    /// Points outside the disk, or a null position, return early, so the Current* properties keep
    /// their last in-disk values.
    /// </summary>
    private static void OnCurrentMousePosChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if(d is not SmithChartBehavior behavior) return;

        if(e.NewValue is not Point current_mouse_pos) return;
        var (x, y) = current_mouse_pos;
        if(current_mouse_pos.GetRadius() > 1) return;

        // Measures the angle clockwise from the +y axis: (0,1) gives 0 and (1,0) gives π/2.
        var gamma_arg = -Math.Atan2(y, x) + Math.PI / 2;
        var gamma_abs = Math.Sqrt(x * x + y * y);

        // Only the magnitude is replaced; the pointer's angle is kept.
        if(behavior.GetValue(AlignMeasuresProperty) is true)
            if(behavior.GetMeasureGammaAbs(gamma_arg) is { } measured_gamma_abs)
                gamma_abs = measured_gamma_abs;

        var Gamma = Complex.Exp(gamma_abs, gamma_arg);
        // Computes (1−Γ)/(1+Γ) and then stores its conjugate as CurrentZin.
        var Zin = (1 - Gamma) / (1 + Gamma);

        // For |Γ| = 0.5, KBV = 0.5/1.5 = 1/3 and KSV = 3; at the centre both are 1, and on the rim
        // KBV is 0 and KSV is +∞.
        var kbv = (1 - gamma_abs) / (1 + gamma_abs);
        var ksv = 1 / kbv;
        behavior.CurrentGamma = Gamma;
        behavior.CurrentKBV = kbv;
        behavior.CurrentKSV = ksv;
        behavior.CurrentZin = Zin.ComplexConjugate;
    }

    /// <summary>
    /// Walks Measures as consecutive pairs and returns the magnitude of the second measure of the
    /// first pair whose folded angles bracket the pointer's angle. For example, with folded angles
    /// 0.2 then 0.8 and a pointer at 0.5, it returns the second measure's Abs. It returns null when
    /// Measures is null, holds fewer than two items or has no bracketing pair, so the order of
    /// Measures matters.
    /// </summary>
    private Double? GetMeasureGammaAbs(Double GammaArg)
    {
        // Folds angles into [0, π), so angles that differ by π match: π/4 and 5π/4 both become
        // π/4.
        GammaArg = (GammaArg + Math.PI) % Math.PI;

        if(GetValue(MeasuresProperty) is not IEnumerable<LineMeasure> Measures) return default;

        var prev_arg = Double.NaN;
        foreach (var measure in Measures)
        {
            if (Double.IsNaN(prev_arg))
            {
                // The first measure only seeds the previous angle, folded like the later ones.
                prev_arg = (measure.Gamma.Arg + Math.PI) % Math.PI;
                continue;
            }

            var current_arg = (measure.Gamma.Arg + Math.PI) % Math.PI;
            // Sorting the pair lets the half-open check work whether the measured angles rise or
            // fall.
            var (min_arg, max_arg) = (prev_arg, current_arg).MinMax();
            if (GammaArg >= min_arg && GammaArg < max_arg) return measure.Gamma.Abs;
            prev_arg = current_arg;
        }

        return default;
    }

    [Description("Положение мыши")]
    public Point? CurrentMousePos { get => (Point?)GetValue(CurrentMousePosProperty); private set => SetValue(__CurrentMousePosPropertyKey, value); }

    private static readonly DependencyPropertyKey __CurrentValuePropertyKey = DependencyProperty.RegisterReadOnly(
        nameof(CurrentValue), typeof(Complex?), typeof(SmithChartBehavior), new PropertyMetadata(default(Complex?), OnCurrentValueChanged));
    public static readonly DependencyProperty CurrentValueProperty = __CurrentValuePropertyKey.DependencyProperty;
    private static void OnCurrentValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not SmithChartBehavior behavior) return;
        var value = (Complex?)e.NewValue;
    }
    [Description("Текущее значение")]
    public Complex CurrentValue { get => (Complex)GetValue(CurrentValueProperty); private set => SetValue(__CurrentValuePropertyKey, value); }

    /// <summary>
    /// No metadata is given, so the value reads null until the first in-disk position is processed.
    /// </summary>
    private static readonly DependencyPropertyKey __CurrentKBVPropertyKey = DependencyProperty.RegisterReadOnly(
        nameof(CurrentKBV), typeof(Double?), typeof(SmithChartBehavior), null);
    public static readonly DependencyProperty CurrentKBVProperty = __CurrentKBVPropertyKey.DependencyProperty;
    [Description("Текущее значение КБВ")]
    public Double? CurrentKBV { get => (Double?)GetValue(CurrentKBVProperty); private set => SetValue(__CurrentKBVPropertyKey, value); }

    private static readonly DependencyPropertyKey __CurrentKSVPropertyKey = DependencyProperty.RegisterReadOnly(
        nameof(CurrentKSV), typeof(Double?), typeof(SmithChartBehavior), null);
    public static readonly DependencyProperty CurrentKSVProperty = __CurrentKSVPropertyKey.DependencyProperty;
    [Description("Текущее значение КСВ")]
    public Double? CurrentKSV { get => (Double?)GetValue(CurrentKSVProperty); private set => SetValue(__CurrentKSVPropertyKey, value); }

    private static readonly DependencyPropertyKey __CurrentZinPropertyKey = DependencyProperty.RegisterReadOnly(
        nameof(CurrentZin), typeof(Complex?), typeof(SmithChartBehavior), new PropertyMetadata(default(Complex?)));
    public static readonly DependencyProperty CurrentZinProperty = __CurrentZinPropertyKey.DependencyProperty;
    [Description("Коэффициент отражения")]
    public Complex? CurrentZin { get => (Complex?)GetValue(CurrentZinProperty); private set => SetValue(__CurrentZinPropertyKey, value); }

    private static readonly DependencyPropertyKey __CurrentGammaPropertyKey = DependencyProperty.RegisterReadOnly(
        nameof(CurrentGamma), typeof(Complex?), typeof(SmithChartBehavior), new PropertyMetadata(default(Complex?)));
    public static readonly DependencyProperty CurrentGammaProperty = __CurrentGammaPropertyKey.DependencyProperty;
    [Description("Коэффициент отражения")]
    public Complex? CurrentGamma { get => (Complex?)GetValue(CurrentGammaProperty); private set => SetValue(__CurrentGammaPropertyKey, value); }

    private static readonly DependencyPropertyKey __SelectedZinPropertyKey = DependencyProperty.RegisterReadOnly(
        nameof(SelectedZin), typeof(Complex?), typeof(SmithChartBehavior), new PropertyMetadata(default(Complex?)));
    public static readonly DependencyProperty SelectedZinProperty = __SelectedZinPropertyKey.DependencyProperty;
    [Description("Коэффициент отражения")]
    public Complex? SelectedZin { get => (Complex?)GetValue(SelectedZinProperty); private set => SetValue(__SelectedZinPropertyKey, value); }

    private static readonly DependencyPropertyKey __SelectedGammaPropertyKey = DependencyProperty.RegisterReadOnly(
        nameof(SelectedGamma), typeof(Complex?), typeof(SmithChartBehavior), new PropertyMetadata(default(Complex?)));
    public static readonly DependencyProperty SelectedGammaProperty = __SelectedGammaPropertyKey.DependencyProperty;
    [Description("Коэффициент отражения")]
    public Complex? SelectedGamma { get => (Complex?)GetValue(SelectedGammaProperty); private set => SetValue(__SelectedGammaPropertyKey, value); }

    private static readonly DependencyPropertyKey __SelectedKBVPropertyKey = DependencyProperty.RegisterReadOnly(
        nameof(SelectedKBV), typeof(Double?), typeof(SmithChartBehavior), null);
    public static readonly DependencyProperty SelectedKBVProperty = __SelectedKBVPropertyKey.DependencyProperty;
    [Description("Текущее значение КБВ")]
    public Double? SelectedKBV { get => (Double?)GetValue(SelectedKBVProperty); private set => SetValue(__SelectedKBVPropertyKey, value); }

    private static readonly DependencyPropertyKey __SelectedKSVPropertyKey = DependencyProperty.RegisterReadOnly(
        nameof(SelectedKSV), typeof(Double?), typeof(SmithChartBehavior), null);
    public static readonly DependencyProperty SelectedKSVProperty = __SelectedKSVPropertyKey.DependencyProperty;
    [Description("Текущее значение КСВ")]
    public Double? SelectedKSV { get => (Double?)GetValue(SelectedKSVProperty); private set => SetValue(__SelectedKSVPropertyKey, value); }

    /// <summary>
    /// Every position is read relative to the grid, whose actual size defines the disk.
    /// </summary>
    protected override void OnAttached()
    {
        base.OnAttached();
        var grid = AssociatedObject;
        grid.MouseMove += OnMouseMove;
        grid.MouseDown += OnMouseDown;
        grid.MouseUp += OnMouseUp;
        grid.MouseLeave += OnMouseLeave;
    }

    /// <summary>
    /// Clearing the position leaves the Current* values untouched, because the callback ignores
    /// null. Ending the drag stops the selection from following the pointer when it comes back in.
    /// </summary>
    private void OnMouseLeave(Object sender, MouseEventArgs e)
    {
        CurrentMousePos = null; 
        _MousePressed = false;
    }

    private void OnMouseDown(Object sender, MouseButtonEventArgs e)
    {
        // Normalises the pointer position. For a 200×100 grid and a click at (150,25), w = 100 and
        // h = 50, which gives (0.5, 0.5).
        var w = AssociatedObject.ActualWidth / 2;
        var h = AssociatedObject.ActualHeight / 2;
        var (x, y) = e.GetPosition((IInputElement)sender);
        // A press outside the disk neither clears the selection nor starts a drag.
        if(new Point((x - w) / w, (h - y) / h).GetRadius() > 1) return;

        // A right-button press with no drag in progress clears the selection. Any other press
        // starts a drag.
        if (!_MousePressed && e.RightButton is MouseButtonState.Pressed)
        {
            SelectedGamma = default;
            SelectedZin = default; 
            SelectedKBV = default;
            SelectedKSV = default;
            return;
        }

        _MousePressed = true;
        // Copies the values from the last mouse move, because this handler does not update
        // CurrentMousePos. SelectedKBV and SelectedKSV stay as they were until the next move.
        SelectedZin = CurrentZin;
        SelectedGamma = CurrentGamma;
    }

    private void OnMouseUp(Object sender, MouseButtonEventArgs e) => _MousePressed = false;

    /// <summary>
    /// True from a press inside the disk until the button is released or the pointer leaves the
    /// grid.
    /// </summary>
    private Boolean _MousePressed;
    private void OnMouseMove(Object sender, MouseEventArgs e)
    {
        var w = AssociatedObject.ActualWidth / 2;
        var h = AssociatedObject.ActualHeight / 2;
        var (x, y) = e.GetPosition((IInputElement)sender);
        CurrentMousePos = new Point((x - w) / w, (h - y) / h);
        // The change callback runs synchronously inside the setter above, so the Current* values
        // are already recomputed here. Outside the disk they are stale, and the stale values are
        // what gets copied.
        if(!_MousePressed) return;
        SelectedGamma = CurrentGamma;
        SelectedZin = CurrentZin;
        SelectedKBV = CurrentKBV;
        SelectedKSV = CurrentKSV;
    }
}
