// Stand-in for AuditApp.Android's Play Store rating prompt: keeps its rules and texts; it never prompts and never reports a rating.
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

        public string Title { get; private set; }

        public string LaterButton { get; private set; }

        public string DontRemindButton { get; private set; }

        public string ReviewButton { get; private set; }

        /// <summary>
        /// Sets the prompt's texts.
        /// </summary>
        public void Localize(string title, string laterButton, string dontRemindButton, string reviewButton)
        {
            Title = title;
            LaterButton = laterButton;
            DontRemindButton = dontRemindButton;
            ReviewButton = reviewButton;
        }
    }
}
