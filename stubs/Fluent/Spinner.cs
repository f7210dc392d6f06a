// Stands in for the Fluent ribbon library: the numeric spinner.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Fluent
{
    /// <summary>
    /// Text box holding a number, with up and down buttons; Text is Value formatted with Format.
    /// </summary>
    public class Spinner : TextBox
    {
        public static readonly RoutedEvent ValueChangedEvent =
            EventManager.RegisterRoutedEvent(nameof(ValueChanged), RoutingStrategy.Bubble,
                typeof(RoutedPropertyChangedEventHandler<double>), typeof(Spinner));

        private double number;
        private double minimum;
        private string format = "F1";

        static Spinner()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Spinner), new FrameworkPropertyMetadata(typeof(Spinner)));
        }

        public Spinner()
        {
            UpdateText();
        }

        /// <summary>
        /// Raised after Value (and Text) changed.
        /// </summary>
        public event RoutedPropertyChangedEventHandler<double> ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        /// <summary>
        /// The number, never below Minimum.
        /// </summary>
        public double Value
        {
            get { return number; }
            set
            {
                double old = number;
                number = Math.Max(minimum, value);
                UpdateText();
                if (number != old)
                {
                    RaiseEvent(new RoutedPropertyChangedEventArgs<double>(old, number, ValueChangedEvent));
                }
            }
        }

        public double Minimum
        {
            get { return minimum; }
            set
            {
                minimum = value;
                Value = number;
            }
        }

        /// <summary>
        /// The numeric format string that turns Value into Text.
        /// </summary>
        public string Format
        {
            get { return format; }
            set
            {
                format = value;
                UpdateText();
            }
        }

        /// <summary>
        /// The caption on the left of the box; read once, when the template is applied.
        /// </summary>
        public object Header { get; set; }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            ((ButtonBase)GetTemplateChild("PART_Up")).Click += (sender, e) => Value++;
            ((ButtonBase)GetTemplateChild("PART_Down")).Click += (sender, e) => Value--;
        }

        /// <summary>
        /// Takes a typed number as the new Value, or puts back the text of the current one.
        /// </summary>
        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            Value = double.TryParse(Text, out double typed) ? typed : number;
        }

        private void UpdateText()
        {
            Text = number.ToString(format);
        }
    }
}
