/*
 * Adds an attached boolean property for a Popup. When it is set to true, keyboard focus moves into
 * the popup's child each time the child becomes visible. When the popup closes, focus goes back to
 * the element that held it before.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace DCv2
{
    //*********************************************
    //* PopupAllowKeyboardInput class
    //*********************************************
    public class PopupAllowKeyboardInput
    {
        /// <summary>
        /// Defaults to false. The change callback casts its target to Popup, so attaching this to
        /// any other element throws InvalidCastException.
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.RegisterAttached("IsEnabled",
                                                typeof(Boolean),
                                                typeof(PopupAllowKeyboardInput),
                                                new PropertyMetadata(false, IsEnabledChanged));

        public static Boolean GetIsEnabled(DependencyObject d) { return (Boolean)d.GetValue(IsEnabledProperty); }
        public static void SetIsEnabled(DependencyObject d, Boolean value) { d.SetValue(IsEnabledProperty, value); }
        private static void IsEnabledChanged(DependencyObject sender, DependencyPropertyChangedEventArgs ea)
        {
            EnableKeyboardInput((Popup)sender, (Boolean)ea.NewValue);
        }
        private static void EnableKeyboardInput(Popup popup, Boolean enable)
        {
            // Only true attaches handlers; a later false leaves handlers added earlier in place.
            if (enable)
            {
                // Shared by both lambdas, it holds the element that had focus before the child
                // became visible so that Closed can restore it.
                IInputElement element = null;

                // Each Loaded raise adds another IsVisibleChanged handler to the child.
                popup.Loaded += (sender, args) =>
                {
                    popup.Child.Focusable = true;
                    popup.Child.IsVisibleChanged += (o, ea) =>
                    {
                        // Only a change to visible saves the current focus and moves it into the
                        // child.
                        if (popup.Child.IsVisible)
                        {
                            element = Keyboard.FocusedElement;
                            Keyboard.Focus(popup.Child);
                        }
                    };
                };

                // If the child never became visible, element is still null when this runs.
                popup.Closed += (sender, args) => Keyboard.Focus(element);
            }
        }
    }
}
