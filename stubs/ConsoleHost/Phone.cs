// Stand-in for the phone that the app runs on: the platform services Xamarin.Forms needs, a main
// loop, the screen printed as text and the commands a person would give by touch. Program.cs feeds
// it standard input; tests drive it the same way.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ConsoleHost
{
    public class Phone : SynchronizationContext, IPlatformServices, ISystemResourcesProvider, IDeserializer, IUserDialogs
    {
        static readonly object AlertSubscriber = new object();
        readonly BlockingCollection<(SendOrPostCallback callback, object state)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
        readonly TextWriter output;
        readonly string propertiesPath;
        readonly Thread mainThread = Thread.CurrentThread;
        int running;
        List<Page> shown = new List<Page>();
        Page mainPage;
        Application app;

        public bool LoadingShown { get; private set; }

        public Phone(TextWriter output, string propertiesPath)
        {
            this.output = output;
            this.propertiesPath = propertiesPath;
        }

        /// <summary>Starts the app, then runs one command a line until quit or the end of input.</summary>
        public void Run(TextReader input)
        {
            Start();
            string line;
            while ((line = input.ReadLine()) != null && Command(line)) { }
        }

        public void Start()
        {
            SetSynchronizationContext(this);
            Device.PlatformServices = this;
            Device.Info = new PhoneInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(this);
            DependencyService.RegisterSingleton<IDeserializer>(this);
            UserDialogs.Instance = this;
            MessagingCenter.Unsubscribe<Page, AlertArguments>(AlertSubscriber, Page.AlertSignalName);
            MessagingCenter.Subscribe<Page, AlertArguments>(AlertSubscriber, Page.AlertSignalName, (page, alert) =>
            {
                var buttons = new[] { alert.Accept, alert.Cancel }.Where(b => b != null);
                output.WriteLine($"ALERT {alert.Title}: {alert.Message} [{string.Join(", ", buttons)}]");
                // Every alert is printed and answered at once with true, the accept choice, where
                // a device waits for the person to pick a button.
                alert.SetResult(true);
            });
            app = new App2.App();
            mainPage = app.MainPage;
            app.SendStart();
            ShowChanges();
            Print();
            Settle();
            Print();
        }

        /// <summary>Runs one command, waits until the app has finished with it and prints the screen; false on quit.</summary>
        public bool Command(string line)
        {
            output.WriteLine("> " + line);
            var words = line.Trim().Split(' ', 2);
            var rest = words.Length > 1 ? words[1].Trim() : "";
            string Last(out string first)
            {
                var at = rest.LastIndexOf(' ');
                first = at < 0 ? rest : rest.Substring(0, at);
                return at < 0 ? "" : rest.Substring(at + 1);
            }
            try
            {
                switch (words[0])
                {
                    case "type":
                        var typed = rest.Split(' ', 2);
                        var entry = Find<InputView>(typed[0], v => Named(v, typed[0]));
                        if (entry != null) entry.Text = typed.Length > 1 ? typed[1] : "";
                        break;
                    case "click":
                        var button = Find<View>(rest, v => (v is Button b && (Named(b, rest) || b.Text == rest)) || (v is ImageButton i && (Named(i, rest) || Image(i.Source) == rest)));
                        if (button != null && !button.IsEnabled) output.WriteLine(rest + " is disabled");
                        else if (button is Button b) b.SendClicked();
                        else (button as ImageButton)?.SendClicked();
                        break;
                    case "tap":
                        var view = Find<View>(rest, v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(g => Named(g, rest))
                            || (v.GestureRecognizers.OfType<TapGestureRecognizer>().Any() && (Named(v, rest) || Texts(v).Contains(rest))));
                        view?.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(view);
                        break;
                    case "select":
                        var row = int.Parse(Last(out var listName));
                        Find<ListView>(listName, l => Named(l, listName))?.NotifyRowTapped(row, null);
                        break;
                    case "refresh":
                        Find<ListView>(rest, l => Named(l, rest))?.BeginRefresh();
                        break;
                    case "pick":
                        var index = int.Parse(Last(out var pickerName));
                        var picker = Find<Picker>(pickerName, p => Named(p, pickerName) || p.Title == pickerName);
                        if (picker != null) picker.SelectedIndex = index;
                        break;
                    case "date":
                        var date = DateTime.ParseExact(Last(out var dateName), "yyyy-MM-dd", null);
                        var datePicker = Find<DatePicker>(dateName, p => Named(p, dateName));
                        if (datePicker != null) datePicker.Date = date;
                        break;
                    case "toolbar":
                        var item = shown.SelectMany(p => p.ToolbarItems).FirstOrDefault(t => Named(t, rest) || t.Text == rest || Image(t.IconImageSource) == rest);
                        if (item == null) output.WriteLine("nothing on screen is called " + rest);
                        ((IMenuItemController)item)?.Activate();
                        break;
                    case "tab":
                        var tabbed = shown.OfType<TabbedPage>().LastOrDefault();
                        var tab = tabbed?.Children.FirstOrDefault(c => c.Title == rest);
                        if (tab == null) output.WriteLine("no tab " + rest);
                        else tabbed.CurrentPage = tab;
                        break;
                    case "menu":
                        var menu = shown.OfType<MasterDetailPage>().LastOrDefault()?.Master;
                        var list = menu == null ? null : Views(menu).OfType<ListView>().FirstOrDefault();
                        var cells = list == null ? new List<Cell>() : list.TemplatedItems.ToList();
                        var found = cells.FindIndex(c => Texts(c).Contains(rest));
                        if (found < 0) output.WriteLine("no menu item " + rest);
                        else list.NotifyRowTapped(found, null);
                        break;
                    case "back":
                        if (!shown[0].SendBackButtonPressed() && app.NavigationProxy.ModalStack.Count > 0)
                            app.NavigationProxy.PopModalAsync();
                        break;
                    case "show":
                        break;
                    case "quit":
                        app.SendSleep();
                        Settle();
                        return false;
                    default:
                        output.WriteLine("commands: type NAME TEXT, click NAME|TEXT, tap NAME|TEXT, select LIST INDEX, refresh LIST, pick PICKER INDEX, date PICKER yyyy-MM-dd, toolbar NAME|TEXT|IMAGE, tab TITLE, menu TITLE, back, show, quit");
                        break;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentOutOfRangeException)
            {
                output.WriteLine("cannot do that: " + e.Message);
            }
            Settle();
            Print();
            return true;
        }

        T Find<T>(string name, Func<T, bool> match) where T : Element
        {
            var found = shown.OfType<ContentPage>().SelectMany(Views).OfType<T>().FirstOrDefault(v => (!(v is VisualElement e) || IsShown(e)) && match(v));
            if (found == null) output.WriteLine("nothing on screen is called " + name);
            return found;
        }

        // The x:Name fields of the pages on screen.
        string Name(Element element) => shown.Select(p => p.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
            .FirstOrDefault(f => ReferenceEquals(f.GetValue(p), element))?.Name).FirstOrDefault(n => n != null);

        bool Named(Element element, string name) => Name(element) == name;

        static string Image(ImageSource source) => (source as FileImageSource)?.File;

        static IEnumerable<Element> Views(Element element)
        {
            yield return element;
            if (element is ListView)
                yield break;
            foreach (var child in element.LogicalChildren.SelectMany(Views))
                yield return child;
        }

        static List<string> Texts(Element element) => Views(element is ViewCell cell ? cell.View : element).OfType<Label>()
            .Select(l => l.Text).Where(t => !string.IsNullOrEmpty(t)).ToList();

        // Runs the app's work until no handler is still running, then sends appearing and
        // disappearing as the screen changes, until nothing changes.
        void Settle()
        {
            do
            {
                var deadline = DateTime.UtcNow.AddSeconds(60);
                while (DateTime.UtcNow < deadline)
                {
                    if (queue.TryTake(out var work, running > 0 ? 100 : 0))
                        Execute(work);
                    else if (Volatile.Read(ref running) == 0)
                        break;
                }
            } while (ShowChanges());
        }

        bool ShowChanges()
        {
            if (app.MainPage != mainPage)
            {
                mainPage = app.MainPage;
                while (app.NavigationProxy.ModalStack.Count > 0)
                    app.NavigationProxy.PopModalAsync(false);
            }
            var now = new List<Page>();
            AddShown(app.NavigationProxy.ModalStack.LastOrDefault() ?? app.MainPage, now);
            var gone = shown.Except(now).ToList();
            var come = now.Except(shown).ToList();
            shown = now;
            gone.ForEach(p => p.SendDisappearing());
            come.ForEach(p => p.IsPlatformEnabled = true);
            come.ForEach(p => p.SendAppearing());
            return gone.Count + come.Count > 0;
        }

        void Execute((SendOrPostCallback callback, object state) work)
        {
            try
            {
                work.callback(work.state);
            }
            catch (Exception e)
            {
                output.WriteLine("APP ERROR: " + e.GetBaseException().Message);
            }
        }

        static void AddShown(Page page, List<Page> pages)
        {
            if (page == null)
                return;
            pages.Add(page);
            if (page is NavigationPage navigation)
                AddShown(navigation.CurrentPage, pages);
            else if (page is TabbedPage tabbed)
                AddShown(tabbed.CurrentPage, pages);
            else if (page is MasterDetailPage master)
            {
                if (master.IsPresented)
                    AddShown(master.Master, pages);
                AddShown(master.Detail, pages);
            }
        }

        void Print()
        {
            var leaf = shown.OfType<ContentPage>().LastOrDefault();
            output.WriteLine($"== {leaf?.Title} ==");
            if (LoadingShown)
                output.WriteLine("[Loading...]");
            foreach (var tabbed in shown.OfType<TabbedPage>())
                output.WriteLine($"tabs of {tabbed.Title}: " + string.Join(" | ", tabbed.Children.Select(c => c == tabbed.CurrentPage ? $"[{c.Title}]" : c.Title)));
            var items = shown.SelectMany(p => p.ToolbarItems).ToList();
            if (items.Count > 0)
                output.WriteLine("toolbar: " + string.Join(" ", items.Select(t => "[" + string.Join(" ", new[] { Name(t), t.Text, Image(t.IconImageSource) }.Where(s => !string.IsNullOrEmpty(s)).Distinct()) + "]")));
            foreach (var page in shown.OfType<ContentPage>())
                foreach (var element in Views(page).Skip(1))
                    PrintView(element);
        }

        void PrintView(Element element)
        {
            if (element is VisualElement visual && !IsShown(visual))
                return;
            var name = Name(element);
            var tap = (element as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
            if (tap != null)
                output.WriteLine($"(tap {Name(tap) ?? name ?? string.Join(" ", Texts(element))})");
            switch (element)
            {
                case Image image:
                    output.WriteLine($"({Image(image.Source)})");
                    break;
                case Label label when !string.IsNullOrEmpty(label.Text):
                    output.WriteLine(label.Text);
                    break;
                case InputView input:
                    output.WriteLine($"[{name ?? (input as Entry)?.Placeholder}: {input.Text}]");
                    break;
                case Button button:
                    output.WriteLine($"<{button.Text}>" + (button.IsEnabled ? "" : " (disabled)"));
                    break;
                case ImageButton image:
                    output.WriteLine($"<{name ?? Image(image.Source)}>");
                    break;
                case Picker picker:
                    output.WriteLine($"{name} ({picker.Title}): " + string.Join(" | ", picker.Items.Select((t, i) => i == picker.SelectedIndex ? $"[{i} {t}]" : $"{i} {t}")));
                    break;
                case DatePicker date:
                    output.WriteLine($"{name}: {date.Date:yyyy-MM-dd}");
                    break;
                case ListView list:
                    output.WriteLine($"{name}:" + (list.IsRefreshing ? " (refreshing)" : ""));
                    var cells = list.TemplatedItems.ToList();
                    for (int i = 0; i < cells.Count; i++)
                        output.WriteLine($"  {i}: " + string.Join(" ", Texts(cells[i])));
                    break;
            }
        }

        static bool IsShown(VisualElement element)
        {
            for (Element e = element; e != null; e = e.Parent)
                if (e is VisualElement v && !v.IsVisible)
                    return false;
            return true;
        }

        // SynchronizationContext: the app's main thread.
        public override void Post(SendOrPostCallback d, object state) => queue.Add((d, state));
        public override void Send(SendOrPostCallback d, object state) => d(state);
        public override void OperationStarted() => Interlocked.Increment(ref running);
        public override void OperationCompleted() => Interlocked.Decrement(ref running);
        /// <summary>
        /// Returns this same context, where the base SynchronizationContext returns a new instance.
        /// </summary>
        public override SynchronizationContext CreateCopy() => this;

        // IPlatformServices
        public bool IsInvokeRequired => Thread.CurrentThread != mainThread;
        /// <summary>
        /// Fixed to "Console", so code comparing Device.RuntimePlatform with Device.Android or
        /// Device.iOS takes neither branch.
        /// </summary>
        public string RuntimePlatform => "Console";
        /// <summary>
        /// Always Light, whatever a device's theme setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public void BeginInvokeOnMainThread(Action action) => Post(_ => action(), null);
        public Ticker CreateTicker() => new PhoneTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
        /// <summary>
        /// Every NamedSize gives 14, unlike Android and iOS, which give each named size its own
        /// value.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
        public Color GetNamedColor(string name) => Color.Default;
        /// <summary>
        /// Throws where a device fetches the stream over the network.
        /// </summary>
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
        /// <summary>
        /// Throws where a device returns the app's isolated storage.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
        public void OpenUriAction(Uri uri) => output.WriteLine("OPEN " + uri);
        public void QuitApplication() { }
        /// <summary>
        /// Every view measures 100 by 20 whatever its content or constraints, where a device
        /// measures the native control.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 20));
        public void StartTimer(TimeSpan interval, Func<bool> callback) =>
            Task.Delay(interval).ContinueWith(_ => Post(__ => { if (callback()) StartTimer(interval, callback); }, null));

        // ISystemResourcesProvider
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();

        // IDeserializer: Application.Properties kept in a JSON file.
        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            IDictionary<string, object> properties = new Dictionary<string, object>();
            if (File.Exists(propertiesPath))
                foreach (var pair in JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(propertiesPath)))
                    properties[pair.Key] = pair.Value;
            return Task.FromResult(properties);
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            // Each value is saved through ToString and read back as a string, so a number or bool
            // stored in Application.Properties comes back as text on the next start; the
            // Xamarin.Forms store keeps those types.
            File.WriteAllText(propertiesPath, JsonSerializer.Serialize(properties.ToDictionary(p => p.Key, p => p.Value?.ToString())));
            return Task.CompletedTask;
        }

        // IUserDialogs
        public void ShowLoading(string title = null)
        {
            // The title argument is ignored and "[Loading...]" is always printed, where
            // Acr.UserDialogs shows the given title.
            LoadingShown = true;
            output.WriteLine("[Loading...]");
        }

        public void HideLoading() => LoadingShown = false;

        class PhoneInfo : DeviceInfo
        {
            /// <summary>
            /// A fixed 1080 by 1920 screen at scale 3, where a device reports its own.
            /// </summary>
            public override Size PixelScreenSize => new Size(1080, 1920);
            public override Size ScaledScreenSize => new Size(360, 640);
            public override double ScalingFactor => 3;
        }

        class PhoneTicker : Ticker
        {
            /// <summary>
            /// Empty, so the ticker never fires and Ticker-driven animations do not advance, unlike
            /// a device ticker, which fires each frame.
            /// </summary>
            protected override void EnableTimer() { }
            protected override void DisableTimer() { }
        }
    }
}
