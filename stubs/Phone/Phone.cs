// Stand-in for the phone: the part of a Xamarin.Forms platform (Android's, here) that runs the app,
// as a library for the tests and the program of the start command. It owns the main thread and
// its timers, keeps Application.Properties in a file, answers alerts, opens addresses in a
// recorded browser, reads the bank's texts (SmsReader) and does for the pages what a renderer
// does for the code: the pages shown are platform-enabled and get their appearing and
// disappearing. Nothing is drawn: each screen that opens and each alert is printed, and the
// screen is read and driven by the texts on it (Show, Type, Tap, Pick, Back).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using EvbeRix;
using EvbeRix.Services;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.TabView;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Host
{
    public class Phone : IPlatformServices, IDeserializer, ISystemResourcesProvider
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly Thread thread;
        readonly string dataFolder;
        readonly string propertiesFile;
        readonly SmsReader sms;
        readonly List<Timer> timers = new List<Timer>();
        List<Page> shown = new List<Page>();
        Page shownMain;

        public App App { get; private set; }

        /// <summary>
        /// Alerts as "title: message", pages that appeared and addresses opened in the browser, in
        /// order; read them on the main thread.
        /// </summary>
        public List<string> Alerts { get; } = new List<string>();
        public List<Page> Screens { get; } = new List<Page>();
        public List<string> Browser { get; } = new List<string>();

        /// <param name="dataFolder">Where the app's Properties are kept between starts.</param>
        /// <param name="smsOutbox">The bank's SMS outbox file, or null for a phone without texts.</param>
        public Phone(string dataFolder, string smsOutbox)
        {
            Directory.CreateDirectory(dataFolder);
            this.dataFolder = dataFolder;
            propertiesFile = Path.Combine(dataFolder, "properties.json");
            sms = new SmsReader(smsOutbox);
            thread = new Thread(Loop) { IsBackground = true, Name = "main" };
        }

        /// <summary>
        /// Boots the phone and creates the app on its main thread, as a phone does.
        /// </summary>
        public Phone Start()
        {
            thread.Start();
            Device.PlatformServices = this;
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.RegisterSingleton<IDeserializer>(this);
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(this);
            DependencyService.RegisterSingleton<IBaseUrl>(sms);
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, OnAlert);
            sms.Start();
            Run(() =>
            {
                App = new App();
                App.PageAppearing += OnPageAppearing;
                App.SendStart();
            });
            return this;
        }

        /// <summary>
        /// The app is left: it goes to sleep and its Properties are saved; then the phone stops.
        /// </summary>
        public void Stop()
        {
            if (queue.IsAddingCompleted)
                return;
            Run(() => App.SendSleepAsync()).Wait();
            sms.Stop();
            lock (timers)
                timers.ForEach(t => t.Dispose());
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            queue.CompleteAdding();
            thread.Join();
        }

        void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new MainThreadContext(this));
            foreach (var work in queue.GetConsumingEnumerable())
            {
                try
                {
                    work();
                    Render();
                }
                catch (Exception e)
                {
                    Console.WriteLine("crash: " + e);
                }
            }
        }

        void Post(Action work)
        {
            try
            {
                queue.Add(work);
            }
            catch (InvalidOperationException)
            {
                // The phone has stopped.
            }
        }

        /// <summary>
        /// Runs the work on the main thread and waits for its result.
        /// </summary>
        public T Run<T>(Func<T> work)
        {
            if (!IsInvokeRequired)
                return work();
            if (queue.IsAddingCompleted)
                throw new InvalidOperationException("The phone has stopped.");
            var done = new TaskCompletionSource<T>();
            Post(() =>
            {
                try
                {
                    done.SetResult(work());
                }
                catch (Exception e)
                {
                    done.SetException(e);
                }
            });
            return done.Task.GetAwaiter().GetResult();
        }

        public void Run(Action work)
        {
            Run<object>(() =>
            {
                work();
                return null;
            });
        }

        /// <summary>
        /// Waits until the condition, checked on the main thread, holds; false when time runs out.
        /// </summary>
        public bool WaitFor(Func<bool> condition, double seconds = 20)
        {
            var end = DateTime.Now.AddSeconds(seconds);
            while (!Run(condition))
            {
                if (DateTime.Now > end)
                    return false;
                Thread.Sleep(50);
            }
            return true;
        }

        /// <summary>
        /// Waits until the main thread has had nothing to do and no popup has shown for a moment.
        /// </summary>
        public void Settle()
        {
            var quiet = DateTime.Now;
            var end = quiet.AddSeconds(20);
            while (DateTime.Now < end && (DateTime.Now - quiet).TotalMilliseconds < 300)
            {
                if (!Run(() => queue.Count == 0 && PopupNavigation.Instance.PopupStack.Count == 0))
                    quiet = DateTime.Now;
                Thread.Sleep(50);
            }
        }

        // What a renderer does: every page held is platform-enabled; those on screen appear and
        // those no longer on screen disappear. It runs after each piece of main-thread work.
        void Render()
        {
            var main = App?.MainPage;
            if (main == null)
                return;
            var modals = main.Navigation.ModalStack;
            // A new main page starts the screen over: the modal pages shown before are dropped.
            if (main != shownMain)
                for (var count = modals.Count; count > 0; count--)
                    main.Navigation.PopModalAsync(false);
            shownMain = main;
            foreach (var page in Enumerable.Prepend(modals, main).SelectMany(p => Pages(p, false)))
                page.IsPlatformEnabled = true;
            var onScreen = Pages(modals.Count > 0 ? modals[modals.Count - 1] : main, true).ToList();
            foreach (var page in shown.Except(onScreen))
                page.SendDisappearing();
            foreach (var page in onScreen.Except(shown))
                page.SendAppearing();
            shown = onScreen;
        }

        // The page and the pages it holds: all of them, or only those on screen.
        static IEnumerable<Page> Pages(Page page, bool onScreen)
        {
            IEnumerable<Page> inner = Enumerable.Empty<Page>();
            if (page is NavigationPage navigation)
                inner = onScreen ? new[] { navigation.CurrentPage } : navigation.Navigation.NavigationStack;
            else if (page is MasterDetailPage menu)
                inner = onScreen && !menu.IsPresented ? new[] { menu.Detail } : new[] { menu.Master, menu.Detail };
            else if (page is TabbedPage tabs)
                inner = onScreen ? new[] { tabs.CurrentPage } : tabs.Children;
            return Enumerable.Prepend(inner.Where(p => p != null).SelectMany(p => Pages(p, onScreen)), page);
        }

        void OnPageAppearing(object sender, Page page)
        {
            if (page is IPageContainer<Page> || page is MasterDetailPage)
                return;
            Screens.Add(page);
            Console.WriteLine("screen: " + page.GetType().Name + (string.IsNullOrEmpty(page.Title) ? "" : " \"" + page.Title + "\""));
        }

        void OnAlert(Page page, AlertArguments alert)
        {
            Alerts.Add(alert.Title + ": " + alert.Message);
            Console.WriteLine("alert: " + alert.Title + ": " + alert.Message + " [" + (alert.Accept ?? alert.Cancel) + "]");
            alert.SetResult(alert.Accept != null);
        }

        // ---- The screen, read and driven by its texts ----

        /// <summary>
        /// The elements on screen, topmost first: popups, the open menu, then the page.
        /// </summary>
        public IEnumerable<Element> OnScreen()
        {
            var pages = PopupNavigation.Instance.PopupStack.Reverse().Cast<Page>().Concat(shown.OfType<ContentPage>());
            return pages.SelectMany(Elements);
        }

        static IEnumerable<Element> Elements(Element element)
        {
            var children = element.LogicalChildren.AsEnumerable();
            // A tab view shows every tab's header, and the content of its selected tab only.
            if (element is SfTabItem item && item.Parent is SfTabView tabs && tabs.Items.IndexOf(item) != tabs.SelectedIndex)
                children = Enumerable.Empty<Element>();
            return Enumerable.Prepend(children.SelectMany(Elements), element);
        }

        static string TextOf(Element element)
        {
            switch (element)
            {
                case Label label:
                    return label.Text;
                case SfButton button:
                    return button.Text;
                case SfTabItem tab:
                    return tab.Title;
                case Image image:
                    return image.Source is FileImageSource file ? file.File : (image.Source as UriImageSource)?.Uri?.ToString();
                default:
                    return null;
            }
        }

        // A row of a list shows its Title.
        static string RowText(object row)
        {
            return row?.GetType().GetProperty("Title")?.GetValue(row) as string;
        }

        /// <summary>
        /// Types the text into the entry that shows the placeholder.
        /// </summary>
        public void Type(string placeholder, string text)
        {
            Run(() =>
            {
                var entry = OnScreen().OfType<Entry>().FirstOrDefault(e => e.Placeholder == placeholder)
                    ?? throw new InvalidOperationException("No entry on screen shows \"" + placeholder + "\".");
                entry.Text = text;
            });
        }

        /// <summary>
        /// Taps what shows the text: a tab, a menu row, a button, a tappable label, image or card,
        /// or a toolbar item.
        /// </summary>
        public void Tap(string text)
        {
            Run(() =>
            {
                var page = shown.OfType<TabbedPage>().SelectMany(t => t.Children).FirstOrDefault(p => p.Title == text);
                if (page != null)
                {
                    ((TabbedPage)page.Parent).CurrentPage = page;
                    return;
                }
                foreach (var element in OnScreen())
                {
                    if (element is ListView list && list.ItemsSource != null)
                    {
                        var row = list.ItemsSource.Cast<object>().FirstOrDefault(r => RowText(r) == text);
                        if (row != null)
                        {
                            list.SelectedItem = row;
                            return;
                        }
                    }
                    if (TextOf(element) != text)
                        continue;
                    if (element is SfTabItem tab && tab.Parent is SfTabView tabs && tabs.Items.IndexOf(tab) != tabs.SelectedIndex)
                    {
                        tabs.SelectedIndex = tabs.Items.IndexOf(tab);
                        return;
                    }
                    for (var e = element; e != null; e = e.Parent)
                    {
                        var tap = (e as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                        if (tap != null)
                        {
                            tap.SendTapped((View)e);
                            return;
                        }
                    }
                }
                var item = shown.SelectMany(p => p.ToolbarItems).FirstOrDefault(i => i.Text == text)
                    ?? throw new InvalidOperationException("Nothing on screen to tap shows \"" + text + "\".");
                ((IMenuItemController)item).Activate();
            });
        }

        /// <summary>
        /// Chooses the first item, in a picker on screen, that contains the text.
        /// </summary>
        public void Pick(string text)
        {
            Run(() =>
            {
                foreach (var picker in OnScreen().OfType<Picker>())
                {
                    var index = picker.Items.ToList().FindIndex(i => i.Contains(text));
                    if (index >= 0)
                    {
                        picker.SelectedIndex = index;
                        return;
                    }
                }
                throw new InvalidOperationException("No picker on screen holds \"" + text + "\".");
            });
        }

        /// <summary>
        /// The phone's back button.
        /// </summary>
        public void Back()
        {
            Run(() =>
            {
                if (App.MainPage.Navigation.ModalStack.Count > 0)
                    App.MainPage.Navigation.PopModalAsync();
                else
                    App.MainPage.SendBackButtonPressed();
            });
        }

        /// <summary>
        /// What the screen shows, a line an element.
        /// </summary>
        public string Show()
        {
            return Run(() => string.Join("\n", OnScreen().Select(Describe).Where(s => !string.IsNullOrEmpty(s))));
        }

        string Describe(Element element)
        {
            switch (element)
            {
                case Page page:
                    var tabs = shown.OfType<TabbedPage>().FirstOrDefault(t => t.Children.Contains(page));
                    return "== " + page.GetType().Name + " \"" + page.Title + "\""
                        + (tabs == null ? "" : "   tabs: " + string.Join(" | ", tabs.Children.Select(p => p.Title)))
                        + string.Concat(page.ToolbarItems.Select(i => "   (" + i.Text + ")"));
                case Entry entry:
                    return "[" + entry.Placeholder + ": " + (entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text) + "]";
                case SfButton button:
                    return string.IsNullOrEmpty(button.Text) ? null : "(" + button.Text + ")";
                case SfTabItem tab:
                    return "tab " + tab.Title + (((SfTabView)tab.Parent).Items.IndexOf(tab) == ((SfTabView)tab.Parent).SelectedIndex ? " *" : "");
                case Picker picker:
                    return "<" + picker.Title + ": " + (picker.SelectedIndex < 0 ? "" : picker.Items[picker.SelectedIndex]) + ">  " + string.Join(" | ", picker.Items);
                case ListView list:
                    return string.Join("\n", list.ItemsSource?.Cast<object>().Select(r => "- " + RowText(r)) ?? Enumerable.Empty<string>());
                case Image image:
                    return TextOf(image) == null ? null : "image " + TextOf(image);
                case Label label:
                    return label.TextColor == Color.Red ? label.Text + " (red)" : label.Text;
                default:
                    return null;
            }
        }

        // ---- IPlatformServices: what the app calls of the platform ----

        public bool IsInvokeRequired => Thread.CurrentThread != thread;

        public string RuntimePlatform => Device.Android;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action)
        {
            Post(action);
        }

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies().Append(typeof(Xamarin.Forms.Xaml.Extensions).Assembly).Distinct().ToArray();
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro:
                    return 10;
                case NamedSize.Small:
                    return 12;
                case NamedSize.Medium:
                    return 16;
                case NamedSize.Large:
                    return 20;
                default:
                    return 14;
            }
        }

        /// <summary>
        /// The phone's browser: the address is recorded and printed.
        /// </summary>
        public void OpenUriAction(Uri uri)
        {
            Browser.Add(uri.ToString());
            Console.WriteLine("browser: " + uri);
        }

        /// <summary>
        /// Runs the callback on the main thread after each interval until it returns false.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => Post(() =>
            {
                if (callback())
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                else
                    lock (timers)
                        timers.Remove(timer);
            }), null, interval, Timeout.InfiniteTimeSpan);
            lock (timers)
                timers.Add(timer);
        }

        public Ticker CreateTicker() => throw new NotSupportedException();
        public string GetHash(string input) => throw new NotSupportedException();
        public string GetMD5Hash(string input) => throw new NotSupportedException();
        public Color GetNamedColor(string name) => throw new NotSupportedException();
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
        public IIsolatedStorageFile GetUserStoreForApplication() => new AppStorage(Path.Combine(dataFolder, "storage"));
        public void QuitApplication() => throw new NotSupportedException();
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => throw new NotSupportedException();

        // ---- IDeserializer: Application.Properties, kept in a file ----

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            IDictionary<string, object> properties = File.Exists(propertiesFile)
                ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(propertiesFile))
                : new Dictionary<string, object>();
            return Task.FromResult(properties);
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            File.WriteAllText(propertiesFile, JsonConvert.SerializeObject(properties, Formatting.Indented));
            return Task.CompletedTask;
        }

        public IResourceDictionary GetSystemResources()
        {
            return new ResourceDictionary();
        }

        // The app's own storage (the image cache keeps its files there), a folder of the phone.
        class AppStorage : IIsolatedStorageFile
        {
            readonly string root;

            public AppStorage(string root)
            {
                this.root = root;
                Directory.CreateDirectory(root);
            }

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Path.Combine(root, path)));
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Path.Combine(root, path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Path.Combine(root, path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult<DateTimeOffset>(File.GetLastWriteTime(Path.Combine(root, path)));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Path.Combine(root, path), mode, access, share));
        }

        // Continuations of awaits made on the main thread come back to it, as on a phone.
        class MainThreadContext : SynchronizationContext
        {
            readonly Phone phone;

            public MainThreadContext(Phone phone)
            {
                this.phone = phone;
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                phone.Post(() => d(state));
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                phone.Run(() => d(state));
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }
        }
    }
}
