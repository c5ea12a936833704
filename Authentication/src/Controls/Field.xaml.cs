/*
 * Shows a title and a value in two labels of one layout. The value is a two-way bindable property,
 * and the IsRTL setter decides which label holds which. Title has no storage of its own; it reads
 * and writes whichever label titleLabel points at.
 */
using Xamarin.Forms;

namespace Authentication.Controls
{
    public partial class Field : ContentView
    {
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(nameof(Value), typeof(string), typeof(Field), null, propertyChanged: OnPropertyChanged,
                defaultBindingMode: BindingMode.TwoWay);

        public Field()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Write-only. The texts are copied while titleLabel still points at the old label, so
        /// reading Title here gets the current title before the references are swapped.
        /// </summary>
        public bool IsRTL
        {
            set
            {
                if (value)
                {
                    HorizontalOptions = LayoutOptions.End;

                    ((Label)(layout.Children)[1]).Text = Title;
                    ((Label)(layout.Children)[1]).FontAttributes = FontAttributes.Bold;
                    ((Label)(layout.Children)[0]).Text = Value;
                    ((Label)(layout.Children)[0]).FontAttributes = FontAttributes.None;
                }
                else
                {
                    HorizontalOptions = LayoutOptions.Start;

                    ((Label)(layout.Children)[0]).Text = Title;
                    ((Label)(layout.Children)[1]).Text = Value;
                }

                // Value and Title go on writing to the labels that now hold them.
                titleLabel = (Label)layout.Children[value ? 1 : 0];
                valueLabel = (Label)layout.Children[value ? 0 : 1];
            }
        }

        public string Value
        {
            get => (string)GetValue(ValueProperty);
            set
            {
                SetValue(ValueProperty, value);
                valueLabel.Text = value;
            }
        }

        public string Title
        {
            get => titleLabel.Text;
            set => titleLabel.Text = value;
        }

        /// <summary>
        /// Binding updates call SetValue directly and skip the Value setter, so they reach the
        /// label through this callback.
        /// </summary>
        private static void OnPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((Field)bindable).valueLabel.Text = newValue?.ToString();
        }
    }
}
