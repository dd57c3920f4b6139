// Stand-in for AuditApp.Android's Play Store rating prompt: keeps its rules; it never prompts and never reports a rating.
using System;

namespace AuditApp.Android
{
    public sealed class AndroidPlaystoreAudit
    {
        private AndroidPlaystoreAudit()
        {
        }

        public static AndroidPlaystoreAudit Instance { get; } = new AndroidPlaystoreAudit();

        public TimeSpan TimeUntilPrompt { get; set; }

        public int UsesUntilPrompt { get; set; }

        public TimeSpan RemindLaterTimeToWait { get; set; }

        public bool IgnoreAppVersions { get; set; }

        /// <summary>
        /// The prompt's texts; the stand-in never shows the prompt, so it does not keep them.
        /// </summary>
        public void Localize(string title, string laterButton, string dontRemindButton, string reviewButton)
        {
        }
    }
}
