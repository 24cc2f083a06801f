/*
 * Loads the project events into a list, lets the user open one, and puts a configuration page
 * behind a password prompt. Each time the page appears, it reloads events from App.EventManager
 * into the list view. A busy overlay shows during the load, and an alert appears when the list is
 * empty or the load throws. Tapping an event pushes an event page bound to that event. The menu
 * icon opens a modal password box built in code, whose task completes when either button is
 * pressed. Only a match with Constants.CedisPass opens the configuration page, bound to the
 * current config.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CawTab.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CawTab.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventListPage : ContentPage
    {
        /// <summary>
        /// App.CurrentReader must be set before this page is built, because its display name fills
        /// ReaderLabel here.
        /// </summary>
        public EventListPage()
        {
            InitializeComponent();
            ReaderLabel.Text = App.CurrentReader.DIS_NAME;
        }


        /// <summary>
        /// The reload runs on every appearance, so returning from an event or configuration page
        /// refreshes the list.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            await GetProjectList();
        }

        async void OnMenuIconClicked(object sender, EventArgs e)
        {
            string input = await InputBox(Navigation);

            // A null result from Cancel or an empty entry fails this check with no alert; only a
            // non-empty wrong password reaches the alert below.
            if (!string.IsNullOrEmpty(input) && input.Equals(Constants.CedisPass))

            {
                AppConfig actualConfig = App.ConfigManager.GetActualConfig();
                var configurationView = new Configuration()
                {
                    BindingContext = actualConfig
                };

                await Navigation.PushAsync(configurationView);

            }
            else
            {
                if (!string.IsNullOrEmpty(input))
                {
                    await DisplayAlert("Autenticação falhou", "A palavra-passe fornecida não é correta.", "OK");
                }
            }
        }

        /// <summary>
        /// SetBusy(false) is called on every exit path (empty list, success and both catch blocks),
        /// so the overlay does not stay up after a load attempt.
        /// </summary>
        async Task GetProjectList()
        {
            SetBusy(true);
            try
            {
                List<ProjectEvent> projectsEvents = App.EventManager.GetProjectEventsAsync();


                // When the list is empty, the previous ItemsSource is left in place and only the
                // alert is shown.
                if (projectsEvents.Count == 0)
                {
                    await DisplayAlert("Não existem eventos para selecionar", "Verifique a configuração das atividades.", "OK");
                    SetBusy(false);
                    return;
                }

                listView.ItemsSource = projectsEvents;
                SetBusy(false);

            }
            catch (System.Net.WebException webEx)
            {
                // The alert text is the exception message plus its inner message when present,
                // each followed by a newline, then the fixed advice. A blank outer message also
                // drops the inner one.
                var strerr = string.Empty;
                if (!string.IsNullOrWhiteSpace(webEx.Message))
                {
                    strerr = webEx.Message + Environment.NewLine;
                    if (webEx.InnerException != null && !string.IsNullOrWhiteSpace(webEx.InnerException.Message))
                    {
                        strerr = strerr + webEx.InnerException.Message + Environment.NewLine;
                    }
                }

                strerr = strerr + "Verifique o estado de acesso a Internet e tente novamente." + Environment.NewLine +
                                  "Volte a inicializar a aplicação para atualizar a lista de Eventos.";

                await DisplayAlert("Ocorreu um erro na ligação ao servidor", strerr, "OK");

                SetBusy(false);

            }
            catch (Exception ex)
            {
                // Any other exception gets the same message layout and alert title as the
                // WebException branch.
                var strerr = string.Empty;
                if (!string.IsNullOrWhiteSpace(ex.Message))
                {
                    strerr = ex.Message + Environment.NewLine;
                    if (ex.InnerException != null && !string.IsNullOrWhiteSpace(ex.InnerException.Message))
                    {
                        strerr = strerr + ex.InnerException.Message + Environment.NewLine;
                    }
                }

                strerr = strerr + "Verifique o estado de acesso a Internet e tente novamente." + Environment.NewLine +
                         "Volte a inicializar a aplicação para atualizar a lista de Eventos.";

                await DisplayAlert("Ocorreu um erro na ligação ao servidor", strerr, "OK");

                SetBusy(false);
            }
        }

        void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
          
            // SelectedItem becomes null when the selection is cleared; no page is pushed then.
            ProjectEvent selectedEvent = e.SelectedItem as ProjectEvent;
            if (selectedEvent == null)
            {
                return;
            }

          

            // The selected ProjectEvent itself becomes the new page's BindingContext.
            var projectEventPage = new ProjectEventPage()
            {
                BindingContext = selectedEvent

            };



            Navigation.PushAsync(projectEventPage);
        }

        /// <summary>
        /// The returned task completes with the entry text when Ok is pressed, or with null on
        /// Cancel. In both handlers the modal is popped before the result is set, so awaiting
        /// callers resume with the prompt already closed.
        /// </summary>
        public static Task<string> InputBox(INavigation navigation)
        {
            var tcs = new TaskCompletionSource<string>();

            var lblTitle = new Label { Text = "Configuração de Terminal eSportCAW", TextColor = Color.FromHex("#33CCFF"), HorizontalOptions = LayoutOptions.Center, FontAttributes = FontAttributes.Bold};
            var lbl = new Label { Text = "Introduza a password de acesso:", TextColor = Color.FromHex("#33CCFF") };
            var txtInput = new Entry { Text = "", IsPassword = true, Placeholder = "password" };
            var btnOk = new Button { Text = "Ok", WidthRequest = 117, TextColor = Color.White };
           

            btnOk.Clicked += async (s, e) =>
            {
                var result = txtInput.Text;
                await navigation.PopModalAsync();
                tcs.SetResult(result);
            };
            var btnCancel = new Button { Text = "Cancel", WidthRequest = 117, TextColor = Color.White };



            btnCancel.Clicked += async (s, e) =>
            {
                await navigation.PopModalAsync();
                tcs.SetResult(null);
            };
            var buttonsLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { btnOk, btnCancel }
            };

            var layout = new StackLayout
            {
                Padding = new Thickness(0, 40, 0, 0),
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Vertical,
                Children = { lblTitle, lbl, txtInput, buttonsLayout }
            };

            // The push is not awaited, so the task returned below stays pending until one of the
            // buttons is clicked.
            navigation.PushModalAsync(new ContentPage { Content = layout });
            txtInput.Focus();
            return tcs.Task;
        }

        /// <summary>
        /// The background overlay and both indicator properties are set from one flag, so they
        /// always show and hide together.
        /// </summary>
        private void SetBusy(bool isBusy)
        {
            activityIndicatorBackground.IsVisible = isBusy;
            activityIndicatorMain.IsRunning = isBusy;
            activityIndicatorMain.IsVisible = isBusy;
        }

    }


} 
