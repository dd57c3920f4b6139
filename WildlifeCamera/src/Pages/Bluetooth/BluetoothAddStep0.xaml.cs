/*
 * Page that pushes BluetoothAddStep1 onto the navigation stack whenever the view model raises its
 * next-click event.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using WildlifeCamera.ViewModels;
using WildlifeCamera.ViewModels.Bluetooth;
using Plugin.BLE.Abstractions.EventArgs;
using Plugin.BLE.Abstractions.Exceptions;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.Permissions.Abstractions;
using WildlifeCamera.Helper;

namespace WildlifeCamera.Pages.Bluetooth
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BluetoothAddStep0 : BaseContentPage
    {
        public BluetoothAddStep0()
        {
            InitializeComponent();
            // The empty title makes pages pushed from here show a back button with no text.
            NavigationPage.SetBackButtonTitle(this, "");
            _vm.NextClickedHandler += OpenNextPageAsync;
        }

        /// <summary>
        /// This is async void so it fits the event handler signature, which returns nothing.
        /// </summary>
        async void OpenNextPageAsync(object sender,EventArgs e)
        {
            await Navigation.PushAsync(new BluetoothAddStep1());
        }
    }
}
