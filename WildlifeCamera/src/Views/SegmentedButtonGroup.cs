/*
 * Builds a one-row grid of equal-width labels from Items and tracks the chosen one in
 * SelectedIndex. Only a change to Items rebuilds the columns and labels. Changes to the selection,
 * style or colours go through UpdateSegments, which only restyles the existing labels.
 * SelectedIndex is two-way by default, so a tap also writes the new index back to a bound source.
 */
using System.Collections;
using Xamarin.Forms;

namespace WildlifeCamera.Views
{
    /// <summary>
    /// A row of segments, one tappable label per entry of Items; tapping a segment sets
    /// SelectedIndex. The selected segment takes SelectedColor and bold text.
    /// </summary>
    public class SegmentedButtonGroup : Grid
    {
        #region Bindable Properties

        public static readonly BindableProperty ItemsProperty = BindableProperty.Create(nameof(Items), typeof(IEnumerable), typeof(SegmentedButtonGroup), null, propertyChanged: (b, o, n) => ((SegmentedButtonGroup)b).Build());
        /// <summary>
        /// The default of -1 leaves every segment unselected until a value is bound or tapped.
        /// </summary>
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(SegmentedButtonGroup), -1, BindingMode.TwoWay, propertyChanged: OnChanged);
        public static readonly BindableProperty LabelStyleProperty = BindableProperty.Create(nameof(LabelStyle), typeof(Style), typeof(SegmentedButtonGroup), null, propertyChanged: OnChanged);
        public static readonly BindableProperty SelectedColorProperty = BindableProperty.Create(nameof(SelectedColor), typeof(Color), typeof(SegmentedButtonGroup), Color.Default, propertyChanged: OnChanged);
        public static readonly BindableProperty UnselectedColorProperty = BindableProperty.Create(nameof(UnselectedColor), typeof(Color), typeof(SegmentedButtonGroup), Color.Default, propertyChanged: OnChanged);

        /// <summary>
        /// The segment texts (each entry's ToString()).
        /// </summary>
        public IEnumerable Items
        {
            get { return (IEnumerable)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        /// <summary>
        /// Applied to every segment label.
        /// </summary>
        public Style LabelStyle
        {
            get { return (Style)GetValue(LabelStyleProperty); }
            set { SetValue(LabelStyleProperty, value); }
        }

        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        public Color UnselectedColor
        {
            get { return (Color)GetValue(UnselectedColorProperty); }
            set { SetValue(UnselectedColorProperty, value); }
        }

        #endregion

        #region Private Methods

        private static void OnChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((SegmentedButtonGroup)bindable).UpdateSegments();
        }

        /// <summary>
        /// One column and one label per item.
        /// </summary>
        private void Build()
        {
            Children.Clear();
            // Column definitions are cleared together with the children so that a shorter Items
            // list leaves no empty columns behind.
            ColumnDefinitions.Clear();
            // A spacing of 0 makes the segment backgrounds touch.
            ColumnSpacing = 0;
            int index = 0;
            // A null Items is treated as empty, which gives a group with no segments.
            foreach (var item in Items ?? new object[0])
            {
                // The copy is a new variable on each pass, so each tap handler keeps its own
                // index. Capturing index itself would give every handler the final count.
                int segment = index++;
                var label = new Label
                {
                    Text = item?.ToString(),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                var tap = new TapGestureRecognizer();
                // Setting SelectedIndex fires OnChanged, which restyles the segments. Tapping the
                // segment that is already selected sets an equal value, which raises no change.
                tap.Tapped += (s, e) => SelectedIndex = segment;
                label.GestureRecognizers.Add(tap);
                // Star widths give each segment an equal share of the width.
                ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                // This places the label in column segment, row 0.
                Children.Add(label, segment, 0);
            }
            UpdateSegments();
        }

        private void UpdateSegments()
        {
            for (int i = 0; i < Children.Count; i++)
            {
                // The cast relies on Build adding only labels. A child of any other type added
                // from outside would fail here.
                var label = (Label)Children[i];
                // Values set directly on the label override the style's setters. This means the
                // background and bold state below win over anything LabelStyle sets for them.
                label.Style = LabelStyle;
                // For example, with three items and SelectedIndex 1, the middle label gets
                // SelectedColor and bold text, and the other two get UnselectedColor.
                label.BackgroundColor = i == SelectedIndex ? SelectedColor : UnselectedColor;
                label.FontAttributes = i == SelectedIndex ? FontAttributes.Bold : FontAttributes.None;
            }
        }

        #endregion
    }
}
