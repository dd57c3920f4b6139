/*
 * Holds two sets of error codes. ErrorCodes is an enum whose members, except ResultOk, carry a
 * display key for a message. ErrorCodesInternal holds integer constants: 0 for success and a
 * distinct negative value from -1 to -12 for each named failure.
 */
using WildlifeCamera.Helper;

namespace WildlifeCamera.Models
{
    public enum ErrorCodes
    {
        /// <summary>
        /// ResultOk has no display key and ordinal 0, which is the enum's default value.
        /// </summary>
        ResultOk,
        [EnumDisplayName("Errors_Password")]
        Password,
        [EnumDisplayName("Errors_Timeout")]
        Timeout,
        [EnumDisplayName("Errors_WifiActivate")]
        WifiActivate,
        [EnumDisplayName("Errors_WifiConnect")]
        WifiConnect,
        [EnumDisplayName("Errors_Rest")]
        Rest,
        [EnumDisplayName("Errors_General")]
        General,
        [EnumDisplayName("Errors_Permission")]
        Permission,
        [EnumDisplayName("Errors_SaveToGallery")]
        SaveToGallery
    }

    public static class ErrorCodesInternal
    {
        public const int Ok = 0;
        /// <summary>
        /// Each negative value is unique, so one code points to one failure site, and only 0 means
        /// success.
        /// </summary>
        public const int Password_GetBoolCharacteristic_ReadValue = -1;
        public const int EnableWifi_WriteByteCharacteristic_WriteValue = -2;
        public const int SetPassword_WriteByteCharacteristic_WriteValue = -3;
        public const int GetService_ReadValue = -4;
        public const int DeviceState = -5;
        public const int TaskCanceled = -6;
        public const int TaskCanceledException = -7;
        public const int TimerFinished = -8;
        public const int NativeConnectWifi = -9;
        public const int GeneralError = -10;
        public const int Permission = -11;
        public const int DeviceNameNull = -12;
    }
}
