/*
 * Wraps an entry and a button inside a frame, exposing the entry's settings as properties. The
 * entry's text is mirrored into a bindable Text that flows out to the bound source. The button is
 * what takes focus: its focus handlers turn the frame outline and box view yellow, and a click
 * passes focus on to the entry.
 */
using Xamarin.Forms;

namespace Authentication.Controls
{
    public partial class EntryFrame : Frame
    {
        /// <summary>
        /// OneWayToSource means the control writes the typed text out to the binding source, while
        /// the change callback copies any new value back onto the entry.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(EntryFrame), null, BindingMode.OneWayToSource,
                null, OnPropertyChanged);

        public EntryFrame()
        {
            InitializeComponent();
            // Every keystroke goes through the Text setter, which also assigns the same text back
            // to the entry.
            MainEntry.TextChanged += (sender, e) => Text = MainEntry.Text;
        }

        public Button FocusButton
        {
            get => MainButton;
            set => MainButton = value;
        }

        public bool IsPassword
        {
            get => MainEntry.IsPassword;
            set => MainEntry.IsPassword = value;
        }

        public TextAlignment HorizontalTextAlignment
        {
            get => MainEntry.HorizontalTextAlignment;
            set => MainEntry.HorizontalTextAlignment = value;
        }

        public Keyboard Keyboard
        {
            get => MainEntry.Keyboard;
            set => MainEntry.Keyboard = value;
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set
            {
                SetValue(TextProperty, value);
                MainEntry.Text = value;
            }
        }

        public string Placeholder
        {
            get => MainEntry.Placeholder;
            set => MainEntry.Placeholder = value;
        }

        private static void OnPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable != null)
                ((EntryFrame)bindable).Text = newValue?.ToString();
        }

        private void OnButtonFocused(object sender, FocusEventArgs args)
        {
            OutlineColor = Color.Yellow;

            BoxView.Color = Color.Yellow;
        }

        private void OnButtonUnfocused(object sender, FocusEventArgs args)
        {
            OutlineColor = Color.Transparent;

            BoxView.Color = Color.Transparent;
        }

        private void OnButtonClicked(object sender, System.EventArgs args)
        {
            MainEntry.Focus();
        }

        private void SetCursorToEnd(object sender, FocusEventArgs e)
        {
            if (!(sender is Entry entry))
                return;
            var text = entry.Text;

            // Clearing the text and then restoring it places the caret after the last character
            // when the entry gets focus.
            entry.Text = "";
            entry.Text = text;
        }
    }
}
