/*
 * A WPF numeric up/down control whose decimal Value is always clamped to the range MinValue to
 * MaxValue by a coercion callback. Each accepted change is reported through the bubbling
 * ValueChanged routed event. Keyboard handlers commit parsed text on Enter, and the + and - keys
 * step the value by one from the text box's text. The buttons step the stored Value instead. An
 * optional filter rejects typed or pasted text that is not made only of digits. Changes to
 * MinValue or MaxValue trigger coercion again when the current Value falls outside the new range.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;

namespace LogExporter
{
    public partial class MyNumericUpDown : UserControl
    {
        /// <summary>
        /// Every set runs CoerceValue before OnValueChanged, so both the stored value and the value
        /// reported in the event are already clamped.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
           DependencyProperty.Register(
              "Value",
              typeof(decimal),
              typeof(MyNumericUpDown),
              new FrameworkPropertyMetadata(decimal.Zero,
                 OnValueChanged,
                 CoerceValue));

        /// <summary>
        /// MinValue defaults to decimal.MinValue and MaxValue to decimal.MaxValue, so a control
        /// with neither set never clamps.
        /// </summary>
        public static readonly DependencyProperty MinValueProperty =
           DependencyProperty.Register(
              "MinValue",
              typeof(decimal),
              typeof(MyNumericUpDown),
              new FrameworkPropertyMetadata(decimal.MinValue,
                 OnMinValueChanged));

        public static readonly DependencyProperty MaxValueProperty =
           DependencyProperty.Register(
              "MaxValue",
              typeof(decimal),
              typeof(MyNumericUpDown),
              new FrameworkPropertyMetadata(decimal.MaxValue,
                 OnMaxValueChanged));

        /// <summary>
        /// Bubble routing lets ancestor elements handle ValueChanged without subscribing to this
        /// control directly.
        /// </summary>
        public static readonly RoutedEvent ValueChangedEvent =
           EventManager.RegisterRoutedEvent(
              "ValueChanged",
              RoutingStrategy.Bubble,
              typeof(RoutedPropertyChangedEventHandler<decimal>),
              typeof(MyNumericUpDown));

        public MyNumericUpDown()
        {
            InitializeComponent();
        }

        public decimal Value
        {
            get { return (decimal)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public decimal MinValue
        {
            get { return (decimal)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }

        public decimal MaxValue
        {
            get { return (decimal)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }

        /// <summary>
        /// This is a plain CLR property rather than a dependency property, so it cannot be a
        /// binding target. It only gates the typing and paste filters.
        /// </summary>
        public bool AllowOnlyNumericInput
        {
            get;
            set;
        }

        private static object CoerceValue(DependencyObject element, Object value)
        {
            decimal newValue = (decimal)value;
            MyNumericUpDown control = (MyNumericUpDown)element;

            // The inner Min caps the value at MaxValue and the outer Max raises it to MinValue.
            // With Min 0 and Max 10, an input of 15 gives 10 and an input of -3 gives 0. If
            // MinValue exceeds MaxValue, MinValue wins.
            newValue = Math.Max(control.MinValue, Math.Min(control.MaxValue, newValue));
            return newValue;
        }

        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
  
        }

        private void OnKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                decimal newValue = 0;
                // A failed parse leaves Value unchanged. The text is then rewritten from Value
                // either way, so clamped or unparseable input is replaced by the real value.
                if (decimal.TryParse(((TextBox)sender).Text, out newValue))
                {
                    Value = newValue;
                }
                ((TextBox)sender).Text = Value.ToString();
            }
            // Enter is not marked handled, so it keeps routing to other handlers.
            e.Handled = false;
        }

        /// <summary>
        /// The step starts from the text box's current text, not from Value, and nothing happens if
        /// that text doesn't parse. The result still passes through coercion.
        /// </summary>
        private void AddSubstractValue(TextBox textbox, bool add = true)
        {
            decimal newValue = 0;
            if (decimal.TryParse(textbox.Text, out newValue))
            {
                if (add)
                    newValue++;
                else
                    newValue--;
                Value = newValue;
            }
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Add:
                case Key.OemPlus:
                    AddSubstractValue((TextBox)sender);
                    e.Handled = true;
                    break;
                case Key.Subtract:
                case Key.OemMinus:
                    AddSubstractValue((TextBox)sender, false);
                    e.Handled = true;
                    break;
                default:
                    e.Handled = false;
                    break;
            }
        }

        private static bool OnlyNumericInput(string text)
        {
            // The pattern matches any run of non-digits, so text passes only if it contains digits
            // 0-9 alone. "-5" and "1.5" fail, while an empty string passes.
            var regex = new Regex("[^0-9]+");
            return !regex.IsMatch(text);
        }

        private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // The typed text is cancelled only when the filter is on and the text fails the digit
            // check.
            e.Handled = AllowOnlyNumericInput && !OnlyNumericInput(e.Text);
        }

        private void OnPreviewTextPaste(object sender, DataObjectPastingEventArgs e)
        {
            if (e.DataObject.GetDataPresent(typeof(System.String)))
            {
                var clipboard = (string)e.DataObject.GetData(typeof(System.String));
                if (AllowOnlyNumericInput && !OnlyNumericInput(clipboard))
                {
                    e.CancelCommand();
                }
            }
            else
            {
                // Non-string clipboard data is cancelled even when AllowOnlyNumericInput is off.
                e.CancelCommand();
            }
        }

        private static void OnValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            MyNumericUpDown control = (MyNumericUpDown)obj;

            RoutedPropertyChangedEventArgs<decimal> e = new
               RoutedPropertyChangedEventArgs<decimal>(
               (decimal)args.OldValue, (decimal)args.NewValue, MyNumericUpDown.ValueChangedEvent);
            control.OnValueChanged(e);
        }

        private static void OnMinValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            MyNumericUpDown control = (MyNumericUpDown)obj;
            decimal newValue = control.Value;
            // This computes where Value would be clamped under the new minimum, and asks WPF to
            // coerce again only if that differs. For example, with Value 5 and a new Min of 8, the
            // result is 8, so coercion runs.
            decimal correctedValue = Math.Max((decimal)args.NewValue, Math.Min(control.MaxValue, newValue));
            if (!newValue.Equals(correctedValue))
            {
                control.CoerceValue(ValueProperty);
            }
        }

        private static void OnMaxValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            MyNumericUpDown control = (MyNumericUpDown)obj;
            decimal newValue = control.Value;
            // This mirrors the minimum case. With Value 12 and a new Max of 10, the result is 10,
            // so coercion runs.
            decimal correctedValue = Math.Max(control.MinValue, Math.Min((decimal)args.NewValue, newValue));
            if (!newValue.Equals(correctedValue))
            {
                control.CoerceValue(ValueProperty);
            }
        }

        public event RoutedPropertyChangedEventHandler<decimal> ValueChanged
        {
            add { AddHandler(MyNumericUpDown.ValueChangedEvent, value); }
            remove { RemoveHandler(MyNumericUpDown.ValueChangedEvent, value); }
        }

        /// <summary>
        /// Derived classes can override this to act before or instead of raising the routed event.
        /// </summary>
        protected virtual void OnValueChanged(RoutedPropertyChangedEventArgs<decimal> args)
        {
            RaiseEvent(args);
        }

        private void OnClick_Button_Up(object sender, EventArgs e)
        {
            // The step uses the stored Value and the setter, so it is clamped; at MaxValue, Up
            // leaves Value unchanged.
            Value++;
        }

        private void OnClick_Button_Down(object sender, EventArgs e)
        {
            Value--;
        }
    }
}
