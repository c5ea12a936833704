/*
 * Wraps a picker and a button in a frame. The item list comes in through a one-way ItemsSource,
 * and the chosen item goes out through a one-way-to-source SelectedItem. The picker's selection
 * event writes SelectedItem, and a click on the button moves focus to the picker. While the button
 * has focus the frame gets a black outline on a yellow background, and both return to transparent
 * when it loses focus.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Authentication.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PickerFrame : Frame
    {
        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(PickerFrame), null, BindingMode.OneWayToSource,
                null, OnSelectedItemChanged);

        /// <summary>
        /// The change callback hands each new list straight to the picker, so ItemsSource reads
        /// back the picker's own list.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(PickerFrame), null, BindingMode.OneWay,
                null, OnItemsSourceChanged);

        public PickerFrame()
        {
            InitializeComponent();
            MainPicker.SelectedIndexChanged += OnItemSelected;
            // Starting with an empty list keeps the picker's source non-null until a binding
            // supplies one.
            MainPicker.ItemsSource = new List<object>();
        }

        public Button FocusButton
        {
            get => MainButton;
            set => MainButton = value;
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        private void OnItemSelected(object sender, EventArgs e)
        {
            // A sender that is not a picker is ignored. A picker with nothing chosen gives null,
            // which is passed on unchanged.
            if (sender is Picker picker)
                SelectedItem = picker.SelectedItem;
        }

        private static void OnSelectedItemChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (bindable is PickerFrame pickerFrame)
                pickerFrame.SelectedItem = newvalue;
        }

        public IList ItemsSource
        {
            get => MainPicker.ItemsSource;
            set => MainPicker.ItemsSource = value;
        }

        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // A null new value clears the picker's list.
            if (bindable is PickerFrame pickerFrame)
                pickerFrame.ItemsSource = (IList)newValue;
        }

        public string Title
        {
            get => MainPicker.Title;
            set => MainPicker.Title = value;
        }

        private void OnButtonClicked(object sender, System.EventArgs args)
        {
            MainPicker.Focus();
        }

        private void OnButtonFocused(object sender, FocusEventArgs args)
        {
            OutlineColor = Color.Black;
            BackgroundColor = Color.Yellow;
        }

        private void OnButtonUnfocused(object sender, FocusEventArgs args)
        {
            OutlineColor = Color.Transparent;
            BackgroundColor = Color.Transparent;
        }
    }
}
