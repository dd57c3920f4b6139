/*
 * Shows a progress indicator as an image with a percentage label below it, and Update rebuilds
 * both from the bindable properties. Every bindable property registers OnChanged, so setting any
 * of them, for example Progress from a bound view model, refreshes the icon, the text and the
 * color together. The constructor calls Update once so the defaults show before any binding sets a
 * value.
 */
using Xamarin.Forms;

namespace WildlifeCamera.Views
{
    /// <summary>
    /// The icon BackgroundIcon with the progress (0-100) as a percentage below it. At 100 the
    /// percentage takes OkColor, or ErrorColor when ErrorStatus is 1.
    /// </summary>
    public class CircularProgressView : StackLayout
    {
        #region Fields

        /// <summary>
        /// Both children are created once; Update only changes their properties and never replaces
        /// them.
        /// </summary>
        private readonly Image _icon = new Image { HorizontalOptions = LayoutOptions.Center };
        private readonly Label _percent = new Label { HorizontalOptions = LayoutOptions.Center };

        #endregion

        #region Bindable Properties

        public static readonly BindableProperty BackgroundIconProperty = BindableProperty.Create(nameof(BackgroundIcon), typeof(ImageSource), typeof(CircularProgressView), null, propertyChanged: OnChanged);
        /// <summary>
        /// The default must be the double literal 0.0, because Xamarin.Forms rejects a default
        /// whose type does not match the declared return type.
        /// </summary>
        public static readonly BindableProperty ProgressProperty = BindableProperty.Create(nameof(Progress), typeof(double), typeof(CircularProgressView), 0.0, propertyChanged: OnChanged);
        public static readonly BindableProperty ErrorStatusProperty = BindableProperty.Create(nameof(ErrorStatus), typeof(int), typeof(CircularProgressView), 0, propertyChanged: OnChanged);
        public static readonly BindableProperty ProgressColorProperty = BindableProperty.Create(nameof(ProgressColor), typeof(Color), typeof(CircularProgressView), Color.Default, propertyChanged: OnChanged);
        public static readonly BindableProperty OkColorProperty = BindableProperty.Create(nameof(OkColor), typeof(Color), typeof(CircularProgressView), Color.Green, propertyChanged: OnChanged);
        public static readonly BindableProperty ErrorColorProperty = BindableProperty.Create(nameof(ErrorColor), typeof(Color), typeof(CircularProgressView), Color.Red, propertyChanged: OnChanged);

        public ImageSource BackgroundIcon
        {
            get { return (ImageSource)GetValue(BackgroundIconProperty); }
            set { SetValue(BackgroundIconProperty, value); }
        }

        /// <summary>
        /// 0 to 100.
        /// </summary>
        public double Progress
        {
            get { return (double)GetValue(ProgressProperty); }
            set { SetValue(ProgressProperty, value); }
        }

        /// <summary>
        /// 0 = finished fine, 1 = finished with an error; only shown at Progress 100.
        /// </summary>
        public int ErrorStatus
        {
            get { return (int)GetValue(ErrorStatusProperty); }
            set { SetValue(ErrorStatusProperty, value); }
        }

        public Color ProgressColor
        {
            get { return (Color)GetValue(ProgressColorProperty); }
            set { SetValue(ProgressColorProperty, value); }
        }

        public Color OkColor
        {
            get { return (Color)GetValue(OkColorProperty); }
            set { SetValue(OkColorProperty, value); }
        }

        public Color ErrorColor
        {
            get { return (Color)GetValue(ErrorColorProperty); }
            set { SetValue(ErrorColorProperty, value); }
        }

        #endregion

        #region Constructors

        public CircularProgressView()
        {
            Children.Add(_icon);
            Children.Add(_percent);
            // Needed because OnChanged runs only when a value changes, and the defaults never
            // raise it.
            Update();
        }

        #endregion

        #region Private Methods

        private static void OnChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((CircularProgressView)bindable).Update();
        }

        private void Update()
        {
            _icon.Source = BackgroundIcon;
            // The format rounds to a whole number, so 42.4 shows as "42 %" and 99.6 as "100 %".
            _percent.Text = $"{Progress:0} %";
            // Example: at 99.6 the text reads "100 %" but keeps ProgressColor, because the test
            // uses the unrounded value. At exactly 100, ErrorStatus 1 gives ErrorColor, and any
            // other value, including 2, gives OkColor.
            _percent.TextColor = Progress < 100 ? ProgressColor : ErrorStatus == 1 ? ErrorColor : OkColor;
        }

        #endregion
    }
}
