/*
 * Turns an error event's ErrorCode into localized text through the code's EnumDisplayName resource
 * key.
 */
using WildlifeCamera.Models;

namespace WildlifeCamera.Helper
{
    public static class ErrorHelper
    {
        public static string ReportError(CustomErrorEventArgs eventArgs)
        {
            return eventArgs.ErrorCode.GetEnumDisplayName();
        }
    }
}
