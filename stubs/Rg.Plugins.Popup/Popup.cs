// Stand-in for Rg.Plugins.Popup, which no registry serves here: a page shown above the app's
// pages, and the stack of shown popups. Pushes and pops may come from any thread; the page
// appears and disappears on the main thread, in the order they were asked for.
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
    }
}

namespace Rg.Plugins.Popup.Services
{
    public class PopupNavigation
    {
        public static PopupNavigation Instance { get; } = new PopupNavigation();

        readonly List<PopupPage> stack = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack
        {
            get { lock (stack) return stack.ToArray(); }
        }

        public Task PushAsync(PopupPage page, bool animate = true)
        {
            lock (stack)
                stack.Add(page);
            return Device.InvokeOnMainThreadAsync(() =>
            {
                page.Parent = Application.Current;
                page.IsPlatformEnabled = true;
                page.SendAppearing();
            });
        }

        public Task PopAsync(bool animate = true)
        {
            PopupPage page;
            lock (stack)
            {
                if (stack.Count == 0)
                    return Task.FromException(new System.IndexOutOfRangeException("No page in the popup stack."));
                page = stack[stack.Count - 1];
                stack.RemoveAt(stack.Count - 1);
            }
            return Device.InvokeOnMainThreadAsync(() =>
            {
                page.SendDisappearing();
                page.Parent = null;
            });
        }
    }
}
