/*
 * Shows the readers from App.ReaderManager each time the page appears. On a selection it stores
 * the reader as App.CurrentReader, hands its DIS_ID to the SOAP service for later access checks
 * and pushes EventListPage.
 */
using System;
using CawTab.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CawTab.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReaderListPage : ContentPage
    {
        public ReaderListPage()
        {
            InitializeComponent();
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                listView.ItemsSource = App.ReaderManager.GetReaderItemAsync();
            }
            catch (Exception ex)
            {
                // A failed fetch leaves the previous ItemsSource in place and shows only the
                // exception's message.
                await DisplayAlert("Ocorreu um erro na ligação ao servidor", ex.Message, "OK");
            }
        }

        void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (!(e.SelectedItem is Reader reader))
            {
                return;
            }

            App.CurrentReader = reader;
            App.SoapWebService.SetReaderId(reader.DIS_ID);
            Navigation.PushAsync(new EventListPage());
        }
    }
}
