/*
 * Builds the app's shared services once at startup and exposes them through static properties. One
 * SOAP service is created and given the stored configuration. The reader, center and event
 * managers are then all built around that same service instance. The first screen is a reader list
 * inside a navigation stack.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using CawTab.Models;
using CawTab.Views;
using CawTab.Data;

namespace CawTab

{
    public partial class App : Application
    {
        public static ISoapService SoapWebService { get; set; }

        public static Reader CurrentReader { get; set; }

        public static ReaderItemManager ReaderManager { get; set; }

        public static CenterItemManager CenterManager { get; set; }

        public static ProjectEventManager EventManager { get; set; }

        public static IConfigManager ConfigManager { get; set; }

        public App()
        {
            InitializeComponent();

            ConfigManager = new ConfigManager();
            SoapWebService = new SoapService();
            // The service gets the stored configuration before any manager is created around it,
            // so every manager starts with an already configured service.
            SoapWebService.UpdateConfig(ConfigManager.GetActualConfig());
            ReaderManager = new ReaderItemManager(SoapWebService);
            CenterManager = new CenterItemManager(SoapWebService);
            EventManager = new ProjectEventManager(SoapWebService);

            MainPage = new NavigationPage(new ReaderListPage()) { BarTextColor = Color.White };
        }

        protected override void OnStart()
        {
            // Handle when your app starts
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }
    }
}
