using System.Linq;
using WildlifeCamera.Helper;
using WildlifeCamera.Resources.Localization;
using Xunit;

namespace WildlifeCamera.Tests
{
    public class PairingTests
    {
        /// <summary>
        /// The wizard with the automatic WiFi path stores the camera and lists it on the start page.
        /// </summary>
        [Fact]
        public void PairingStoresTheCamera()
        {
            using (var session = new CameraSession())
            {
                session.Pair();

                using (var db = new DatabaseConnector())
                {
                    var device = db.GetDevicesAsync().Result.Single();
                    Assert.Equal(session.Camera.Mac, device.DeviceMac);
                    Assert.Equal(CameraSession.Password, device.Password);
                    Assert.Equal(session.Camera.Id.ToString(), device.DeviceGuid);
                    Assert.Single(device.Storages);
                }
            }
        }
    }
}
