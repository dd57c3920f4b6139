/*
 * Builds the settings menu page in code: a grid holding a scroll view of tappable settings rows
 * plus a delete button, with a scroll button layered on top. All bindings resolve against a
 * SettingsMainViewModel set as the page's binding context, so row commands, connection state and
 * scroll-button visibility come from that view model.
 */
using WildlifeCamera.Behaviors;
using WildlifeCamera.Helper;
using WildlifeCamera.ViewModels.Settings;

using Xamarin.Forms;

namespace WildlifeCamera.Pages
{
    public partial class SettingsMainPage : BaseContentPage
    {
        private SettingsMainViewModel _vm;

        private void InitializeComponent()
        {
            _vm = new SettingsMainViewModel();

            BackgroundColor = GetResource<Color>("ColorBackground");
            Title = Translate("SettingsMain_Title");
            SetBinding(BaseContentPage.AppearingCommandProperty, new Binding("AppearingCommand"));
            BindingContext = _vm;

            var grid = new Grid();

            var scrollView = new ScrollView();
            var scrollHelper = new ScrollHelper();
            scrollHelper.SetBinding(ScrollHelper.ScrolledCommandProperty, new Binding("ScrollCurrentViewCommand"));
            scrollView.Behaviors.Add(scrollHelper);

            var itemsLayout = new StackLayout();
            itemsLayout.Children.Add(CreateSettingsItem("ic_device_infos", "SettingsMain_DeviceInformations", "OpenSettingsDeviceInfosPageCommand", false));
            itemsLayout.Children.Add(CreateSettingsItem("ic_record", "SettingsMain_Recording", "OpenSettingsRecordingPageCommand", true));
            itemsLayout.Children.Add(CreateSettingsItem("ic_photo", "SettingsMain_Photo", "OpenSettingsPhotoPageCommand", true));
            itemsLayout.Children.Add(CreateSettingsItem("ic_video", "SettingsMain_Video", "OpenSettingsVideoPageCommand", true));
            itemsLayout.Children.Add(CreateSettingsItem("ic_time", "SettingsMain_Time", "OpenSettingsTimePageCommand", true));
            itemsLayout.Children.Add(CreateSettingsItem("ic_system", "SettingsMain_System", "OpenSettingsSystemPageCommand", true));
            itemsLayout.Children.Add(CreateSettingsItem("ic_firmware", "SettingsMain_Firmware", "OpenSettingsFirmwarePageCommand", true));

            var deleteButton = new Button
            {
                Style = GetResource<Style>("DefaultButtonStyle"),
                BackgroundColor = GetResource<Color>("ColorFailed"),
                Text = Translate("SettingsMain_Delete_Camera")
            };
            deleteButton.SetBinding(Button.CommandProperty, new Binding("DeleteCameraCommand"));
            itemsLayout.Children.Add(deleteButton);

            scrollView.Content = itemsLayout;
            grid.Children.Add(scrollView);

            var scrollButton = new Button
            {
                Style = GetResource<Style>("ScrollButtonStyle")
            };
            scrollButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsScrollBtnVisible"));
            scrollButton.Behaviors.Add(new ScrollButtonFadeInFadeOutBehavior());
            grid.Children.Add(scrollButton);

            Content = grid;
        }

        private StackLayout CreateSettingsItem(string iconSource, string titleKey, string commandPath, bool requiresConnection)
        {
            var itemLayout = new StackLayout
            {
                Style = GetResource<Style>("SettingsItemLayoutStyle")
            };

            // Rows that need a connection are disabled and dimmed to half opacity while
            // IsConnected is false, and only the device-info row stays usable.
            if (requiresConnection)
            {
                itemLayout.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsConnected"));

                var disconnectedTrigger = new DataTrigger(typeof(StackLayout))
                {
                    Binding = new Binding("IsConnected"),
                    Value = "False"
                };
                disconnectedTrigger.Setters.Add(new Setter
                {
                    Property = VisualElement.OpacityProperty,
                    Value = 0.5
                });
                itemLayout.Triggers.Add(disconnectedTrigger);
            }

            var tapGesture = new TapGestureRecognizer();
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath));
            itemLayout.GestureRecognizers.Add(tapGesture);

            itemLayout.Children.Add(new Image
            {
                Style = GetResource<Style>("SettingsItemIconStyle"),
                Source = iconSource
            });
            itemLayout.Children.Add(new Label
            {
                Style = GetResource<Style>("SettingsItemTitleStyle"),
                Text = Translate(titleKey)
            });
            itemLayout.Children.Add(new Image
            {
                Style = GetResource<Style>("SettingsItemChevronStyle")
            });

            return itemLayout;
        }

        private static T GetResource<T>(string key)
        {
            // A missing key, or a resource of another type, throws here rather than returning a
            // default.
            return (T)Application.Current.Resources[key];
        }

        private static string Translate(string key)
        {
            // Fetches localized text through the same markup extension that XAML uses, with no
            // service provider passed.
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }
	}
}
