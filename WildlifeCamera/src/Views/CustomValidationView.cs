/*
 * Wraps an Entry in a Frame and places a hint Label below it, and forwards the outer bindable
 * properties to these inner controls through bindings whose source is the view itself. Typing
 * flows from Entry.Text into Text through the two-way binding. The change callback on Text then
 * runs Validate, as a change of Rule also does. Validate writes IsValidated, whose OneWayToSource
 * mode pushes the result out to the bound view model, and then shows or hides the hint. The
 * constructor does not call Validate, so nothing is checked until Text or Rule first changes.
 */
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace WildlifeCamera.Views
{
    /// <summary>
    /// A bordered Entry with a hint line below it. Every change of Text is matched against the
    /// regular expression Rule; the result goes to IsValidated, and the hint shows while the text
    /// does not match.
    /// </summary>
    public class CustomValidationView : ContentView
    {
        #region Fields

        private readonly Frame _frame = new Frame { Padding = new Thickness(5, 0), HasShadow = false };
        private readonly Entry _entry = new Entry();
        private readonly Label _hint = new Label { FontSize = 12, IsVisible = false };

        #endregion

        #region Bindable Properties

        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(CustomValidationView), null, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((CustomValidationView)b).Validate());
        public static readonly BindableProperty RuleProperty = BindableProperty.Create(nameof(Rule), typeof(string), typeof(CustomValidationView), null, propertyChanged: (b, o, n) => ((CustomValidationView)b).Validate());
        /// <summary>
        /// OneWayToSource sends values set here out to the binding source, and the source's own
        /// changes never come back in. The default true means the field counts as valid before the
        /// first check runs.
        /// </summary>
        public static readonly BindableProperty IsValidatedProperty = BindableProperty.Create(nameof(IsValidated), typeof(bool), typeof(CustomValidationView), true, BindingMode.OneWayToSource);
        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(CustomValidationView), null);
        public static readonly BindableProperty PlaceholderColorProperty = BindableProperty.Create(nameof(PlaceholderColor), typeof(Color), typeof(CustomValidationView), Color.Default);
        public static readonly BindableProperty HintTextProperty = BindableProperty.Create(nameof(HintText), typeof(string), typeof(CustomValidationView), null);
        public static readonly BindableProperty HintTextColorProperty = BindableProperty.Create(nameof(HintTextColor), typeof(Color), typeof(CustomValidationView), Color.Default);
        /// <summary>
        /// Forwarded to the Frame's border, so a page can color the border by IsValidated through
        /// its own binding.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(CustomValidationView), Color.Default);

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public string Rule
        {
            get { return (string)GetValue(RuleProperty); }
            set { SetValue(RuleProperty, value); }
        }

        /// <summary>
        /// Whether Text matches Rule; written by the view.
        /// </summary>
        public bool IsValidated
        {
            get { return (bool)GetValue(IsValidatedProperty); }
            set { SetValue(IsValidatedProperty, value); }
        }

        public string Placeholder
        {
            get { return (string)GetValue(PlaceholderProperty); }
            set { SetValue(PlaceholderProperty, value); }
        }

        public Color PlaceholderColor
        {
            get { return (Color)GetValue(PlaceholderColorProperty); }
            set { SetValue(PlaceholderColorProperty, value); }
        }

        public string HintText
        {
            get { return (string)GetValue(HintTextProperty); }
            set { SetValue(HintTextProperty, value); }
        }

        public Color HintTextColor
        {
            get { return (Color)GetValue(HintTextColorProperty); }
            set { SetValue(HintTextColorProperty, value); }
        }

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        #endregion

        #region Constructors

        public CustomValidationView()
        {
            // The source is the view itself, not the inherited BindingContext, so these bindings
            // work whatever view model the page sets. TwoWay lets both typing and a bound Text
            // value reach the other side.
            _entry.SetBinding(Entry.TextProperty, new Binding(nameof(Text), BindingMode.TwoWay, source: this));
            _entry.SetBinding(Entry.PlaceholderProperty, new Binding(nameof(Placeholder), source: this));
            _entry.SetBinding(Entry.PlaceholderColorProperty, new Binding(nameof(PlaceholderColor), source: this));
            _hint.SetBinding(Label.TextProperty, new Binding(nameof(HintText), source: this));
            _hint.SetBinding(Label.TextColorProperty, new Binding(nameof(HintTextColor), source: this));
            _frame.SetBinding(Frame.BorderColorProperty, new Binding(nameof(BorderColor), source: this));
            // The Entry goes into the Frame before the Frame joins the stack, so the border
            // surrounds only the input and the hint sits outside it.
            _frame.Content = _entry;
            Content = new StackLayout { Spacing = 2, Children = { _frame, _hint } };
        }

        #endregion

        #region Private Methods

        private void Validate()
        {
            // An empty or null Rule accepts any text, and a null Text is tested as an empty
            // string. Regex.IsMatch succeeds on a match anywhere in the text, so the Rule "[0-9]"
            // accepts "a1", while "^[0-9]+$" rejects it. A malformed pattern makes Regex.IsMatch
            // throw an ArgumentException.
            IsValidated = string.IsNullOrEmpty(Rule) || Regex.IsMatch(Text ?? string.Empty, Rule);
            // The hint starts hidden and appears only after a check fails, and it hides again as
            // soon as the text matches.
            _hint.IsVisible = !IsValidated;
        }

        #endregion
    }
}
