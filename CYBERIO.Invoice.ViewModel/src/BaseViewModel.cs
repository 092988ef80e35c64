/*
 * Gives every view model the same plumbing: change notices through SetProperty and
 * RaisePropertyChange, service accessors, checks of responses and the network that may or may not
 * alert, dialog and navigation wrappers, DataAnnotations checks and a location lookup. Loading
 * hangs on the private started flag. The first OnAppearing sets it and then runs the load hooks,
 * and each later call does nothing. A parent that sets the flag on its children through the Call
 * helpers stops their own OnAppearing from loading a second time.
 */
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Devices.Sensors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;

namespace CYBERIO.Invoice.ViewModel
{
    /// <summary>
    /// Base of every view model: change notices, the shared services (resolved through UnityContext,
    /// that is the MAUI DependencyService), response checks, dialogs and navigation.
    /// Init(arg) and GetConnectionData(arg) run once, on the first OnAppearing, in that order
    /// (GetConnectionData only when online); arg is the one given to the constructor. The page only
    /// has to call OnAppearing/OnDisappearing. Tab hosts hand both steps to their children through
    /// CallInit/CallGetConnectionData, which marks the children as started.
    /// </summary>
    public class BaseViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Set only by the one-argument constructor, and null otherwise; OnAppearing hands it to
        /// Init and GetConnectionData.
        /// </summary>
        private readonly object arg;
        /// <summary>
        /// Never reset, so showing the page again does not reload it; pages that need a reload must
        /// do it themselves, for instance through ReloadMethodList.
        /// </summary>
        private bool started;
        private bool isLoading;

        /// <summary>
        /// Keys of the pages to reload when they show again (e.g. SystemKey.ReloadMenu).
        /// </summary>
        public static List<string> ReloadMethodList { get; set; } = new List<string>();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The one-argument constructor chains here, so both commands exist whichever constructor
        /// is used.
        /// </summary>
        public BaseViewModel()
        {
            OnGoMyBarCode = new DelayCommand(async () => await PushModalAsync(new MyBarCodeCarouseViewModel()));
            OnGoNotifyList = new DelayCommand(async () => await NavigationService.NavigateDetailAsync(nameof(NotifyListViewModel)));
        }

        public BaseViewModel(object arg) : this()
        {
            this.arg = arg;
        }

        /// <summary>
        /// These accessors go to UnityContext on every read and cache nothing, so a service swapped
        /// there is picked up at once.
        /// </summary>
        public IAlertService MessageService => UnityContext.MessageService;

        public INavigationService NavigationService => UnityContext.NavigationService;

        public IConnection ConnectionService => UnityContext.ConnectionService;

        public UserInfo CurrentUser
        {
            get { return UnityContext.UserInfoService.GetCurrentUser(); }
            // Stores the user through the service, then raises UserName as well, because UserName
            // is read from CurrentUser and binds would otherwise go stale.
            set
            {
                UnityContext.UserInfoService.SetCurrentUser(value);
                RaisePropertyChange(nameof(CurrentUser));
                RaisePropertyChange(nameof(UserName));
            }
        }

        public string UserName => CurrentUser?.UserName;

        /// <summary>
        /// Null when no AppVersionService is registered, thanks to the null-conditional call.
        /// </summary>
        public string Version => UnityContext.AppVersionService?.GetVersionNumber();

        public bool IsLoading
        {
            get { return isLoading; }
            set { SetProperty(ref isLoading, value); }
        }

        /// <summary>
        /// Each read builds a new LoadingScope over this view model; CreateMemberCardViewModel
        /// reads it once as the resource of a using block around its fetch.
        /// </summary>
        public LoadingScope LoadingScope => new LoadingScope(this);

        public virtual ICommand OnGoMyBarCode { get; set; }

        public ICommand OnGoNotifyList { get; set; }

        public virtual void RaisePropertyChange([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Uses the default equality of T, so setting IsLoading from true to true raises nothing
        /// and returns false; the return value lets callers act only on a real change.
        /// </summary>
        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }
            field = value;
            RaisePropertyChange(name);
            return true;
        }

        /// <summary>
        /// Overrides must call this base method, or Init and GetConnectionData never run for the
        /// page.
        /// </summary>
        public virtual void OnAppearing()
        {
            if (!started)
            {
                started = true;
                // Init runs before the network check, so a page opened offline still sets itself
                // up and only skips the online load.
                Init(arg);
                if (CheckConnectionWithoutAlert())
                {
                    GetConnectionData(arg);
                }
            }
        }

        public virtual void OnDisappearing()
        {
        }

        protected virtual void Init(object arg)
        {
        }

        /// <summary>
        /// The online load.
        /// </summary>
        protected virtual void GetConnectionData(object arg)
        {
        }

        /// <summary>
        /// These shortcuts pass a null arg to the children, not this view model's own arg.
        /// </summary>
        protected void CallInit(params BaseViewModel[] models) => CallInitWithArg(null, models);

        protected void CallGetConnectionData(params BaseViewModel[] models) => CallGetConnectionDataWithArg(null, models);

        protected void CallInitWithArg(object arg, params BaseViewModel[] models)
        {
            // Null children are skipped; started is set before the call so a child's own later
            // OnAppearing does not load again.
            foreach (var model in models.Where(x => x != null))
            {
                model.started = true;
                model.Init(arg);
            }
        }

        protected void CallGetConnectionDataWithArg(object arg, params BaseViewModel[] models)
        {
            foreach (var model in models.Where(x => x != null))
            {
                model.started = true;
                model.GetConnectionData(arg);
            }
        }

        /// <summary>
        /// True on success. Otherwise alerts the response's message (or SystemErr) and returns false;
        /// with flag set, a skip response (CODE_SKIP) returns false without an alert.
        /// </summary>
        public bool CheckResult(Response r, bool flag = false)
        {
            // A null response fails here too: it is neither a success nor a skip, and has no
            // message, so SystemErr is shown.
            if (CheckResultWithoutAlert(r))
            {
                return true;
            }
            if (flag && CheckSkip(r))
            {
                return false;
            }
            // The alert task is not awaited, so false comes back while the dialog is still open.
            ShowAlert(string.IsNullOrWhiteSpace(r?.Message) ? Wordings.SystemErr : r.Message);
            return false;
        }

        public bool CheckResultWithoutAlert(Response r)
        {
            return r?.ReturnCode == ReturnCodes.CODE_SUCCESS;
        }

        /// <summary>
        /// For version-check responses: CODE_APPVERMISS asks to update and opens the StoreUrl of the version info in Info.
        /// </summary>
        public async Task<bool> CheckResultAsync(Response r)
        {
            // A version miss always returns false, whether or not the user goes to update; every
            // other code goes on to CheckResult without the skip flag, so a skip is alerted here.
            if (r?.ReturnCode == ReturnCodes.CODE_APPVERMISS)
            {
                var message = string.IsNullOrWhiteSpace(r.Message) ? Wordings.GoUpdate : r.Message;
                // The store page opens only when the user confirms and Info is not blank.
                if (await ShowConfirm(Wordings.AlertTitle, message, Wordings.GoUpdate, Wordings.AlertCancel) && !string.IsNullOrWhiteSpace(r.Info))
                {
                    await Launcher.OpenAsync(ServiceContext.CommonService.ConvertToVersionCheckInfo(r.Info).StoreUrl);
                }
                return false;
            }
            return CheckResult(r);
        }

        public bool CheckSkip(Response r)
        {
            return r?.ReturnCode == ReturnCodes.CODE_SKIP;
        }

        public bool CheckConnection()
        {
            if (CheckConnectionWithoutAlert())
            {
                return true;
            }
            ShowAlert(Wordings.NoNetwork);
            return false;
        }

        public bool CheckConnectionWithoutAlert()
        {
            // Comparing with true turns a missing connection service into false instead of
            // throwing.
            return ConnectionService?.IsConnected == true;
        }

        public Task ShowAlert(string message)
        {
            return MessageService.Alert(Wordings.AlertTitle, message, Wordings.AlertOK);
        }

        public Task<bool> ShowConfirm(string message)
        {
            return ShowConfirm(Wordings.AlertTitle, message);
        }

        public Task<bool> ShowConfirm(string title, string message, string ok = null, string cancel = null)
        {
            // Null button texts fall back to AlertOK and AlertCancel.
            return MessageService.Alert(title, message, ok ?? Wordings.AlertOK, cancel ?? Wordings.AlertCancel);
        }

        public Task<LogoutAlertResult> ShowConfirmForThree(string title, string content, string okButton, string notButton, string cancelButton)
        {
            return MessageService.LogoutAlert(title, content, okButton, notButton, cancelButton);
        }

        public void Toast(string message)
        {
            MessageService.ToastMessage(message);
        }

        public void Vibrate()
        {
            Vibration.Default.Vibrate();
        }

        /// <summary>
        /// Validates the DataAnnotations of the given models (this one when none is given) and alerts
        /// the first error.
        /// </summary>
        public async Task<bool> ValidAndAlert(params object[] models)
        {
            // Called with no models, it checks this view model; all properties are validated, and
            // the first failing model ends the loop after alerting its first error.
            foreach (var model in models.Length == 0 ? new object[] { this } : models)
            {
                var results = new List<ValidationResult>();
                if (!Validator.TryValidateObject(model, new ValidationContext(model), results, true))
                {
                    await ShowAlert(results.First().ErrorMessage);
                    return false;
                }
            }
            return true;
        }

        public Task NavigateAsync(object keyOrVm, object vm = null)
        {
            return NavigationService.NavigateAsync(keyOrVm, vm);
        }

        public Task NavigateBackTo(object key)
        {
            return NavigationService.GoBackAsync(key);
        }

        public Task PushModalAsync(object vm)
        {
            return NavigationService.PushModalAsync(vm);
        }

        public virtual async void GoBack()
        {
            await NavigationService.GoBackAsync();
        }

        /// <summary>
        /// The device's position, or null when it can't be had.
        /// </summary>
        public async Task<LocationEx> GetMyLocation()
        {
            try
            {
                // Any failure, such as a denied permission or disabled location, ends in the catch
                // and gives null.
                var location = await Geolocation.Default.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Medium));
                return location == null ? null : new LocationEx { Latitude = location.Latitude, Longitude = location.Longitude };
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Keeps on the current user the server's "CheckPrizeFlag" parameter ("Host": normal prize
        /// source, else cloud), which InvoiceService.GetPrize reads.
        /// </summary>
        public async Task SetCheckPrizeFlag()
        {
            var user = CurrentUser;
            // Without a user or a network, the stored flag is left as it was.
            if (user == null || !CheckConnectionWithoutAlert())
            {
                return;
            }
            var resp = await ServiceContext.CommonService.GetParameter(new GetParameterReq() { Key = "CheckPrizeFlag" });
            if (CheckResultWithoutAlert(resp) && resp.Result != null)
            {
                user.CheckPrizeFlag = resp.Result.Value;
                // Assigning back through CurrentUser saves the changed user in the service and
                // raises the change notices.
                CurrentUser = user;
            }
        }

        public Log ChangeToLog(Exception e)
        {
            // CreateTime is the local clock time at the moment of conversion, not the moment the
            // exception was thrown.
            return new Log { Message = e.Message, StackTrace = e.StackTrace, CreateTime = DateTime.Now };
        }
    }
}
