// Stand-in for Rg.Plugins.Popup's popup stack (PopupNavigation, Popup.Init/SendBackPressed, the INavigation extensions).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        /// <summary>
        /// Starts an empty popup stack for the activity.
        /// </summary>
        public static void Init(Android.Content.Context context)
        {
            // The context is not used, and each call replaces the popup stack with a new, empty
            // one.
            PopupNavigation.Instance = new PopupNavigationImpl();
        }

        /// <summary>
        /// Hardware back: the top popup handles it or is popped; with no popup the given handler runs.
        /// </summary>
        public static void SendBackPressed(Action backPressedHandler)
        {
            var stack = PopupNavigation.Instance.PopupStack;
            if (stack.Count > 0)
            {
                if (!stack[stack.Count - 1].SendBackButtonPressed())
                {
                    PopupNavigation.Instance.PopAsync();
                }
                return;
            }
            // The library returns whether a popup took the press and skips a null handler. This
            // stub returns nothing and calls the handler without a null check.
            backPressedHandler();
        }
    }
}

namespace Rg.Plugins.Popup.Services
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }

        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
        Task PopAllAsync(bool animate = true);
        Task RemovePageAsync(PopupPage page, bool animate = true);
    }

    public static class PopupNavigation
    {
        private static IPopupNavigation _instance;

        public static IPopupNavigation Instance
        {
            get => _instance ?? (_instance = new PopupNavigationImpl());
            internal set => _instance = value;
        }
    }

    /// <summary>
    /// The popup stack over Application.Current.MainPage. Push sets the popup's Parent (so its
    /// Navigation reaches the main page's stack) and raises Appearing; pop raises Disappearing and
    /// clears Parent. Work runs on the main thread.
    /// </summary>
    internal sealed class PopupNavigationImpl : IPopupNavigation
    {
        private readonly List<PopupPage> _stack = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack => _stack.ToList();

        /// <summary>
        /// This stub ignores animate: a page is added and shown at once, with none of the library's
        /// animations. The same holds for every pop and remove below.
        /// </summary>
        public Task PushAsync(PopupPage page, bool animate = true)
        {
            return OnMainThread(() =>
            {
                if (_stack.Contains(page))
                {
                    throw new InvalidOperationException("The page has been pushed already. Pop or remove the page before to push it again");
                }
                var mainPage = Application.Current.MainPage;
                _stack.Add(page);
                page.Parent = mainPage;
                page.NavigationProxy.Inner = mainPage.NavigationProxy;
                page.SendAppearing();
            });
        }

        public Task PopAsync(bool animate = true)
        {
            return OnMainThread(() =>
            {
                if (_stack.Count == 0)
                {
                    throw new IndexOutOfRangeException("No Page in PopupStack");
                }
                Remove(_stack[_stack.Count - 1]);
            });
        }

        public Task PopAllAsync(bool animate = true)
        {
            return OnMainThread(() =>
            {
                if (_stack.Count == 0)
                {
                    throw new IndexOutOfRangeException("No Page in PopupStack");
                }
                while (_stack.Count > 0)
                {
                    Remove(_stack[_stack.Count - 1]);
                }
            });
        }

        public Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            return OnMainThread(() =>
            {
                if (!_stack.Contains(page))
                {
                    throw new InvalidOperationException("The page has not been pushed yet or has been removed already");
                }
                Remove(page);
            });
        }

        private void Remove(PopupPage page)
        {
            _stack.Remove(page);
            page.SendDisappearing();
            page.Parent = null;
        }

        private static Task OnMainThread(Action action)
        {
            if (Device.IsInvokeRequired)
            {
                return Device.InvokeOnMainThreadAsync(action);
            }
            try
            {
                action();
                return Task.CompletedTask;
            }
            catch (Exception e)
            {
                return Task.FromException(e);
            }
        }
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtension
    {
        public static Task PushPopupAsync(this INavigation sender, PopupPage page, bool animate = true)
        {
            return PopupNavigation.Instance.PushAsync(page, animate);
        }

        public static Task PopPopupAsync(this INavigation sender, bool animate = true)
        {
            return PopupNavigation.Instance.PopAsync(animate);
        }

        public static Task PopAllPopupAsync(this INavigation sender, bool animate = true)
        {
            return PopupNavigation.Instance.PopAllAsync(animate);
        }
    }
}
