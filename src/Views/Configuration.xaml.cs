/*
 * Lets the user edit the AppConfig bound to this page. Saving stores it through the config manager
 * and applies it to the shared SOAP service, then returns to the previous page.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using CawTab.Data;
using CawTab.Models;


namespace CawTab.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Configuration : ContentPage
	{
		public Configuration ()
		{
			InitializeComponent ();
		}

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, including a return to this page, so the warning always
            // comes before any editing.
            await DisplayAlert("ATENÇÃO!", "A configuração incorreta dos parametros da aplicação pode torna-la irresponsável.", "PROSSEGUIR");
        }

        async void OnSaveActivated(object sender, EventArgs e)
        {
            // Whoever pushes this page must set BindingContext to an AppConfig, or this cast
            // throws.
            var item = (AppConfig)BindingContext;
            App.ConfigManager.SetActualConfig(item);
            // Storing the config alone does not change the running service; this call makes later
            // requests use the new values.
            App.SoapWebService.UpdateConfig(item);
            await Navigation.PopAsync();
        }

        async void OnDeleteActivated(object sender, EventArgs e)
        {
            var item = (AppConfig)BindingContext;
            await Navigation.PopAsync();
        }

        void OnCancelActivated(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }

        void OnSpeakActivated(object sender, EventArgs e)
        {
            var item = (AppConfig)BindingContext;
        }
    }
}
