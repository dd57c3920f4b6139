/*
 * Event data holding an ErrorCodes value alongside a raw int code; both stay settable after
 * construction.
 */
using System;

namespace WildlifeCamera.Models
{
    public class ResultEventArgs : EventArgs
    {
        public ErrorCodes ResultCode { get; set; }
        public int ResultCodeInternal { get; set; }

        public ResultEventArgs(ErrorCodes resultCode, int resultCodeInternal)
        {
            ResultCode = resultCode;
            ResultCodeInternal = resultCodeInternal;
        }
    }
}
