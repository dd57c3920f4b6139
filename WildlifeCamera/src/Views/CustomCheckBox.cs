using Xamarin.Forms;

namespace WildlifeCamera.Views
{
    /// <summary>
    /// A display-only check mark: a label showing "[x]" or "[ ]". It takes no taps itself; the
    /// list cells lay a transparent button over it.
    /// </summary>
    public class CustomCheckBox : ContentView
    {
        #region Bindable Properties

        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(CustomCheckBox), false, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((CustomCheckBox)b).Update());

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        #endregion

        #region Constructors

        public CustomCheckBox()
        {
            InputTransparent = true;
            Content = new Label { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
            Update();
        }

        #endregion

        #region Private Methods

        private void Update()
        {
            ((Label)Content).Text = IsChecked ? "[x]" : "[ ]";
        }

        #endregion
    }
}
