using WildlifeCamera.Resources;
using WildlifeCamera.Services;
using WildlifeCamera.ViewModels;
using Xamarin.Forms.Xaml;

namespace WildlifeCamera
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Xamarin.Forms.Application
    {
        public App()
        {
            InitializeComponent();
            // Assigned once, when the application starts, after the XAML resources have been
            // loaded.
            _vm.DependencyResolver = Container.Instance;
        }
    }

}
