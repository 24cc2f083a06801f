/*
 * xUnit tests that drive CawTab through Host.Run with typed commands and check the text it prints,
 * against the two CawServer processes of CawServerFixture. Each test first writes a settings file
 * with ConfigManager, pointing at the full data or at the data with no events, then runs commands
 * or calls App's managers directly. The tests share static state, such as App's statics,
 * Constants.EsportCAWWebServiceUrl and MessagingCenter, and the assembly attribute below runs them
 * one at a time.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using CawTab.Data;
using CawTab.Models;
using CawTab.Views;
using FormsHost;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CawTab.Tests
{
    /// <summary>
    /// The jobs, run through the host stand-in as a user runs them, against the CAW stand-ins, with
    /// the settings file in a folder of each test's own.
    /// </summary>
    public class AppTests : IClassFixture<CawServerFixture>
    {
        const string ConnectionAlert = "ALERT: Ocorreu um erro na ligação ao servidor";
        readonly CawServerFixture server;

        public AppTests(CawServerFixture server)
        {
            this.server = server;
            // On Unix, .NET maps LocalApplicationData to XDG_DATA_HOME, so ConfigManager's file
            // lands in a fresh temporary folder. xUnit builds a new instance for each test.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory().FullName);
            // Init is guarded by a static flag, so later constructions change nothing.
            Host.Init();
        }

        static void Settings(string endPoint, string id = null)
        {
            new ConfigManager().SetActualConfig(new AppConfig { EndPoint = endPoint, ID = id });
        }

        /// <summary>
        /// Host.Run reads the joined commands one per line and stops at the end of input. Each call
        /// creates a new App, which picks up the current settings.
        /// </summary>
        static string Run(params string[] commands)
        {
            var output = new StringWriter();
            Host.Run(new StringReader(string.Join("\n", commands)), output);
            return output.ToString();
        }

        /// <summary>
        /// Regex.Escape makes the text match only itself, so this counts literal occurrences.
        /// </summary>
        static int Count(string output, string text) => Regex.Matches(output, Regex.Escape(text)).Count;

        [Fact]
        public void StartListsTheReadersOfModel7OrAlertsWhenTheServerIsUnreachable()
        {
            Settings(server.Url);
            var output = Run();
            // Even a run with no commands prints the first page, because Host.Run handles an empty
            // first line before it reads any input.
            Assert.Contains("Selecione o leitor\n1. Entrada Principal\n2. Entrada Piscinas\n", output);
            Assert.DoesNotContain("Torniquete", output);

            // A port that was just found free has no listener, so the connection fails and
            // ReaderListPage shows its alert.
            Settings($"http://127.0.0.1:{CawServerFixture.FreePort()}/CAWWebServices/cawwebservices.asmx");
            Assert.Contains(ConnectionAlert, Run());
        }

        [Fact]
        public void ChoosingAReaderOpensItsEventsOrAlertsWhenThereAreNone()
        {
            Settings(server.Url);
            var output = Run("select 2");
            Assert.Equal("Entrada Piscinas", App.CurrentReader.DIS_NAME);
            Assert.Contains("== EventListPage [menu]\nEntrada Piscinas\nSelecione o evento\n1. Natação Livre | Piscina de 25 m\n", output);

            Settings(server.EmptyUrl);
            // The empty data has one reader and no EVENT elements, so selecting that reader
            // alerts.
            Assert.Contains("ALERT: Não existem eventos para selecionar", Run("select 1"));
        }

        [Fact]
        public void SettingsOpenOnlyWithTheRightPassword()
        {
            Settings(server.Url);
            // Of the three Ok taps, only the one after the wrong password is expected to alert,
            // and only the one after Constants.CedisPass to open Configuration.
            var output = Run("select 1", "menu", "type 1 errada", "tap Ok", "menu", "tap Cancel", "menu", "tap Ok",
                "menu", "type 1 " + Constants.CedisPass, "tap Ok");
            Assert.Equal(1, Count(output, "ALERT: Autenticação falhou"));
            Assert.Equal(1, Count(output, "== Configuration"));
            // (2) is the URL entry's number in Host.Print's count of entries. The output ends with
            // the Configuration page as printed after the last command.
            Assert.EndsWith("(2) Web Services URL: " + server.Url + "\nNotes\n(3) Substitua o host tempuri.org pelo Host real: \n[Save]\n[Cancel]\n", output);
        }

        [Fact]
        public void ConfigurationSavesTheSettingsForTheServiceAndCancelLeavesThem()
        {
            Settings(server.Url);
            // The same opening runs twice, cancelled the first time and saved the second. Over
            // both passes the test expects two ATENÇÃO alerts, and one no-events alert once the
            // saved URL points at the empty server.
            var open = new[] { "menu", "type 1 " + Constants.CedisPass, "tap Ok", "type 1 99", "type 2 " + server.EmptyUrl };
            var output = Run(open.Prepend("select 1").Append("tap Cancel").Concat(open).Append("tap Save").ToArray());
            Assert.Equal(2, Count(output, "ALERT: ATENÇÃO!"));
            Assert.Equal(1, Count(output, "ALERT: Não existem eventos para selecionar"));

            var stored = new ConfigManager().GetActualConfig();
            Assert.Equal(("99", server.EmptyUrl), (stored.ID, stored.EndPoint));
            // A new run reads the saved file, so the reader list now comes from the empty data.
            Assert.Contains("1. Leitor sem eventos", Run());
        }

        [Fact]
        public void AnEventChecksIdentifiersAndListsThePresent()
        {
            Settings(server.Url);
            // 1002 is expected to be refused for this event, while 1001, Ana Silva, is accepted
            // and listed last with the server's time stamp.
            var output = Run("select 1", "select 2", "type 1 1002", "tap Verificar acesso", "type 1 1001", "tap Verificar acesso");
            Assert.Contains("== ProjectEventPage\nHidroginástica\n(1) Identificador: \n[Verificar acesso]\n", output);
            Assert.Contains("ALERT: Ocorreu um erro\nSem acesso a este evento\n[OK]\n", output);
            Assert.Matches(@"\[Verificar acesso\]\n(\d+\. .*\n)*\d+\. Ana Silva \| \d{4}-\d\d-\d\d \d\d:\d\d:\d\d\n$", output);

            // Back on the events, a platform clears the selection when the list is fetched again.
            Run("select 1", "select 2", "back");
            var navigation = (NavigationPage)Application.Current.MainPage;
            // Clearing the selection must not navigate, so EventListPage stays on top.
            navigation.CurrentPage.FindByName<ListView>("listView").SelectedItem = null;
            Assert.IsType<EventListPage>(navigation.CurrentPage);
        }

        [Fact]
        public void CentresComeFromTheService()
        {
            Settings(server.Url);
            // The new App object is not used; the test relies on its effect on App's static
            // managers.
            new App();
            Assert.Equal(new[] { "1 Complexo Desportivo Municipal", "2 Piscinas Municipais" },
                App.CenterManager.GetCenterItemAsync().Select(c => c.CEN_ID + " " + c.CEN_NAME));
        }

        [Fact]
        public void ChecksGoWithTheStoredReaderIdAndARefusalCarriesTheServersReason()
        {
            Settings(server.Url, "12");
            new App();
            // With ID 12 stored, the check carries DISID 12 and the server records 1003 as
            // present.
            App.EventManager.CheckAccessControl(new ProjectEvent { pro_id = "103", identifier = "1003" });
            Assert.Contains(App.EventManager.RefreshPresenceAsync(), p => p.IDENTIFIER == "1003" && p.NAME == "Carla Sousa");

            // UpdateConfig alone changes the reader id, so the same check now carries DISID 99.
            // The server refuses it, and the refusal's text arrives as the Exception's message.
            App.SoapWebService.UpdateConfig(new AppConfig { EndPoint = server.Url, ID = "99" });
            var refusal = Assert.Throws<Exception>(() => App.EventManager.CheckAccessControl(new ProjectEvent { pro_id = "103", identifier = "1003" }));
            Assert.Equal("Leitor desconhecido", refusal.Message);
        }
    }
}
