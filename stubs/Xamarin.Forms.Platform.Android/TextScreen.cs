// Stand-in for the Xamarin.Forms Android renderers: the text screen that shows the app and takes typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Android.App;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// Prints what is on top as lines: the page (title, toolbar items, tabs, labels with HTML as
    /// plain text, buttons, image buttons, tappable rows, entries, switches, pickers, time pickers,
    /// check boxes, list items, progress), then the popups, an open alert and a system screen over
    /// it. Invisible elements are left out, disabled ones end in "(disabled)", tappable rows in
    /// "(tap)". Only the top layer is numbered; the layers under it are indented.
    /// Commands (N is a line number, or text that appears on that line; with text in place of N the
    /// argument of type/pick/time is the last word):
    ///   tap N                 tap a button, image button, tappable row, list item, toolbar item, tab,
    ///                         check box, switch or alert button; "tap 0" taps a popup's background
    ///   type N TEXT           set an entry's text (TEXT may be empty)
    ///   pick N INDEX|TEXT     choose a picker entry by 0-based index or by its text
    ///   toggle N              flip a switch or check box
    ///   time N HH:MM          set a time picker
    ///   back                  hardware back: closes an alert or popup, else pops the page
    ///   alert yes|no|ok|TEXT  answer the open alert (or name a button's text)
    /// A system screen on top (SystemScreen.Current) gets every command first.
    /// All access runs on the main loop; Render, Execute and WaitFor may be called from any thread.
    /// </summary>
    public sealed class TextScreen
    {
        #region Fields

        private readonly object _subscriber = new object();
        private readonly List<Line> _lines = new List<Line>();
        private readonly List<AlertArguments> _alerts = new List<AlertArguments>();
        private List<Page> _shown = new List<Page>();
        private Application _application;
        private StringBuilder _text;
        private bool _numbered;

        #endregion

        #region Properties

        public static TextScreen Current { get; } = new TextScreen();

        #endregion

        #region Attach

        internal void Attach(Application application)
        {
            _application = application;
            _alerts.Clear();
            _shown = new List<Page>();
            // Alerts sent through MessagingCenter are only queued here and stay open until a
            // command answers them, unlike Xamarin.Forms on Android, which shows each alert as a
            // native dialog.
            MessagingCenter.Subscribe<Page, AlertArguments>(_subscriber, Page.AlertSignalName, (page, args) => _alerts.Add(args));
            global::Android.App.Application.MainThread.ItemDone += SyncPages;

            // An empty item, so the main page appears even when nothing else is posted.
            global::Android.App.Application.MainThread.Post(() => { });
        }

        internal void Detach(Application application)
        {
            if (_application != application)
            {
                return;
            }
            global::Android.App.Application.MainThread.ItemDone -= SyncPages;
            MessagingCenter.Unsubscribe<Page, AlertArguments>(_subscriber, Page.AlertSignalName);
            foreach (var page in _shown.AsEnumerable().Reverse())
            {
                page.SendDisappearing();
            }
            _shown = new List<Page>();
            _alerts.Clear();
            _application = null;
        }

        /// <summary>
        /// Runs after each main-loop item: pages that came into view (pushed, popped back to, new
        /// main page, selected tab) get Appearing, pages that left get Disappearing. Pages covered
        /// by popups stay shown, as with Rg popups on Android.
        /// </summary>
        private void SyncPages()
        {
            for (var round = 0; round < 5 && _application != null; round++)
            {
                var now = VisiblePages().ToList();
                foreach (var popup in PopupNavigation.Instance.PopupStack)
                {
                    popup.IsPlatformEnabled = true;
                }
                if (now.SequenceEqual(_shown))
                {
                    return;
                }
                var gone = _shown.Where(p => !now.Contains(p)).Reverse().ToList();
                var shown = _shown = now;
                foreach (var page in gone)
                {
                    page.SendDisappearing();
                }
                foreach (var page in shown)
                {
                    page.IsPlatformEnabled = true;
                    page.SendAppearing();
                }
            }
        }

        private IEnumerable<Page> VisiblePages()
        {
            var page = _application.MainPage;
            while (page != null)
            {
                yield return page;
                page = (page as IPageContainer<Page>)?.CurrentPage;
            }
        }

        #endregion

        #region Render

        /// <summary>
        /// The screen as text.
        /// </summary>
        public string Render()
        {
            var loop = global::Android.App.Application.MainThread;
            if (loop == null || !loop.IsRunning)
            {
                return "(the app is not running)\n";
            }
            return loop.Invoke(RenderOnMainThread);
        }

        /// <summary>
        /// Waits until the screen text fulfils the condition and returns it; throws TimeoutException
        /// (with the last screen) when it does not within the timeout.
        /// </summary>
        public string WaitFor(Func<string, bool> condition, TimeSpan timeout)
        {
            var end = DateTime.UtcNow + timeout;
            while (true)
            {
                var screen = Render();
                if (condition(screen))
                {
                    return screen;
                }
                if (DateTime.UtcNow > end)
                {
                    throw new TimeoutException("The screen did not show what was awaited:\n" + screen);
                }
                Thread.Sleep(100);
            }
        }

        public string WaitFor(string text, TimeSpan timeout)
        {
            return WaitFor(screen => screen.Contains(text), timeout);
        }

        private string RenderOnMainThread()
        {
            _lines.Clear();
            _text = new StringBuilder();
            var activity = ActivityThread.Foreground;
            var system = SystemScreen.Current;
            var alert = _alerts.FirstOrDefault();
            var popups = PopupNavigation.Instance.PopupStack;

            if (activity == null)
            {
                _text.AppendLine("(no activity: the app is closed)");
            }
            else if (_application == null)
            {
                _text.AppendLine("(" + activity.GetType().Name + ")");
            }
            else
            {
                _numbered = system == null && alert == null && popups.Count == 0;
                RenderPages();
                foreach (var popup in popups)
                {
                    _numbered = system == null && alert == null && popup == popups.Last();
                    _text.AppendLine("--- popup ---");
                    Add(popup.CloseWhenBackgroundIsClicked ? "(background: tap to close)" : "(background)", popup, () => popup.SendBackgroundClick(), false, 0);
                    Walk(popup.Content, null, false);
                }
                _numbered = system == null;
                RenderAlert(alert);
            }

            if (system != null)
            {
                _numbered = false;
                _text.AppendLine("=== " + system.Title + " ===");
                var i = 0;
                foreach (var line in system.Lines)
                {
                    _text.AppendLine("[" + ++i + "] " + line);
                }
            }

            if (activity != null && activity.Window.Flags.HasFlag(global::Android.Views.WindowManagerFlags.KeepScreenOn))
            {
                _text.AppendLine("(screen kept on)");
            }
            return _text.ToString();
        }

        private void RenderPages()
        {
            var chain = VisiblePages().ToList();
            if (chain.Count == 0)
            {
                return;
            }
            var navigation = chain.OfType<NavigationPage>().LastOrDefault();
            var titled = navigation?.CurrentPage ?? chain.Last();
            if (navigation == null || NavigationPage.GetHasNavigationBar(titled))
            {
                var back = navigation != null && navigation.Navigation.NavigationStack.Count > 1 && NavigationPage.GetHasBackButton(titled);
                _text.AppendLine("# " + (back ? "< " : "") + titled.Title);
                foreach (var item in chain.SelectMany(p => p.ToolbarItems))
                {
                    Add("[toolbar] " + (string.IsNullOrEmpty(item.Text) ? ImageName(item.IconImageSource) : item.Text), null,
                        () => ((IMenuItemController)item).Activate(), !item.IsEnabled);
                }
            }
            foreach (var tabs in chain.OfType<TabbedPage>())
            {
                foreach (var tab in tabs.Children)
                {
                    Add("tab: " + tab.Title + (tab == tabs.CurrentPage ? " *" : ""), null, () => tabs.CurrentPage = tab, false);
                }
            }
            if (chain.Last() is ContentPage content)
            {
                Walk(content.Content, null, false);
            }
        }

        private void RenderAlert(object alert)
        {
            if (alert is AlertArguments args)
            {
                _text.AppendLine("--- alert: " + args.Title + " ---");
                foreach (var line in (args.Message ?? "").Split('\n'))
                {
                    _text.AppendLine("    " + line);
                }
                if (args.Accept != null)
                {
                    Add("[ " + args.Accept + " ]", null, () => Answer(args, true), false);
                }
                if (args.Cancel != null)
                {
                    Add("[ " + args.Cancel + " ]", null, () => Answer(args, false), false);
                }
            }
        }

        /// <summary>
        /// Adds the element's lines; tap is what a tap on them does (the nearest row or gesture).
        /// </summary>
        private void Walk(Element element, Action tap, bool disabled)
        {
            if (element is VisualElement visual)
            {
                if (!visual.IsVisible)
                {
                    return;
                }
                disabled |= !visual.IsEnabled;
            }
            if (element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer gesture)
            {
                tap = () => gesture.SendTapped(view);
            }
            var length = _text.Length;

            switch (element)
            {
                case null:
                    return;
                case Label label:
                    var text = label.Text?.Trim();
                    if (label.TextType == TextType.Html && text != null)
                    {
                        // Html text is reduced to plain text: br tags become line breaks, every
                        // other tag is dropped and entities are decoded. Xamarin.Forms on Android
                        // instead renders such a label with Html.FromHtml and keeps its
                        // formatting.
                        text = WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(text, @"<br\s*/?>", "\n"), "<[^>]*>", ""));
                    }
                    if (!string.IsNullOrEmpty(text))
                    {
                        Add(text + (tap != null ? " (tap)" : ""), label, tap, disabled);
                    }
                    return;
                case Button button:
                    Add("[ " + button.Text + " ]", button, () => ((IButtonController)button).SendClicked(),
                        disabled || button.Command?.CanExecute(button.CommandParameter) == false);
                    return;
                case ImageButton imageButton:
                    Add("[ image " + ImageName(imageButton.Source) + " ]", imageButton, () => ((IButtonController)imageButton).SendClicked(),
                        disabled || imageButton.Command?.CanExecute(imageButton.CommandParameter) == false);
                    return;
                case Entry entry:
                    Add("entry" + Parenthesised(entry.Placeholder) + ": \"" + (entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text) + "\"", entry, null, disabled);
                    return;
                case Editor editor:
                    Add("editor" + Parenthesised(editor.Placeholder) + ": \"" + editor.Text + "\"", editor, null, disabled);
                    return;
                case Switch toggle:
                    Add("switch: " + (toggle.IsToggled ? "on" : "off"), toggle, () => toggle.IsToggled = !toggle.IsToggled, disabled);
                    return;
                case Picker picker:
                    Add("picker" + Parenthesised(picker.Title) + ": " + (picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "-")
                        + "  <" + string.Join(" | ", picker.Items.Select((item, i) => i + " " + item)) + ">", picker, null, disabled);
                    return;
                case TimePicker timePicker:
                    // The time is always written as 24-hour hh:mm and TimePicker.Format is
                    // ignored, unlike the Android renderer, which shows the time in that format.
                    Add("time: " + timePicker.Time.ToString(@"hh\:mm"), timePicker, null, disabled);
                    return;
                case ProgressBar progress:
                    Add("progress: " + (progress.Progress * 100).ToString("0", CultureInfo.InvariantCulture) + "%", progress, null, disabled);
                    return;
                case ActivityIndicator indicator:
                    if (indicator.IsRunning)
                    {
                        Add("(working...)", indicator, null, disabled);
                    }
                    return;
                case ListView list:
                    var items = list.TemplatedItems;
                    for (var i = 0; i < items.Count; i++)
                    {
                        var index = i;
                        var cell = items[i];
                        Action rowTap = () => list.NotifyRowTapped(index, cell);
                        if (cell is ViewCell viewCell)
                        {
                            Walk(viewCell.View, rowTap, disabled || !cell.IsEnabled);
                        }
                    }
                    return;
            }

            var isChecked = element.GetType().GetProperty("IsChecked");
            if (isChecked?.PropertyType == typeof(bool) && isChecked.CanWrite)
            {
                Add("[" + ((bool)isChecked.GetValue(element) ? "x" : " ") + "]", element,
                    () => isChecked.SetValue(element, !(bool)isChecked.GetValue(element)), disabled);
                return;
            }

            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
            {
                Walk(child, tap, disabled);
            }
            if (tap != null && length == _text.Length)
            {
                var source = element.GetType().GetProperty("Source")?.GetValue(element) as ImageSource;
                Add("( " + (source != null ? "image " + ImageName(source) : "tap") + " )", element, tap, disabled);
            }
        }

        private void Add(string text, Element element, Action tap, bool disabled, int number = -1)
        {
            text += disabled ? " (disabled)" : "";
            if (!_numbered)
            {
                _text.AppendLine("    " + text);
                return;
            }
            var line = new Line { Number = number >= 0 ? number : _lines.Count(l => l.Number > 0) + 1, Text = text, Element = element, Tap = tap, Disabled = disabled };
            _lines.Add(line);
            _text.AppendLine("[" + line.Number + "] " + text);
        }

        private static string Parenthesised(string text)
        {
            return string.IsNullOrEmpty(text) ? "" : " (" + text + ")";
        }

        private static string ImageName(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource file:
                    return file.File;
                case null:
                    return "-";
                default:
                    return source.GetType().Name;
            }
        }

        #endregion

        #region Execute

        /// <summary>
        /// Runs one typed command; returns "" when done, else what went wrong.
        /// </summary>
        public string Execute(string command)
        {
            var loop = global::Android.App.Application.MainThread;
            if (loop == null || !loop.IsRunning)
            {
                return "the app is not running";
            }
            return loop.Invoke(() => ExecuteOnMainThread(command.Trim()));
        }

        private string ExecuteOnMainThread(string command)
        {
            if (SystemScreen.Current?.Handle(command) == true)
            {
                return "";
            }
            RenderOnMainThread();
            var parts = command.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            var verb = parts.Length > 0 ? parts[0].ToLowerInvariant() : "";
            var rest = parts.Length > 1 ? parts[1] : "";

            switch (verb)
            {
                case "back":
                    if (_alerts.FirstOrDefault() is AlertArguments alert)
                    {
                        Answer(alert, false);
                    }
                    else
                    {
                        ActivityThread.Foreground?.OnBackPressed();
                    }
                    return "";
                case "alert":
                    return AnswerAlert(rest.Trim());
                case "tap":
                case "toggle":
                    return WithLine(rest, 0, (line, arg) =>
                    {
                        if (verb == "toggle" && !(line.Element is Switch) && line.Element?.GetType().GetProperty("IsChecked") == null)
                        {
                            return "line " + line.Number + " is no switch or check box";
                        }
                        if (line.Tap == null)
                        {
                            return "line " + line.Number + " cannot be tapped";
                        }
                        line.Tap();
                        return "";
                    });
                case "type":
                    return WithLine(rest, 1, (line, text) =>
                    {
                        if (!(line.Element is InputView input))
                        {
                            return "line " + line.Number + " is no entry";
                        }
                        input.Text = text;
                        return "";
                    });
                case "pick":
                    return WithLine(rest, 1, (line, choice) =>
                    {
                        if (!(line.Element is Picker picker))
                        {
                            return "line " + line.Number + " is no picker";
                        }
                        var index = int.TryParse(choice, out var i) ? i : picker.Items.IndexOf(picker.Items.FirstOrDefault(x => string.Equals(x, choice, StringComparison.OrdinalIgnoreCase)));
                        if (index < 0 || index >= picker.Items.Count)
                        {
                            return "picker has no entry " + choice;
                        }
                        picker.SelectedIndex = index;
                        return "";
                    });
                case "time":
                    return WithLine(rest, 1, (line, value) =>
                    {
                        if (!(line.Element is TimePicker picker))
                        {
                            return "line " + line.Number + " is no time picker";
                        }
                        if (!TimeSpan.TryParseExact(value, @"h\:mm", CultureInfo.InvariantCulture, out var time) || time.TotalHours >= 24)
                        {
                            return "time must be HH:MM";
                        }
                        picker.Time = time;
                        return "";
                    });
                default:
                    return "unknown command: " + command + " (tap N, type N TEXT, pick N CHOICE, toggle N, time N HH:MM, back, alert ANSWER)";
            }
        }

        /// <summary>
        /// Finds the line named by a number or by text on it (the text runs to the end, or up to the
        /// last word when the command takes an argument).
        /// </summary>
        private string WithLine(string rest, int arguments, Func<Line, string, string> action)
        {
            rest = rest.Trim();
            var split = rest.Split(' ', 2);
            string key;
            string argument = "";
            if (int.TryParse(split[0], out _))
            {
                key = split[0];
                argument = split.Length > 1 ? split[1] : "";
            }
            else if (arguments > 0 && rest.LastIndexOf(' ') > 0)
            {
                key = rest.Substring(0, rest.LastIndexOf(' '));
                argument = rest.Substring(rest.LastIndexOf(' ') + 1);
            }
            else
            {
                key = rest;
            }

            // By text: a line that is the text (besides markers) wins over one that starts with it,
            // which wins over one that contains it.
            var line = int.TryParse(key, out var number)
                ? _lines.FirstOrDefault(l => l.Number == number)
                : _lines.Where(l => l.Text.IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0)
                    .OrderBy(l => l.Text.Trim('[', ']', '(', ')', ' ').Replace(" (tap)", "").Replace(" (disabled)", "").Trim('[', ']', ' ')
                        .Equals(key, StringComparison.OrdinalIgnoreCase) ? 0 : l.Text.StartsWith(key, StringComparison.OrdinalIgnoreCase) ? 1 : 2)
                    .FirstOrDefault();
            if (line == null)
            {
                return "no line " + key;
            }
            if (line.Disabled)
            {
                return "line " + line.Number + " is disabled";
            }
            return action(line, argument);
        }

        private string AnswerAlert(string answer)
        {
            var alert = _alerts.FirstOrDefault();
            if (alert is AlertArguments args)
            {
                bool? result = Same(answer, args.Accept) ? true
                    : Same(answer, args.Cancel) ? false
                    : Same(answer, "yes") && args.Accept != null ? true
                    : Same(answer, "no") ? false
                    : Same(answer, "ok") ? args.Accept != null
                    : (bool?)null;
                if (result == null)
                {
                    return "the alert has no button " + answer;
                }
                Answer(args, result.Value);
                return "";
            }
            return "no alert is open";
        }

        private static bool Same(string a, string b)
        {
            return b != null && string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        private void Answer(AlertArguments args, bool result)
        {
            _alerts.Remove(args);
            args.SetResult(result);
        }

        #endregion

        private sealed class Line
        {
            public int Number;
            public string Text;
            public Element Element;
            public Action Tap;
            public bool Disabled;
        }
    }
}
