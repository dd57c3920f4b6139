/*
 * Draws a centred horizontal row of 8-unit round dots, one per step, with the selected step in its
 * own colour. Any change to the count, the selected step or either colour rebuilds every dot from
 * scratch through Build, so the row always matches the current property values.
 */
using Xamarin.Forms;

namespace WildlifeCamera.Views
{
    /// <summary>
    /// A row of StepCount dots in which dot StepSelected (1-based) is highlighted; the wizard and
    /// the reconnect pages set the count and the colours through their styles.
    /// </summary>
    public class DotProgressBar : StackLayout
    {
        #region Bindable Properties

        /// <summary>
        /// A count below 1 makes the loop in Build run zero times, leaving an empty row.
        /// </summary>
        public static readonly BindableProperty StepCountProperty = BindableProperty.Create(nameof(StepCount), typeof(int), typeof(DotProgressBar), 1, propertyChanged: OnChanged);
        /// <summary>
        /// StepSelected outside 1..StepCount highlights no dot; for example, a StepCount of 3 with
        /// a StepSelected of 0 gives three DotColor dots.
        /// </summary>
        public static readonly BindableProperty StepSelectedProperty = BindableProperty.Create(nameof(StepSelected), typeof(int), typeof(DotProgressBar), 1, propertyChanged: OnChanged);
        public static readonly BindableProperty DotColorProperty = BindableProperty.Create(nameof(DotColor), typeof(Color), typeof(DotProgressBar), Color.LightGray, propertyChanged: OnChanged);
        public static readonly BindableProperty SelectedDotColorProperty = BindableProperty.Create(nameof(SelectedDotColor), typeof(Color), typeof(DotProgressBar), Color.Gray, propertyChanged: OnChanged);

        public int StepCount
        {
            get { return (int)GetValue(StepCountProperty); }
            set { SetValue(StepCountProperty, value); }
        }

        public int StepSelected
        {
            get { return (int)GetValue(StepSelectedProperty); }
            set { SetValue(StepSelectedProperty, value); }
        }

        public Color DotColor
        {
            get { return (Color)GetValue(DotColorProperty); }
            set { SetValue(DotColorProperty, value); }
        }

        public Color SelectedDotColor
        {
            get { return (Color)GetValue(SelectedDotColorProperty); }
            set { SetValue(SelectedDotColorProperty, value); }
        }

        #endregion

        #region Constructors

        public DotProgressBar()
        {
            Orientation = StackOrientation.Horizontal;
            HorizontalOptions = LayoutOptions.Center;
            // Default values do not raise propertyChanged, so without this call the bar would stay
            // empty until a property is set. With the defaults it shows one dot in
            // SelectedDotColor.
            Build();
        }

        #endregion

        #region Private Methods

        private static void OnChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((DotProgressBar)bindable).Build();
        }

        private void Build()
        {
            // Clearing first makes each rebuild replace the dots instead of appending to them.
            Children.Clear();
            for (int i = 1; i <= StepCount; i++)
            {
                // A CornerRadius of half the 8-unit size turns each box into a circle.
                Children.Add(new BoxView
                {
                    WidthRequest = 8,
                    HeightRequest = 8,
                    CornerRadius = 4,
                    Color = i == StepSelected ? SelectedDotColor : DotColor
                });
            }
        }

        #endregion
    }
}
