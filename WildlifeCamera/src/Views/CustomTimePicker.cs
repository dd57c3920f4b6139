/*
 * Adds a bindable TextAlignment property to TimePicker, right-aligned by default and bound one
 * way.
 */
using Xamarin.Forms;

namespace WildlifeCamera.Views
{
    public class CustomTimePicker : TimePicker
    {
        public static BindableProperty TextAlignmentProperty =
            BindableProperty.Create(nameof(TextAlignment), typeof(PickerTextAlignment), typeof(CustomTimePicker),
                PickerTextAlignment.Right, BindingMode.OneWay);

        public PickerTextAlignment TextAlignment
        {
            // Reads and writes go through the bindable property store.
            get { return (PickerTextAlignment)GetValue(TextAlignmentProperty); }
            set { SetValue(TextAlignmentProperty, value); }
        }
    }
}
