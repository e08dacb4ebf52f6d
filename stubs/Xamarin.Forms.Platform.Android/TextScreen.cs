// Stand-in for the phone's screen and touch (part of the Xamarin.Forms Android platform
// stand-in): after each command it prints the shown page and its visible controls; alerts are
// printed as they appear and answered with their button. It also does what the platform's
// renderers do for the pages: sends Appearing and Disappearing, enables the platform on each
// shown page, creates the registered renderers, and loads the WebView.
//
// Commands, one a line: tap NAME|TEXT, type NAME TEXT, unfocus NAME, pick NAME ITEM,
// slide NAME VALUE, date NAME YYYY-MM-DD, row N, tab TITLE, toolbar TEXT, back, pause, play,
// wait SECONDS, show, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public static class TextScreen
    {
        static readonly object output = new object();
        static readonly PropertyInfo isPlatformEnabled = typeof(VisualElement).GetProperty("IsPlatformEnabled", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
        static readonly BindablePropertyKey isFocusedKey = (BindablePropertyKey)typeof(VisualElement).GetField("IsFocusedPropertyKey", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(null);
        static readonly ConditionalWeakTable<Element, IVisualElementRenderer> renderers = new ConditionalWeakTable<Element, IVisualElementRenderer>();
        static readonly ConditionalWeakTable<WebView, WebViewLoader> webViews = new ConditionalWeakTable<WebView, WebViewLoader>();
        static List<Page> shown = new List<Page>();
        static readonly Dictionary<Page, List<IVisualElementRenderer>> rendered = new Dictionary<Page, List<IVisualElementRenderer>>();
        static Application application;
        static readonly ManualResetEventSlim quit = new ManualResetEventSlim();

        public static TextWriter Out { get; set; } = Console.Out;

        public static void Write(string line)
        {
            lock (output)
            {
                Out.WriteLine(line);
                Out.Flush();
            }
        }

        public static void Quit() => quit.Set();

        internal static void Show(Application app)
        {
            application = app;
            MessagingCenter.Subscribe<Page, AlertArguments>(app, "Xamarin.SendAlert", (page, args) =>
            {
                Write("alert: " + args.Title + " | " + args.Message + " | [" + (args.Accept ?? args.Cancel) + "]");
                // Each alert is answered at once, as if the printed button were tapped: true when
                // it has an accept button, false when it has only a cancel button. On a phone the
                // dialog waits for the user.
                args.SetResult(args.Accept != null);
            });
            global::Android.App.Launcher.AllFinished += () => { Write("(the app is closed)"); Quit(); };
            UiThread.AfterWork += Sync;
            Sync();
        }

        /// <summary>
        /// Reads commands until quit or the end of input, printing the screen after each.
        /// </summary>
        public static void Run(TextReader input)
        {
            Thread.Sleep(500);
            Print();
            var reader = new Thread(() =>
            {
                string line;
                while (!quit.IsSet && (line = input.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line.Length == 0 || line.StartsWith("#")) continue;
                    Write("> " + line);
                    try
                    {
                        if (Execute(line)) Print();
                    }
                    catch (Exception e)
                    {
                        Write("error: " + (e.InnerException ?? e).Message);
                    }
                }
                Quit();
            }) { IsBackground = true };
            reader.Start();
            quit.Wait();
        }

        static bool Execute(string line)
        {
            string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string verb = words[0].ToLowerInvariant();
            string rest = words.Length > 1 ? words[1] : "";
            (string name, string value) = Split(rest);

            switch (verb)
            {
                case "quit":
                    Quit();
                    return false;
                case "wait":
                    Thread.Sleep(TimeSpan.FromSeconds(double.Parse(rest, CultureInfo.InvariantCulture)));
                    return true;
                case "show":
                    return true;
            }

            UiThread.Main.Invoke(() =>
            {
                switch (verb)
                {
                    case "tap":
                        Element target = Visible().FirstOrDefault(e => (e is Button || e is ImageButton) && Matches(e, rest)) ?? throw new ArgumentException("no button " + rest);
                        if (target is Button button) button.SendClicked(); else ((ImageButton)target).SendClicked();
                        break;
                    case "type":
                        Entry typed = Find<Entry>(name);
                        // The whole text is set in one step, so TextChanged fires once. Typing on
                        // a phone changes the text key by key and raises it for each change.
                        typed.Text = typed.IsEnabled ? value : throw new ArgumentException("entry " + name + " is disabled");
                        break;
                    case "unfocus":
                        // The entry is marked focused and then unfocused, so Focused and then
                        // Unfocused are raised even when it had no focus before. On a phone, focus
                        // moves only by touch or keyboard.
                        Entry entry = Find<Entry>(name);
                        ((IVisualElementController)entry).SetValueFromRenderer(isFocusedKey, true);
                        ((IVisualElementController)entry).SetValueFromRenderer(isFocusedKey, false);
                        break;
                    case "pick":
                        Picker picker = Find<Picker>(name);
                        int index = Enumerable.Range(0, picker.Items.Count).FirstOrDefault(i => picker.Items[i] == value, -1);
                        picker.SelectedIndex = index >= 0 ? index : throw new ArgumentException("no item " + value);
                        break;
                    case "slide":
                        Find<Slider>(name).Value = double.Parse(value, CultureInfo.InvariantCulture);
                        break;
                    case "date":
                        Find<DatePicker>(name).Date = DateTime.ParseExact(value, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                        break;
                    case "row":
                        ListView list = Visible().OfType<ListView>().First();
                        int row = int.Parse(rest, CultureInfo.InvariantCulture);
                        // The tapped cell is passed as null, while the Android list renderer
                        // passes the cell it shows for that row.
                        list.NotifyRowTapped(row, null);
                        break;
                    case "tab":
                        TabbedPage tabs = shown.OfType<TabbedPage>().LastOrDefault() ?? throw new ArgumentException("no tabs");
                        tabs.CurrentPage = tabs.Children.FirstOrDefault(p => p.Title == rest) ?? throw new ArgumentException("no tab " + rest);
                        break;
                    case "toolbar":
                        ToolbarItem item = shown.SelectMany(p => p.ToolbarItems).FirstOrDefault(t => t.Text == rest) ?? throw new ArgumentException("no toolbar item " + rest);
                        ((IMenuItemController)item).Activate();
                        break;
                    case "back":
                        ((global::Android.App.Activity)global::Android.App.Launcher.Current).OnBackPressed();
                        break;
                    case "pause":
                    case "play":
                        var video = Renderers().Select(r => r.View).OfType<global::Android.Widget.VideoView>().FirstOrDefault()
                            ?? throw new ArgumentException("no video");
                        if (verb == "pause") video.Pause(); else video.Start();
                        break;
                    default:
                        throw new ArgumentException("unknown command " + verb);
                }
            });
            // A fixed 600 ms pause lets timers, posted work and awaited continuations started by
            // the command run before the screen is printed. A slower reaction shows only on a
            // later show or command.
            Thread.Sleep(600);
            return true;
        }

        static (string, string) Split(string rest)
        {
            string[] parts = rest.Split(' ', 2);
            return (parts[0], parts.Length > 1 ? parts[1] : "");
        }

        static T Find<T>(string name) where T : Element
        {
            return Visible().OfType<T>().FirstOrDefault(e => NameOf(e) == name) ?? throw new ArgumentException("no " + typeof(T).Name.ToLowerInvariant() + " " + name);
        }

        static bool Matches(Element e, string text)
        {
            return NameOf(e) == text || (e as Button)?.Text == text || FileOf((e as ImageButton)?.Source) == text;
        }

        /// <summary>
        /// The pages on screen: the top modal page or the main page, then each container's
        /// current page; a navigation page shows the top of its stack, as its renderer does.
        /// </summary>
        static List<Page> ShownPages()
        {
            var pages = new List<Page>();
            Page page = application?.MainPage;
            if (page == null) return pages;
            IReadOnlyList<Page> modals = page.Navigation.ModalStack;
            if (modals.Count > 0) page = modals[modals.Count - 1];
            while (page != null)
            {
                pages.Add(page);
                page = page is NavigationPage nav ? nav.Navigation.NavigationStack.LastOrDefault() : (page as IPageContainer<Page>)?.CurrentPage;
            }
            return pages;
        }

        /// <summary>
        /// Runs after every UI work item through AfterWork, rather than when renderers attach and
        /// detach as on Android. So Appearing and Disappearing come only once the work item that
        /// changed the pages has finished.
        /// </summary>
        static void Sync()
        {
            if (application == null) return;
            List<Page> now = ShownPages();
            foreach (Page gone in shown.Where(p => !now.Contains(p)).Reverse())
                gone.SendDisappearing();
            foreach (Page page in now)
            {
                isPlatformEnabled.SetValue(page, true);
                if (!shown.Contains(page)) page.SendAppearing();
            }
            shown = now;

            Page leaf = now.LastOrDefault();
            if (leaf != null)
            {
                foreach (Element element in Descendants(leaf))
                {
                    isPlatformEnabled.SetValue(element, true);
                    if (element is WebView web && !webViews.TryGetValue(web, out _))
                        webViews.Add(web, new WebViewLoader(web));
                    else if (!renderers.TryGetValue(element, out _))
                    {
                        Type handler = Registrar.Registered.GetHandlerType(element.GetType());
                        if (handler != null && typeof(IVisualElementRenderer).IsAssignableFrom(handler))
                        {
                            // Renderers get Forms.Context and their element only; they are never
                            // measured, laid out or attached to a window, so only their Control
                            // and element handling take effect.
                            var renderer = (IVisualElementRenderer)Activator.CreateInstance(handler, Forms.Context);
                            renderers.Add(element, renderer);
                            if (!rendered.TryGetValue(leaf, out List<IVisualElementRenderer> onPage))
                                rendered[leaf] = onPage = new List<IVisualElementRenderer>();
                            onPage.Add(renderer);
                            renderer.SetElement((VisualElement)element);
                        }
                    }
                }
            }

            // A page that has left every navigation and modal stack gives up its renderers.
            foreach (Page page in rendered.Keys.Where(p => !InAnyStack(p)).ToList())
            {
                rendered[page].ForEach(r => r.Dispose());
                rendered.Remove(page);
            }
        }

        static bool InAnyStack(Page page)
        {
            Page main = application.MainPage;
            return AllPages(main).Concat(main.Navigation.ModalStack.SelectMany(AllPages)).Contains(page);
        }

        static IEnumerable<Page> AllPages(Page page)
        {
            yield return page;
            IEnumerable<Page> children = page is NavigationPage nav ? nav.Navigation.NavigationStack
                : page is TabbedPage tabs ? tabs.Children : Enumerable.Empty<Page>();
            foreach (Page child in children.SelectMany(AllPages))
                yield return child;
        }

        static IEnumerable<IVisualElementRenderer> Renderers()
        {
            Page leaf = shown.LastOrDefault();
            return leaf != null && rendered.TryGetValue(leaf, out List<IVisualElementRenderer> onPage) ? onPage : Enumerable.Empty<IVisualElementRenderer>();
        }

        static IEnumerable<Element> Descendants(Element element)
        {
            IEnumerable<Element> children = ((IElementController)element).LogicalChildren;
            if (element is ListView list && list.Header is Element header)
                children = new[] { header }.Concat(children);
            foreach (Element child in children)
            {
                // Invisible elements and everything under them are skipped, so commands cannot
                // reach what the phone would not show.
                if (child is VisualElement v && !v.IsVisible) continue;
                yield return child;
                foreach (Element below in Descendants(child))
                    yield return below;
            }
        }

        static IEnumerable<Element> Visible()
        {
            Page leaf = shown.LastOrDefault();
            return leaf == null ? Enumerable.Empty<Element>() : Descendants(leaf);
        }

        static string NameOf(Element element)
        {
            foreach (Page page in shown)
                foreach (FieldInfo field in page.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
                    if (typeof(Element).IsAssignableFrom(field.FieldType) && ReferenceEquals(field.GetValue(page), element))
                        return field.Name;
            return null;
        }

        static string FileOf(ImageSource source) => (source as FileImageSource)?.File;

        public static void Print()
        {
            UiThread.Main.Invoke(() =>
            {
                var lines = new List<string>();
                for (int i = 0; i < shown.Count; i++)
                {
                    Page page = shown[i];
                    if (page is NavigationPage) continue;
                    bool modal = application.MainPage.Navigation.ModalStack.Contains(page);
                    lines.Add("== " + (modal ? "modal " : "") + page.GetType().Name + (string.IsNullOrEmpty(page.Title) ? "" : " \"" + page.Title + "\""));
                    if (page is TabbedPage tabs)
                        lines.Add("tabs: " + string.Join(" | ", tabs.Children.Select(c => (c == tabs.CurrentPage ? "*" : "") + c.Title + " [" + FileOf(c.IconImageSource) + "]")));
                    foreach (ToolbarItem item in page.ToolbarItems)
                        lines.Add("toolbar \"" + item.Text + "\" [" + FileOf(item.IconImageSource) + "]");
                }
                foreach (Element element in Visible())
                {
                    string line = Describe(element);
                    if (line != null) lines.Add(line);
                }
                Write(string.Join(Environment.NewLine, lines));
            });
        }

        static string Describe(Element e)
        {
            string name = NameOf(e);
            string n = name == null ? "" : " " + name;
            switch (e)
            {
                case Label label:
                    return "label" + n + " \"" + label.Text + "\"";
                case Entry entry:
                    return "entry" + n + " \"" + (entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text) + "\"" + (entry.IsEnabled ? "" : " (disabled)");
                case Button button:
                    // Text drawn in a transparent color is left out, as it would not be seen on
                    // the phone.
                    return button.TextColor == Color.Transparent ? "button" + n : "button" + n + " \"" + button.Text + "\"" + (button.IsEnabled ? "" : " (disabled)");
                case ImageButton imageButton:
                    return "imagebutton" + n + " [" + FileOf(imageButton.Source) + "]";
                case Image image:
                    return "image" + n + " [" + FileOf(image.Source) + "]";
                case Picker picker:
                    return "picker" + n + " \"" + (picker.SelectedIndex >= 0 ? picker.Items[picker.SelectedIndex] : picker.Title) + "\" of " + string.Join("|", picker.Items);
                case Slider slider:
                    return "slider" + n + " " + slider.Value.ToString(CultureInfo.InvariantCulture) + " (" + slider.Minimum + ".." + slider.Maximum + ")";
                case DatePicker date:
                    return "date" + n + " " + date.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                case ActivityIndicator spinner:
                    return spinner.IsRunning ? "spinner" + n + " running" : null;
                case WebView web:
                    return "web" + n + " " + (web.Source as UrlWebViewSource)?.Url;
                case ListView list:
                    return "list" + n + Environment.NewLine + string.Join(Environment.NewLine, Rows(list));
            }
            return DescribeRendered(e, n);
        }

        static string DescribeRendered(Element e, string n)
        {
            if (!renderers.TryGetValue(e, out IVisualElementRenderer renderer)) return null;
            if (renderer.View is global::Android.Widget.VideoView video)
                return "video" + n + " " + video.VideoUri + " " + (video.IsPlaying ? "playing" : "paused") + " "
                    + (video.CurrentPosition / 1000.0).ToString("0.0", CultureInfo.InvariantCulture) + "s of " + (video.Duration / 1000.0).ToString("0.0", CultureInfo.InvariantCulture) + "s";
            return null;
        }

        static IEnumerable<string> Rows(ListView list)
        {
            int i = 0;
            foreach (object item in list.ItemsSource ?? Enumerable.Empty<object>())
            {
                // A fresh cell is made and bound for every item on every print, so cell code runs
                // each time the list is printed. The Android list renderer makes cells only for
                // rows on screen and reuses them.
                var cell = (Cell)list.ItemTemplate.CreateContent();
                cell.BindingContext = item;
                IEnumerable<string> parts = cell is ViewCell viewCell
                    ? new[] { (Element)viewCell.View }.Concat(Descendants(viewCell.View)).Select(Describe).Where(d => d != null && !d.StartsWith("grid"))
                    : new[] { item.ToString() };
                yield return "  row " + i++ + ": " + string.Join(" ", parts);
            }
        }

        /// <summary>
        /// What the platform's WebView does: each load raises Navigating, then loads the address
        /// and raises Navigated with the result that gives here; back and forward walk the history.
        /// </summary>
        class WebViewLoader
        {
            static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
            readonly WebView web;
            readonly List<string> history = new List<string>();
            int current = -1;

            public WebViewLoader(WebView web)
            {
                this.web = web;
                var controller = (IWebViewController)web;
                controller.GoBackRequested += (s, e) => Go(current - 1, WebNavigationEvent.Back);
                controller.GoForwardRequested += (s, e) => Go(current + 1, WebNavigationEvent.Forward);
                web.PropertyChanged += (s, e) => { if (e.PropertyName == WebView.SourceProperty.PropertyName) Open(); };
                Open();
            }

            void Open()
            {
                string url = (web.Source as UrlWebViewSource)?.Url;
                if (url == null) return;
                history.RemoveRange(current + 1, history.Count - current - 1);
                history.Add(url);
                Go(history.Count - 1, WebNavigationEvent.NewPage);
            }

            async void Go(int index, WebNavigationEvent kind)
            {
                if (index < 0 || index >= history.Count) return;
                current = index;
                string url = history[index];
                var controller = (IWebViewController)web;
                controller.CanGoBack = current > 0;
                controller.CanGoForward = current < history.Count - 1;
                controller.SendNavigating(new WebNavigatingEventArgs(kind, web.Source, url));
                WebNavigationResult result;
                try
                {
                    // This phone has no network but its own loopback: another host fails as offline, without a request.
                    if (!new Uri(url).IsLoopback) throw new HttpRequestException("offline");
                    using (HttpResponseMessage response = await http.GetAsync(url))
                        result = response.IsSuccessStatusCode ? WebNavigationResult.Success : WebNavigationResult.Failure;
                }
                catch (TaskCanceledException) { result = WebNavigationResult.Timeout; }
                catch (Exception) { result = WebNavigationResult.Failure; }
                Write("web: " + url + " " + result);
                controller.SendNavigated(new WebNavigatedEventArgs(kind, web.Source, url, result));
            }
        }
    }
}
