/*
 * Gives any button it is attached to a yellow border 5 units wide while it has focus. When focus
 * leaves, the border goes back to white with zero width.
 */
using Xamarin.Forms;

namespace Authentication.Behaviors
{
    public class FocusBehavior : Behavior<Button>
    {
        protected override void OnAttachedTo(Button bindable)
        {
            base.OnAttachedTo(bindable);

            bindable.Focused += OnFocused;
            bindable.Unfocused += OnUnfocused;
        }

        protected override void OnDetachingFrom(Button bindable)
        {
            base.OnDetachingFrom(bindable);

            // Removing the handlers here stops a detached button from still changing its border.
            bindable.Focused -= OnFocused;
            bindable.Unfocused -= OnUnfocused;
        }

        private static void OnFocused(object sender, FocusEventArgs e)
        {
            var button = (Button)sender;

            // A disabled button keeps its border when it gets focus, but the unfocus handler below
            // resets the border in every case.
            if (!button.IsEnabled) return;
            button.BorderColor = Color.Yellow;
            button.BorderWidth = 5;
        }

        private static void OnUnfocused(object sender, FocusEventArgs e)
        {
            var button = (Button)sender;

            button.BorderColor = Color.White;
            button.BorderWidth = 0;
        }
    }
}
