/*
 * Attached properties for a PasswordBox that a view can bind to. IsMonitoring hooks
 * PasswordChanged so the current password length is mirrored into PasswordLength. IsFocused moves
 * keyboard focus to the control when it is set to true. The password text itself is never copied
 * into a property; only its length is.
 */
using System.Windows;
using System.Windows.Controls;

namespace LanvaRen.Views.Behaviors
{
    public class PasswordBoxBehavior : DependencyObject
    {
        /// <summary>
        /// The change callback runs only when the value differs, so setting true twice in a row
        /// does not attach the handler twice.
        /// </summary>
        public static readonly DependencyProperty IsMonitoringProperty =
            DependencyProperty.RegisterAttached("IsMonitoring", typeof(bool),
                typeof(PasswordBoxBehavior), new UIPropertyMetadata(false, OnIsMonitoringChanged));

        public static bool GetIsMonitoring(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsMonitoringProperty);
        }

        public static void SetIsMonitoring(DependencyObject obj, bool value)
        {
            obj.SetValue(IsMonitoringProperty, value);
        }

        /// <summary>
        /// Elements that are not a PasswordBox are ignored. False detaches the same static handler
        /// that true attached.
        /// </summary>
        private static void OnIsMonitoringChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var pb = d as PasswordBox;
            if (pb == null)
            {
                return;
            }
            if ((bool)e.NewValue)
            {
                pb.PasswordChanged += PasswordChanged;
            }
            else
            {
                pb.PasswordChanged -= PasswordChanged;
            }
        }

        /// <summary>
        /// Stays at its default of 0 until the first PasswordChanged after monitoring starts; for
        /// example, typing three characters sets it to 3.
        /// </summary>
        public static readonly DependencyProperty PasswordLengthProperty =
            DependencyProperty.RegisterAttached("PasswordLength", typeof(int),
                typeof(PasswordBoxBehavior), new UIPropertyMetadata(0));

        public static int GetPasswordLength(DependencyObject obj)
        {
            return (int)obj.GetValue(PasswordLengthProperty);
        }

        public static void SetPasswordLength(DependencyObject obj, int value)
        {
            obj.SetValue(PasswordLengthProperty, value);
        }

        private static void PasswordChanged(object sender, RoutedEventArgs e)
        {
            var pb = sender as PasswordBox;
            if (pb == null)
            {
                return;
            }
            SetPasswordLength(pb, pb.Password.Length);
        }

        public static readonly DependencyProperty IsFocusedProperty =
            DependencyProperty.RegisterAttached("IsFocused", typeof(bool), typeof(PasswordBoxBehavior),
                new FrameworkPropertyMetadata(false, OnIsFocusedPropertyChanged));

        public static bool GetIsFocused(DependencyObject element)
        {
            return (bool)element.GetValue(IsFocusedProperty);
        }

        public static void SetIsFocused(DependencyObject element, bool value)
        {
            element.SetValue(IsFocusedProperty, value);
        }

        /// <summary>
        /// Only a change to true focuses the control. To focus it again, the value must first be
        /// set back to false, because an unchanged value raises no callback. Elements that are not
        /// a Control are ignored.
        /// </summary>
        private static void OnIsFocusedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is Control uie)
            {
                if (e.NewValue is bool && (bool)e.NewValue)
                {
                    uie.Focus();
                }
            }
        }
    }
}
