// Stand-in for Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android): Forms.Init,
// FormsAppCompatActivity.LoadApplication, ViewRenderer, and platform services with
// RuntimePlatform "Android" on one UI thread. The app's pages are shown on the text screen
// (TextScreen.cs) instead of native views.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }
        public static Context Context { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            if (IsInitialized)
                return;
            Device.PlatformServices = new AndroidPlatformServices();
            Device.Info = new AndroidDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            IsInitialized = true;
        }
    }
}

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        protected void LoadApplication(Application application)
        {
            Application.SetCurrentApplication(application);
            TextScreen.Show(application);
            application.SendStart();
        }

        /// <summary>
        /// The hardware back button: a modal page on top is asked first and else closed; then
        /// the main page; when nothing handles it the activity finishes.
        /// </summary>
        public override void OnBackPressed()
        {
            Page main = Application.Current.MainPage;
            IReadOnlyList<Page> modals = main.Navigation.ModalStack;
            if (modals.Count > 0)
            {
                if (!modals[modals.Count - 1].SendBackButtonPressed())
                    main.Navigation.PopModalAsync();
                return;
            }
            if (!main.SendBackButtonPressed())
                base.OnBackPressed();
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public interface IVisualElementRenderer : IDisposable
    {
        VisualElement Element { get; }
        global::Android.Views.View View { get; }
        void SetElement(VisualElement element);
    }

    public abstract class ViewRenderer<TView, TNativeView> : IVisualElementRenderer
        where TView : View where TNativeView : global::Android.Views.View
    {
        protected ViewRenderer(Context context) { Context = context; }

        protected Context Context { get; }
        public TView Element { get; private set; }
        public TNativeView Control { get; private set; }
        VisualElement IVisualElementRenderer.Element => Element;
        global::Android.Views.View IVisualElementRenderer.View => Control;

        public void SetElement(VisualElement element)
        {
            TView old = Element;
            if (old != null) old.PropertyChanged -= OnElementPropertyChanged;
            Element = (TView)element;
            if (Element != null) Element.PropertyChanged += OnElementPropertyChanged;
            OnElementChanged(new ElementChangedEventArgs<TView>(old, Element));
        }

        protected void SetNativeControl(TNativeView control) { Control = control; }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e) { }

        protected virtual void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) { }

        protected virtual void Dispose(bool disposing) { }

        public void Dispose()
        {
            Dispose(true);
            SetElement(null);
        }
    }

    /// <summary>
    /// The one UI thread: a queue of work run in order, with its SynchronizationContext, so
    /// that awaited continuations and BeginInvokeOnMainThread come back to it. Other threads
    /// that post while the queue is long wait for room, as a busy looper slows its senders.
    /// </summary>
    public sealed class UiThread : SynchronizationContext
    {
        const int QueueLimit = 1000;
        readonly Queue<Action> queue = new Queue<Action>();
        readonly Thread thread;

        public static UiThread Main { get; private set; }

        /// <summary>Runs after every piece of UI work, to keep the screen in step.</summary>
        public static event Action AfterWork;

        UiThread()
        {
            thread = new Thread(Loop) { Name = "main", IsBackground = true };
        }

        public static UiThread Start()
        {
            Main = new UiThread();
            Main.thread.Start();
            return Main;
        }

        public bool IsCurrent => Thread.CurrentThread == thread;

        public void BeginInvoke(Action action)
        {
            lock (queue)
            {
                while (!IsCurrent && queue.Count >= QueueLimit)
                    Monitor.Wait(queue);
                queue.Enqueue(action);
                Monitor.PulseAll(queue);
            }
        }

        public void Invoke(Action action)
        {
            if (IsCurrent) { action(); return; }
            var done = new TaskCompletionSource<bool>();
            BeginInvoke(() => { try { action(); done.SetResult(true); } catch (Exception e) { done.SetException(e); } });
            done.Task.GetAwaiter().GetResult();
        }

        public override void Post(SendOrPostCallback d, object state) => BeginInvoke(() => d(state));
        public override void Send(SendOrPostCallback d, object state) => Invoke(() => d(state));
        public override SynchronizationContext CreateCopy() => this;

        void Loop()
        {
            SetSynchronizationContext(this);
            while (true)
            {
                Action next;
                lock (queue)
                {
                    while (queue.Count == 0)
                        Monitor.Wait(queue);
                    next = queue.Dequeue();
                    Monitor.PulseAll(queue);
                }
                try
                {
                    next();
                    AfterWork?.Invoke();
                }
                catch (Exception e)
                {
                    // An exception from a work item is only printed, and the loop goes on to the
                    // next item. On Android, an uncaught exception on the main thread ends the
                    // app.
                    TextScreen.Write("crash: " + e);
                }
            }
        }
    }

    class AndroidPlatformServices : IPlatformServices
    {
        static readonly HttpClient http = new HttpClient();

        public bool IsInvokeRequired => !UiThread.Main.IsCurrent;
        public string RuntimePlatform => Device.Android;
        /// <summary>
        /// Always Light here, while Xamarin.Forms on Android reads the theme from the device's
        /// night-mode setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => UiThread.Main.BeginInvoke(action);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => UiThread.Main.BeginInvoke(() =>
            {
                if (timer != null && !callback())
                {
                    timer.Dispose();
                    timer = null;
                }
            }), null, interval, interval);
        }

        public Ticker CreateTicker() => new AndroidTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).ToArray();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Large: return 22;
                case NamedSize.Title: return 24;
                default: return 18;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;
        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => await http.GetStreamAsync(uri, cancellationToken);
        /// <summary>
        /// Xamarin.Forms on Android returns the app's isolated storage here; this stub throws.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("No isolated storage on this platform.");
        /// <summary>
        /// Only printed here; on Android the URI is opened by starting an activity for it.
        /// </summary>
        public void OpenUriAction(Uri uri) => TextScreen.Write("open: " + uri);
        public void QuitApplication() => TextScreen.Quit();
        /// <summary>
        /// Gives a fixed 100 by 40 for every view and constraint, where the Android platform
        /// measures the native view.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 40));
    }

    class AndroidTicker : Ticker
    {
        Timer timer;
        /// <summary>
        /// A 16 ms thread-pool timer posts each signal to the UI thread, so signals are not tied to
        /// the display's frames as on Android and can bunch up while the UI thread is busy.
        /// </summary>
        protected override void EnableTimer() => timer = new Timer(_ => UiThread.Main.BeginInvoke(() => SendSignals()), null, 16, 16);
        protected override void DisableTimer() { timer?.Dispose(); timer = null; }
    }

    class AndroidDeviceInfo : DeviceInfo
    {
        /// <summary>
        /// Fixed sizes of a 1080 by 1920 screen at scale 3, where on Android these come from the
        /// display's metrics.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    class SystemResourcesProvider : ISystemResourcesProvider
    {
        /// <summary>
        /// Gives an empty dictionary, where on Android this holds the platform's system styles,
        /// such as the body and title text styles.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
