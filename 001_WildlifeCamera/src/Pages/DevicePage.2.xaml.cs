using FFImageLoading.Forms;
using WildlifeCamera.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WildlifeCamera.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DevicePage : BaseContentPage
    {
        public DevicePage()
        {
            // InitializeComponent builds the page, including the DeviceViewModel declared in XAML
            // as its binding context.
            InitializeComponent();
            _vm = new DeviceViewModel();
        }
    }
}
