// Stand-in for a Xamarin.Forms platform, none of which is served for this machine. It does the
// platform's part only: it initialises Xamarin.Forms with the least that runs, creates CawTab's App,
// shows its top page as text, answers each alert with its button and takes the user's commands,
// one a line, from standard input: menu, select N, type N TEXT, tap TEXT, back, quit.
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace FormsHost
{
    public class Host : IPlatformServices, ISystemResourcesProvider
    {
        static bool initialised;

        static void Main() => Run(Console.In, Console.Out);

        public static void Init()
        {
            if (initialised)
                return;
            Device.PlatformServices = new Host();
            DependencyService.Register<ISystemResourcesProvider, Host>();
            initialised = true;
        }

        public static void Run(TextReader input, TextWriter output)
        {
            Init();
            var subscriber = new object();
            MessagingCenter.Subscribe<Page, AlertArguments>(subscriber, Page.AlertSignalName, (page, alert) =>
            {
                output.WriteLine($"ALERT: {alert.Title}\n{alert.Message}\n[{alert.Accept ?? alert.Cancel}]");
                // Every alert is answered at once, with true when it has an accept button; a real
                // platform waits for the user's tap.
                alert.SetResult(alert.Accept != null);
            });
            try
            {
                var app = new CawTab.App();
                Page shown = null;
                for (var line = ""; line != null && line != "quit"; line = input.ReadLine())
                {
                    var words = line.Split(' ', 3);
                    try
                    {
                        switch (words[0])
                        {
                            case "":
                                break;
                            case "menu":
                                ((IMenuItemController)shown.ToolbarItems[0]).Activate();
                                break;
                            case "select":
                                var list = Views(shown).OfType<ListView>().First();
                                list.SelectedItem = list.ItemsSource.Cast<object>().ElementAt(int.Parse(words[1]) - 1);
                                break;
                            case "type":
                                Views(shown).OfType<Entry>().ElementAt(int.Parse(words[1]) - 1).Text = words.Length > 2 ? words[2] : "";
                                break;
                            case "tap":
                                Views(shown).OfType<Button>().First(b => b.Text == line.Substring(4)).SendClicked();
                                break;
                            case "back":
                                _ = shown.Navigation.ModalStack.Count > 0 ? shown.Navigation.PopModalAsync() : shown.Navigation.PopAsync();
                                break;
                            default:
                                throw new InvalidOperationException();
                        }
                    }
                    catch (Exception ex) when (ex is InvalidOperationException || ex is ArgumentException || ex is FormatException)
                    {
                        output.WriteLine("Not a command of this page: " + line);
                    }

                    // A platform sends Disappearing and Appearing whenever the top page changes.
                    Page top;
                    while ((top = app.MainPage.Navigation.ModalStack.LastOrDefault() ?? ((NavigationPage)app.MainPage).CurrentPage) != shown)
                    {
                        top.IsPlatformEnabled = true;
                        shown?.SendDisappearing();
                        shown = top;
                        top.SendAppearing();
                    }
                    Print(shown, output);
                }
            }
            finally
            {
                MessagingCenter.Unsubscribe<Page, AlertArguments>(subscriber, Page.AlertSignalName);
            }
        }

        // The visible views of an element, itself included, in the order they are laid out.
        static IEnumerable<Element> Views(Element element) =>
            element is VisualElement { IsVisible: false } ? [] : new[] { element }.Concat(element.LogicalChildren.SelectMany(Views));

        static void Print(Page page, TextWriter output)
        {
            output.WriteLine($"== {page.GetType().Name}{(page.ToolbarItems.Count > 0 ? " [menu]" : "")}");
            var entry = 0;
            foreach (var view in Views(page))
            {
                if (view is Label label)
                    output.WriteLine(label.Text);
                else if (view is Entry field)
                    output.WriteLine($"({++entry}) {field.Placeholder}: {(field.IsPassword ? new string('*', field.Text?.Length ?? 0) : field.Text)}");
                else if (view is Button button)
                    output.WriteLine($"[{button.Text}]");
                else if (view is ListView list && list.ItemsSource != null)
                {
                    var row = 0;
                    foreach (var item in list.ItemsSource)
                    {
                        var cell = (ViewCell)list.ItemTemplate.CreateContent();
                        cell.BindingContext = item;
                        output.WriteLine($"{++row}. " + string.Join(" | ", Views(cell.View).OfType<Label>().Select(l => l.Text)));
                    }
                }
            }
            output.Flush();
        }

        public bool IsInvokeRequired => false;
        public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;
        /// <summary>
        /// The platform is always reported as Android, whatever machine runs it.
        /// </summary>
        public string RuntimePlatform => Device.Android;
        /// <summary>
        /// The action runs at once on the calling thread, unlike a Xamarin.Forms platform, which
        /// queues it on the UI thread.
        /// </summary>
        public void BeginInvokeOnMainThread(Action action) => action();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        /// <summary>
        /// Named sizes are fixed numbers here, not the device's font sizes.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size == NamedSize.Large ? 22 : size == NamedSize.Medium ? 18 : 14;
        public Color GetNamedColor(string name) => Color.Default;
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        /// <summary>
        /// With no ticker, Xamarin.Forms animations cannot run in this stub.
        /// </summary>
        public Ticker CreateTicker() => throw new NotSupportedException();
        public string GetHash(string input) => throw new NotSupportedException();
        public string GetMD5Hash(string input) => throw new NotSupportedException();
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
        public void OpenUriAction(Uri uri) => throw new NotSupportedException();
        /// <summary>
        /// Device.StartTimer throws here, where a platform would call the callback at each
        /// interval.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
        public void QuitApplication() => throw new NotSupportedException();
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => throw new NotSupportedException();
    }
}
