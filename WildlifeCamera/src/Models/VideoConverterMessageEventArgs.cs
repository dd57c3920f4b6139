/*
 * Event arguments carrying one required, read-only text message, set once in the constructor.
 */
using System;

namespace WildlifeCamera.Models
{
    public class VideoConverterMessageEventArgs : EventArgs
    {
        private readonly string _message;
        public string Message => _message;

        public VideoConverterMessageEventArgs(string message)
        {
            // Empty strings are rejected too, also as ArgumentNullException.
            if (string.IsNullOrEmpty(message)) throw new ArgumentNullException(nameof(message));
            _message = message;
        }
    }
}
