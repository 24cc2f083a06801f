using System;
using CawTab.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CawTab.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProjectEventPage : ContentPage
    {
        public ProjectEventPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Run(() => { });
        }

        void OnCheckClicked(object sender, EventArgs e)
        {
            Run(() => App.EventManager.CheckAccessControl((ProjectEvent)BindingContext));
        }

        /// <summary>
        /// Runs the action, then reloads the presence list; a refused check or a failed call shows
        /// the exception's message.
        /// </summary>
        async void Run(Action action)
        {
            try
            {
                action();
                listView.ItemsSource = App.EventManager.RefreshPresenceAsync();
            }
            catch (Exception ex)
            {
                await DisplayAlert("Ocorreu um erro", ex.Message, "OK");
            }
        }
    }
}
