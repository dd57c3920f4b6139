/*
 * Starts a Bluetooth add flow: the constructor builds the XAML page and wires _vm's
 * NextClickedHandler so each raise pushes a new BluetoothAddStep2 onto the navigation stack.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using WildlifeCamera.Pages;
using WildlifeCamera.ViewModels.Bluetooth;

namespace WildlifeCamera.Pages.Bluetooth
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BluetoothAddStep1 : BaseContentPage
    {
        public BluetoothAddStep1()
        {
            InitializeComponent();

            // The empty title is what the back button shows on pages pushed above this one, so
            // step 2 shows no back label text.
            NavigationPage.SetBackButtonTitle(this, "");

            _vm.NextClickedHandler += OpenNextPageAsync;
        }

        async void OpenNextPageAsync(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new BluetoothAddStep2());
        }
    }
}
