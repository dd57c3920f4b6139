/*
 * Turns the view model's navigation events into page pushes: the constructor subscribes three
 * handlers, and the device handler picks the reconnect flow or the device page from the event's
 * flag. On Android, each appearance also rebuilds the toolbar after a second.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Transformations;
using WildlifeCamera.Helper;
using WildlifeCamera.Models;
using WildlifeCamera.ViewModels;

namespace WildlifeCamera.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class StartPage : BaseContentPage
	{
	    public StartPage ()
	    {
	        InitializeComponent ();

	        // Pages pushed from here get an empty back-button title instead of this page's title.
	        NavigationPage.SetBackButtonTitle(this, "");

	        _vm.OnNavigateAppInfoPage     += NavigateAppInfoPageAsync;
	        _vm.OnNavigateWizardPage      += NavigateWizardPageAsync;
	        _vm.OnNavigateDevicePage      += NavigateDevicePageAsync;
	    }

	    protected override void OnAppearing()
	    {
	        base.OnAppearing();

	        if (Device.RuntimePlatform == Device.Android)
	        {
	            Task.Run(async () =>
	            {
	                await Task.Delay(1000);
	                // The items are copied to a list first so they survive the Clear below; the
	                // clear and re-add then run on the main thread.
	                var items = this.ToolbarItems.ToList();
	                Device.BeginInvokeOnMainThread(() =>
	                {
	                    this.ToolbarItems.Clear();

	                    foreach (var item in items)
	                    {
	                        this.ToolbarItems.Add(item);
	                    }
	                });
	            });
	        }
	    }

        private async void NavigateAppInfoPageAsync(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new AppInfoPage());
        }

	    private async void NavigateWizardPageAsync(object sender, EventArgs e)
	    {
	        await Navigation.PushAsync(new Bluetooth.BluetoothAddStep0());
	    }

	    private async void NavigateDevicePageAsync(object sender, StartDeviceEventArgs e)
	    {
	        // Only the reconnect flow receives the MAC, name, GUID and password, while the device
	        // page needs just the id.
	        if (e.NeedsReconnect)
	        {
	            await Navigation.PushAsync(new Reconnect.BluetoothReconnect1(e.Id, e.DeviceMac, e.DeviceName, e.DeviceGuid, e.Password));
	        }
	        else
	        {
	            await Navigation.PushAsync(new DevicePage(e.Id));
	        }
	    }
	}
}
