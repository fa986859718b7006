/*
 * Attached properties that give a TextBox numeric mouse-wheel stepping and whole-text selection on
 * focus. Setting MouseWheelIncrement to a non-zero value hooks OnMouseWheel to the box. On each
 * wheel event that handler parses the text, adds a step scaled by wheel notches and the Ctrl
 * ratio, clamps the sum to the optional minimum and maximum, and writes it back as text. Coercion
 * callbacks keep the minimum from exceeding the maximum and the increment from exceeding their
 * span. AutoSelectAll separately hooks mouse-down and focus handlers so that entering the box
 * selects all of its text.
 */
#nullable disable
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Globalization;

namespace LongLine.Infrastructure.Service
{
    public static class TextBoxEx
    {

        /// <summary>
        /// Step added per wheel notch. The default of zero leaves no handler attached; the change
        /// callback attaches or detaches it.
        /// </summary>
        public static readonly DependencyProperty MouseWheelIncrementProperty =
           DependencyProperty.RegisterAttached("MouseWheelIncrement", typeof(decimal),
               typeof(TextBoxEx), new PropertyMetadata(decimal.Zero,
                   OnMouseWheelIncrementChanged, OnMouseWheelIncrementCoerceValue));

        /// <summary>
        /// Keeps the increment within the span from the minimum to the maximum when both are set;
        /// a null limit imposes no bound.
        /// </summary>
        private static object OnMouseWheelIncrementCoerceValue(DependencyObject d, object Value)
        {
            var value = (decimal)Value;
            // Runs when the increment itself is set, so minimum 0, maximum 10 and increment 25
            // coerce to 10. Changing the limits afterwards does not re-coerce the increment here.
            if(d.GetValue(MouseWheelMinimumProperty) is decimal minimum && d.GetValue(MouseWheelMaximumProperty) is decimal maximum)
                value = Math.Min(value, maximum - minimum);
            return value;
        }

        private static void OnMouseWheelIncrementChanged(DependencyObject s, DependencyPropertyChangedEventArgs e)
        {
            // Subscribes only on a change from zero to non-zero and unsubscribes only on a change
            // from non-zero to zero, so moving between two non-zero steps never adds a second
            // handler. The target must be a TextBox for the cast to succeed.
            if ((e.OldValue is decimal od && od == decimal.Zero) &&
                (e.NewValue is not decimal nd || nd != decimal.Zero))
            {
                ((TextBox)s).MouseWheel += OnMouseWheel;
            }
            else if ((e.OldValue is not decimal odz || odz != decimal.Zero) &&
                    (e.NewValue is decimal ndz && ndz == decimal.Zero))
            {
                ((TextBox)s).MouseWheel -= OnMouseWheel;
            }
        }

        [AttachedPropertyBrowsableForType(typeof(TextBox))]
        public static void SetMouseWheelIncrement(DependencyObject d, decimal value) =>
            d.SetValue(MouseWheelIncrementProperty, value);

        public static decimal GetMouseWheelIncrement(DependencyObject d) =>
            (decimal)d.GetValue(MouseWheelIncrementProperty);



        /// <summary>
        /// Factor applied to the step while left Ctrl is held, or divided into it when left Shift
        /// is also held; the default is 0.1.
        /// </summary>
        public static readonly DependencyProperty MouseWheelIncrementCtrlRatioProperty =
            DependencyProperty.RegisterAttached("MouseWheelIncrementCtrlRatio", typeof(decimal), typeof(TextBoxEx),
            new(0.1m));

        [AttachedPropertyBrowsableForType(typeof(TextBox))]
        public static void SetMouseWheelIncrementCtrlRatio(DependencyObject d, decimal value) =>
            d.SetValue(MouseWheelIncrementCtrlRatioProperty, value);

        public static decimal GetMouseWheelIncrementCtrlRatio(DependencyObject d) =>
            (decimal)d.GetValue(MouseWheelIncrementCtrlRatioProperty);



        /// <summary>
        /// Optional upper clamp for wheel results; null leaves values unbounded above.
        /// </summary>
        public static readonly DependencyProperty MouseWheelMaximumProperty =
            DependencyProperty.RegisterAttached("MouseWheelMaximum", typeof(decimal?), typeof(TextBoxEx),
            new(null, null, OnMouseWheelMaximumCoerceValue));

        private static object OnMouseWheelMaximumCoerceValue(DependencyObject d, object Value)
        {
            // Null passes through unchanged; a maximum below the current minimum is raised to it,
            // so minimum 5 with maximum 3 stores 5.
            if (Value is not decimal decimalValue) return Value;
            if(d.GetValue(MouseWheelMinimumProperty) is decimal minimum && decimalValue < minimum) return minimum;
            return Value;
        }

        private static void OnMouseWheelMaximumPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        [AttachedPropertyBrowsableForType(typeof(TextBox))]
        public static void SetMouseWheelMaximum(DependencyObject D, decimal? value) =>
            D.SetValue(MouseWheelMaximumProperty, value);

        public static decimal? GetMouseWheelMaximum(DependencyObject D) =>
            (decimal?)D.GetValue(MouseWheelMaximumProperty);



        /// <summary>
        /// Optional lower clamp for wheel results; null leaves values unbounded below.
        /// </summary>
        public static readonly DependencyProperty MouseWheelMinimumProperty =
           DependencyProperty.RegisterAttached("MouseWheelMinimum", typeof(decimal?), typeof(TextBoxEx),
           new(null, null, OnMouseWheelMinimumCoerceValue));

        private static object OnMouseWheelMinimumCoerceValue(DependencyObject d, object Value)
        {
            if (Value is not decimal decimalValue) return Value;
            // Mirrors the maximum rule: a minimum above the current maximum is lowered to it.
            if (d.GetValue(MouseWheelMaximumProperty) is decimal maximum && decimalValue > maximum) return maximum;
            return Value;
        }

        private static void OnMouseWheelMinimumPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        [AttachedPropertyBrowsableForType(typeof(TextBox))]
        public static void SetMouseWheelMinimum(DependencyObject D, decimal? value) =>
            D.SetValue(MouseWheelMinimumProperty, value);

        public static decimal? GetMouseWheelMinimum(DependencyObject D) =>
            (decimal?)D.GetValue(MouseWheelMinimumProperty);




        private static void OnMouseWheel(object Sender, MouseWheelEventArgs E)
        {
            if (Sender is not TextBox box) return;

            var text = box.Text;

            var increment = GetMouseWheelIncrement(box);
            // A zero step leaves the text untouched.
            if (increment == 0) return;
            // Parsed with the invariant culture; empty or unparsable text starts from 0.
            var box_value = decimal.TryParse(text, CultureInfo.InvariantCulture, out var d) ? d : 0;

            // One standard wheel notch reports a Delta of 120, so with increment 0.5 one notch up
            // adds 0.5 and one notch down subtracts 0.5.
            var delta = E.Delta / 120m * increment;

            // Only the left Ctrl and Shift keys are checked. With ratio 0.1 and step 0.5, Ctrl
            // gives 0.05 and Ctrl+Shift gives 5. A ratio of 0 or 1 leaves the step unchanged, and
            // skipping 0 avoids dividing by zero.
            if (Keyboard.IsKeyDown(Key.LeftCtrl))
            {
                var ratio = GetMouseWheelIncrementCtrlRatio(box);
                if (ratio != 0 && ratio != 1)
                {
                    delta = Keyboard.IsKeyDown(Key.LeftShift) ? delta / ratio : delta * ratio;
                }
            }

            var value = box_value + delta;

            // The minimum is applied first and the maximum last, so if the minimum were above the
            // maximum the maximum would win.
            if (GetMouseWheelMinimum(box) is { } minimum) value = Math.Max(minimum, value);
            if (GetMouseWheelMaximum(box) is { } maximum) value = Math.Min(maximum, value);


            // Decimal keeps its scale, so "2.5" stepped down by 0.5 is written as "2.0", in the
            // invariant culture.
            var result = value.ToString(CultureInfo.InvariantCulture);



            // Writing Text replaces whatever the user typed, including its original formatting.
            box.Text = result;
        }




        /// <summary>
        /// When true, entering the box by click or keyboard selects its whole text.
        /// </summary>
        public static readonly DependencyProperty AutoSelectAllProperty = DependencyProperty.RegisterAttached(
            "AutoSelectAll",
            typeof(bool),
            typeof(TextBoxEx),
            new(false, OnAutoSelectAllChanged));

        private static void OnAutoSelectAllChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not TextBox textBox) return;

            // The callback runs only on an actual change of value, so the same box never gets
            // these handlers twice.
            if ((bool)e.NewValue)
            {
                textBox.PreviewMouseDown += OnTextBoxPreviewMouseDown;
                textBox.GotKeyboardFocus += OnTextBoxGotKeyboardFocus;
            }
            else
            {
                textBox.PreviewMouseDown -= OnTextBoxPreviewMouseDown;
                textBox.GotKeyboardFocus -= OnTextBoxGotKeyboardFocus;
            }
        }

        private static void OnTextBoxPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is not TextBox textBox) return;

            // Если фокус уже в поле — не вмешиваемся
            if (textBox.IsKeyboardFocusWithin) return;

            // Устанавливаем фокус
            textBox.Focus();
            // Marking the first click as handled stops the TextBox from placing the caret
            // afterwards, which would replace the selection made on focus. Clicks inside an
            // already focused box behave normally.
            e.Handled = true;
        }

        private static void OnTextBoxGotKeyboardFocus(object sender, RoutedEventArgs e)
        {
            if (sender is not TextBox textBox) return;
            // Runs for focus gained from either keyboard or mouse, so tabbing into the box also
            // selects everything.
            textBox.SelectAll();
            e.Handled = true; // чтобы не сработал повторный SelectAll вручную
        }

        [AttachedPropertyBrowsableForType(typeof(TextBox))]
        public static void SetAutoSelectAll(DependencyObject d, bool value) => d.SetValue(AutoSelectAllProperty, value);

        public static bool GetAutoSelectAll(DependencyObject d) => (bool)d.GetValue(AutoSelectAllProperty);
    }
}
