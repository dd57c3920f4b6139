/*
 * Event data with one settable flag telling whether Wi-Fi auto-connect is possible.
 */
using System;

namespace WildlifeCamera.Models
{
	public class WifiAutoConnectEventArgs : EventArgs
	{
		public bool CanAutoConnect { get; set; }


		public WifiAutoConnectEventArgs(bool canAutoConnect)
		{
			CanAutoConnect = canAutoConnect;
		}
	}
}
