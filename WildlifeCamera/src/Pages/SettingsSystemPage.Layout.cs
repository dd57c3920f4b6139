/*
 * Builds the system-settings page in code rather than markup. InitializeComponent creates a
 * SettingsSystemViewModel, makes it the page's binding context, and stacks one section per setting
 * in a scroll view, followed by a save button. The section helpers are static and bind by property
 * path only, so each path is resolved against that view model at runtime. A toggle row and its
 * collapsible details share one "Enabled" path, so flipping the switch shows or hides the options
 * beneath it. Styles and texts are read from application resources and the translation extension
 * while the page is built.
 */
using WildlifeCamera.Behaviors;
using WildlifeCamera.Helper;
using WildlifeCamera.ViewModels.Settings;
using WildlifeCamera.Views;
using Xamarin.Forms;

namespace WildlifeCamera.Pages
{
    public partial class SettingsSystemPage : BaseContentPage
    {
        /// <summary>
        /// View model created in InitializeComponent; it is the binding context for the page and,
        /// through inheritance, for every child view.
        /// </summary>
        private SettingsSystemViewModel _vm;

        /// <summary>
        /// Switch "on" colour, applied only when running on iOS.
        /// </summary>
        private const string SwitchOnColorIos = "#2693ff";

        /// <summary>
        /// Bindings set on the page before BindingContext is assigned take effect once it is, and
        /// child views added afterwards inherit the same context. The scroll view and the scroll
        /// button share the grid's single cell, and the button, added second, is drawn on top of
        /// the content.
        /// </summary>
        private void InitializeComponent()
        {
            _vm = new SettingsSystemViewModel();

            BackgroundColor = GetResource<Color>("ColorBackground");
            Title = Translate("SettingsSystem_Title");
            SetBinding(CreateCommandProperty, new Binding("CreateCommand"));
            SetBinding(DisappearingCommandProperty, new Binding("DisappearingCommand"));
            BindingContext = _vm;

            var scrollView = new ScrollView();
            var scrollHelper = new ScrollHelper();
            scrollHelper.SetBinding(ScrollHelper.ScrolledCommandProperty, new Binding("ScrollCurrentViewCommand"));
            scrollView.Behaviors.Add(scrollHelper);

            var content = new StackLayout();
            content.Children.Add(CreateIrLightSection());
            content.Children.Add(CreateBeepSoundSection());
            content.Children.Add(CreateAutoOffSection());
            content.Children.Add(CreateLightingTimeSection());
            content.Children.Add(CreateDeepSleepSection());
            content.Children.Add(CreateLanguageSection());
            content.Children.Add(CreateFormatSection());

            var saveButton = new Button
            {
                Style = GetResource<Style>("DefaultButtonStyle"),
                Text = Translate("Save")
            };
            saveButton.SetBinding(Button.CommandProperty, new Binding("SaveCommand"));
            content.Children.Add(saveButton);

            scrollView.Content = content;

            var scrollButton = new Button
            {
                Style = GetResource<Style>("ScrollButtonStyle")
            };
            scrollButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsScrollBtnVisible"));
            scrollButton.Behaviors.Add(new ScrollButtonFadeInFadeOutBehavior());

            var grid = new Grid();
            grid.Children.Add(scrollView);
            grid.Children.Add(scrollButton);

            Content = grid;
        }

        /// <summary>
        /// Unlike the toggled sections, this segmented group has no switch and is always visible.
        /// </summary>
        private static StackLayout CreateIrLightSection()
        {
            var section = CreateSection();
            section.Children.Add(CreateTitleLabel("SettingsSystem_IrLight_Title"));
            section.Children.Add(CreateSegmentedButtonGroup("IrLightIndex", "IrLightsList"));
            return section;
        }

        private static StackLayout CreateBeepSoundSection()
        {
            var section = CreateSection();
            section.Children.Add(CreateToggleRow("SettingsSystem_BeepSound_Title", "BeepSoundEnabled"));
            return section;
        }

        private static StackLayout CreateAutoOffSection()
        {
            var section = CreateSection();
            section.Children.Add(CreateToggleRow("SettingsSystem_AutoOff_Title", "AutoOffEnabled"));
            // Reuses the switch's AutoOffEnabled path for visibility, so the duration choices
            // appear only while auto-off is on.
            section.Children.Add(CreateToggledDetails("AutoOffEnabled", "AutoOffIndex", "AutoOffList"));
            return section;
        }

        private static StackLayout CreateLightingTimeSection()
        {
            var section = CreateSection();
            section.Children.Add(CreateToggleRow("SettingsSystem_LightingTime_Title", "LightingTimeEnabled"));
            section.Children.Add(CreateToggledDetails("LightingTimeEnabled", "LightingTimeIndex", "LightingTimesList"));
            return section;
        }

        private static StackLayout CreateDeepSleepSection()
        {
            var section = CreateSection();
            section.Children.Add(CreateToggleRow("SettingsSystem_DeepSleepLevel_Title", "DeepSleepLevelEnabled"));

            // The description label is added inside the toggled details, so it hides together with
            // the level choices when deep sleep is off.
            var details = CreateToggledDetails("DeepSleepLevelEnabled", "DeepSleepLevelIndex", "DeepSleepLevelList");
            var description = new Label();
            description.SetBinding(Label.TextProperty, new Binding("TranslatedDeepSleepDescription"));
            description.Style = GetResource<Style>("SettingsRowInfoStyle");
            description.LineBreakMode = LineBreakMode.WordWrap;
            details.Children.Add(description);

            section.Children.Add(details);
            return section;
        }

        private static StackLayout CreateLanguageSection()
        {
            var section = CreateSection();
            section.Children.Add(CreateTitleLabel("SettingsSystem_Language_Title"));

            var picker = new CustomPicker
            {
                Style = GetResource<Style>("CustomPickerStyle"),
                Margin = new Thickness(10)
            };
            picker.SetBinding(Picker.ItemsSourceProperty, new Binding("LanguagesList"));
            // TwoWay so choosing an entry writes LanguageIndex back to the view model; the item
            // list itself uses the default one-way binding.
            picker.SetBinding(Picker.SelectedIndexProperty, new Binding("LanguageIndex", BindingMode.TwoWay));
            section.Children.Add(picker);

            return section;
        }

        private static StackLayout CreateFormatSection()
        {
            var section = CreateSection();
            section.Children.Add(CreateTitleLabel("SettingsSystem_Format_Title"));

            var formatLayout = new StackLayout
            {
                Margin = new Thickness(20, 10, 20, 5)
            };

            // Takes the shared button style but overrides its background with the ColorFailed
            // resource.
            var formatButton = new Button
            {
                Style = GetResource<Style>("DefaultButtonStyle"),
                BackgroundColor = GetResource<Color>("ColorFailed"),
                Margin = new Thickness(10, 0, 10, 0),
                Text = Translate("SettingsSystem_Format_DeleteAllData")
            };
            formatButton.SetBinding(Button.CommandProperty, new Binding("FormatCommand"));
            formatLayout.Children.Add(formatButton);

            var storageInfo = new Label();
            // FormatStorageInfos is bound rather than read once, so the label updates whenever the
            // view model raises a change for it.
            storageInfo.SetBinding(Label.TextProperty, new Binding("FormatStorageInfos"));
            storageInfo.Style = GetResource<Style>("SettingsRowInfoStyle");
            storageInfo.HorizontalOptions = LayoutOptions.Center;
            formatLayout.Children.Add(storageInfo);

            section.Children.Add(formatLayout);
            return section;
        }

        private static StackLayout CreateSection()
        {
            return new StackLayout
            {
                Style = GetResource<Style>("SettingsRowStyle")
            };
        }

        private static Label CreateTitleLabel(string textKey)
        {
            return new Label
            {
                Text = Translate(textKey),
                Style = GetResource<Style>("SettingsRowTitleStyle")
            };
        }

        private static StackLayout CreateToggleRow(string titleKey, string enabledPath)
        {
            var row = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(0, 10, 0, 10)
            };
            row.Children.Add(CreateTitleLabel(titleKey));

            var toggle = new Switch
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(10, 0, 10, 0)
            };
            toggle.SetBinding(Switch.IsToggledProperty, new Binding(enabledPath));
            // On iOS the fixed hex colour is used; elsewhere Color.Default keeps the platform's
            // own "on" colour.
            toggle.OnColor = Device.RuntimePlatform == Device.iOS ? Color.FromHex(SwitchOnColorIos) : Color.Default;
            row.Children.Add(toggle);

            return row;
        }

        private static StackLayout CreateToggledDetails(string enabledPath, string indexPath, string itemsPath)
        {
            var details = new StackLayout();
            // Bound to the same path as the section's switch, so the block collapses whenever that
            // value is false.
            details.SetBinding(VisualElement.IsVisibleProperty, new Binding(enabledPath));
            details.Children.Add(CreateSegmentedButtonGroup(indexPath, itemsPath));
            return details;
        }

        private static SegmentedButtonGroup CreateSegmentedButtonGroup(string indexPath, string itemsPath)
        {
            var group = new SegmentedButtonGroup();
            // TwoWay so a tap on a segment writes the new index back to the view model's property.
            group.SetBinding(SegmentedButtonGroup.SelectedIndexProperty, new Binding(indexPath, BindingMode.TwoWay));
            group.SetBinding(SegmentedButtonGroup.ItemsProperty, new Binding(itemsPath, BindingMode.TwoWay));
            group.Style = GetResource<Style>("SegmentedButtonGroupStyle");
            group.LabelStyle = GetResource<Style>("SegmentedButtonGroupLabelStyle");
            return group;
        }

        private static T GetResource<T>(string key)
        {
            // Needs Application.Current to exist; a stored value of another type makes the cast
            // throw.
            return (T)Application.Current.Resources[key];
        }

        private static string Translate(string key)
        {
            // Runs the XAML translate extension from code with no service provider; the text is
            // fetched once at build time, so these labels keep that text until the page is
            // rebuilt.
            var extension = new TranslateExtension { Text = key };
            return (string)extension.ProvideValue(null);
        }
    }
}
