/*
 * Checks BaseViewModel's validation and response checks, DelayCommand's double-tap guard and
 * ConnectionCommand's offline guard. For each test, the constructor registers a fresh Alerts that
 * records every message and a Connection whose state the test sets, so Shown starts empty. The
 * tests then count and compare the recorded messages to see which calls alerted.
 */
using CYBERIO.Invoice.ViewModel;
using Microsoft.Maui.Controls;

namespace CYBERIO.Invoice.Tests
{
    /// <summary>
    /// BaseViewModel and its commands over test doubles registered in DependencyService, where
    /// UnityContext finds the app's services. One class: DelayFlag and the registrations are shared.
    /// </summary>
    public class ViewModelTests
    {
        /// <summary>
        /// Both Alert overloads with a content argument and ToastMessage add to Shown, and the
        /// two-button Alert answers false.
        /// </summary>
        private class Alerts : IAlertService
        {
            public List<string> Shown = new List<string>();
            public Task Alert(string title, string content, string okButton) { Shown.Add(content); return Task.CompletedTask; }
            public Task<bool> Alert(string title, string content, string okButton, string cancelButton) { Shown.Add(content); return Task.FromResult(false); }
            public Task<LogoutAlertResult> LogoutAlert(string title, string content, string okButton, string notButton, string cancelButton) => Task.FromResult(new LogoutAlertResult());
            public Task<InputAlertResult> Alert(string title, string content, string okButton, string cancelButton, string EntryPlaceholder, bool IsSecure = true) => Task.FromResult(new InputAlertResult());
            public void CloseAlert() { }
            public bool IsShow() => false;
            public void ToastMessage(string message) => Shown.Add(message);
        }

        private class Connection : IConnection
        {
            public bool IsConnected { get; set; } = true;
        }

        private readonly Alerts alerts = new Alerts();
        private readonly Connection connection = new Connection();

        public ViewModelTests()
        {
            DependencyService.RegisterSingleton<IAlertService>(alerts);
            DependencyService.RegisterSingleton<IConnection>(connection);
        }

        [Fact]
        public async Task ValidAndAlertStopsOnAMissingOrMalformedField()
        {
            // The Id is too short and Birth is unset, yet only one alert is expected, so either
            // message is accepted.
            var model = new UserLocalInfoViewModel { Id = "A12345", LicenseDate = DateTime.Today };

            Assert.False(await new BaseViewModel().ValidAndAlert(model));
            Assert.Single(alerts.Shown);
            Assert.Contains(alerts.Shown[0], new[] { Wordings.CheckInputId, Wordings.InputBirthOfDate });

            model.Id = "A123456789";
            model.Birth = new DateTime(1990, 3, 15);
            // Once both fields are valid, no further alert is added.
            Assert.True(await model.ValidAndAlert());
            Assert.Single(alerts.Shown);
        }

        [Fact]
        public void CheckResultAlertsFailuresAndErrors()
        {
            var model = new BaseViewModel();

            // Success returns true with no alert, NOTMATCH shows its Message, a failure carrying
            // an exception shows SystemErr, and SKIP with the flag set returns false without
            // alerting.
            Assert.True(model.CheckResult(new Response { ReturnCode = ReturnCodes.CODE_SUCCESS }));
            Assert.False(model.CheckResult(new Response { ReturnCode = ReturnCodes.CODE_NOTMATCH, Message = "驗證碼錯誤" }));
            Assert.False(model.CheckResult(new Response { ReturnCode = ReturnCodes.CODE_FAILURE, ExceptionData = new Error("timeout", new TimeoutException()) }));
            Assert.False(model.CheckResult(new Response { ReturnCode = ReturnCodes.CODE_SKIP }, true));
            Assert.Equal(new[] { "驗證碼錯誤", Wordings.SystemErr }, alerts.Shown);
        }

        [Fact]
        public async Task DelayCommandIgnoresADoubleTap()
        {
            var runs = 0;
            var command = new DelayCommand(() => runs++);

            command.Execute(null);
            command.Execute(null);
            // The second Execute comes right after the first and is ignored; after 700 ms a third
            // one runs.
            Assert.Equal(1, runs);

            await Task.Delay(700);
            command.Execute(null);
            Assert.Equal(2, runs);
            // This waits out the delay again so that a command in a later test does not start
            // blocked by the shared flag.
            await Task.Delay(700);
        }

        [Fact]
        public void ConnectionCommandDoesNothingOffline()
        {
            connection.IsConnected = false;
            var runs = 0;

            new ConnectionCommand(new BaseViewModel(), () => runs++).Execute(null);

            // Offline, the action never runs, and the single alert shown is NoNetwork.
            Assert.Equal(0, runs);
            Assert.Equal(new[] { Wordings.NoNetwork }, alerts.Shown);
        }
    }
}
