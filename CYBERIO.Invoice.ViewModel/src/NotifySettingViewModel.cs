/*
 * Backs a settings screen with three notification switches: it loads their states from the server,
 * posts the full set back when one changes, and keeps the device's push topic subscriptions in
 * step with what the server accepted. The constructor wires navigation commands and a few actions:
 * a verification-code prompt before editing user info, a forgotten-password link opened in the
 * browser, and a reset of stored flags and server update times. The switch commands are created in
 * GetConnectionData only after the current settings have loaded, so none of them exists before the
 * toggles hold server values.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using CYBERIO.Invoice;

using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Storage;

namespace CYBERIO.Invoice.ViewModel
{
    public class NotifySettingViewModel : BaseViewModel
    {
        private bool awardsToggle;
        private bool entryAccToggle;
        private bool activityToggle;
        /// <summary>
        /// These three commands are assigned in GetConnectionData rather than the constructor,
        /// after the view may already be bound, so their properties raise change notifications.
        /// </summary>
        private ICommand _onAwardsSwitchChange;
        private ICommand _onEntryAccSwitchChange;
        private ICommand _onActivitySwitchChange;

        public ICommand OnEditInfoSelected { get; set; }

        public ICommand OnEditPwdSelected { get; set; }

        public ICommand OnForgotPwdSelected { get; set; }

        public ICommand OnTermsSelected { get; set; }

        public ICommand OnLottery { get; set; }

        public ICommand OnEnterAcc { get; set; }

        public ICommand OnIntroduce { get; set; }

        public ICommand OnAbout { get; set; }

        public ICommand OnSysData { get; set; }

        public ICommand OnReset { get; set; }

        public ICommand OnAwardsSwitchChange
        {
            get
            {
                return _onAwardsSwitchChange;
            }
            set
            {
                _onAwardsSwitchChange = value;
                RaisePropertyChange("OnAwardsSwitchChange");
            }
        }

        public ICommand OnEntryAccSwitchChange
        {
            get
            {
                return _onEntryAccSwitchChange;
            }
            set
            {
                _onEntryAccSwitchChange = value;
                RaisePropertyChange("OnEntryAccSwitchChange");
            }
        }

        public ICommand OnActivitySwitchChange
        {
            get
            {
                return _onActivitySwitchChange;
            }
            set
            {
                _onActivitySwitchChange = value;
                RaisePropertyChange("OnActivitySwitchChange");
            }
        }

        /// <summary>
        /// Setting a toggle only updates the view; the server is updated by the matching switch
        /// command, which sends all three toggle states.
        /// </summary>
        public bool AwardsToggle
        {
            get { return awardsToggle; }
            set
            {
                awardsToggle = value;
                RaisePropertyChange("AwardsToggle");
            }
        }

        public bool EntryAccToggle
        {
            get { return entryAccToggle; }
            set
            {
                entryAccToggle = value;
                RaisePropertyChange("EntryAccToggle");
            }
        }

        public bool ActivityToggle
        {
            get { return activityToggle; }
            set
            {
                activityToggle = value;
                RaisePropertyChange("ActivityToggle");
            }
        }

        public NotifySettingViewModel()
        {
            OnEditInfoSelected = new DelayCommand(async () =>
            {
                // The typed text is sent as a verification code; cancelling, an empty entry or no
                // connection ends the command without any request.
                var alertResult = await MessageService.Alert("", Wordings.secureConfirm, Wordings.AlertOK, Wordings.AlertCancel, "", true);
                if (!alertResult.IsCancel && !string.IsNullOrEmpty(alertResult.Text) && CheckConnection())
                {
                    var verifyResp = await ServiceContext.UserService.ChkVerificationCode(new ChkVerificationCodeReq()
                    {
                        VerificationCode = alertResult.Text
                    });
                    if (CheckResult(verifyResp) && verifyResp.Result != null)
                    {
                        // The verified user is merged with the current one and stored before the
                        // user info page opens, so that page sees the updated data.
                        CurrentUser = await ServiceContext.UserService.KeepUserInfo(verifyResp.Result.User, CurrentUser);
                        await ServiceContext.UserService.UpdateUserInfo(CurrentUser);
                        await NavigateAsync(new UserInfoViewModel());
                    }
                }
            });

            OnEditPwdSelected = new DelayCommand(async () =>
            {
                await NavigateAsync(new EditPwdViewModel());
            });

            OnForgotPwdSelected = new DelayCommand(async () =>
            {
                if (CheckConnection())
                {
                    IsLoading = true;
                    var forgetResp = await ServiceContext.UserService.Forget();
                    // IsLoading is cleared before the result is checked, so the indicator stops
                    // even when CheckResult rejects the response.
                    IsLoading = false;
                    if (CheckResult(forgetResp))
                    {
                        // A successful response's Message is used as the address opened in the
                        // browser.
                        await Launcher.TryOpenAsync(new Uri(forgetResp.Message));
                    }
                }
            });

            OnTermsSelected = new DelayCommand(async () =>
            {
                await NavigateAsync(new TermsViewModel());
            });

            OnIntroduce = new DelayCommand(async () =>
            {
                await NavigateAsync(new IntroduceViewModel());
            });

            OnAbout = new DelayCommand(async () =>
            {
                await NavigateAsync(new AboutViewModel());
            });

            OnSysData = new DelayCommand(async () =>
            {
                await NavigateAsync(new SysDataViewModel());
            });

            OnReset = new DelayCommand(async () =>
            {
                // ResetSetting runs only when the user confirms this alert.
                if (await MessageService.Alert("", Wordings.ResetSysSettingsMsg, Wordings.AlertOK, Wordings.AlertCancel))
                {     
                    await ResetSetting();
                }
            });
        }

        protected async override void GetConnectionData(object arg)
        {
            base.GetConnectionData(arg);
            // The settings load is awaited before the switch commands are created, so no switch
            // can post until the toggles hold the server's values.
            await GetApiData();

            OnAwardsSwitchChange = new DelayCommand(async () =>
            {
                // Each switch passes its own new state and the topic it controls; the request
                // built in PostAlert still carries the states of all three switches.
                await PostAlert(AwardsToggle, SystemKey.PushTopicAward);
            });

            OnEntryAccSwitchChange = new DelayCommand(async () =>
            {
                await PostAlert(EntryAccToggle, SystemKey.PushTopicAward);
            });

            OnActivitySwitchChange = new DelayCommand(async () =>
            {
                await PostAlert(ActivityToggle, SystemKey.PushTopicAll);
            });
        }

        /// <summary>
        /// Shows a reminder when a switch is turned on, then sends every switch's state as Y or N,
        /// because the request has no field naming which switch changed. Example: turning Awards on
        /// with the others off posts AwardsStatus Y, IncomeStatus N and InvoiceStatus N.
        /// </summary>
        private async Task PostAlert(bool isOn, string pushTopic)
        {
            if (isOn)
                await ShowAlert(Wordings.notifyRemind);

            var req = new NotifySettingModel
            {
                AwardsStatus = AwardsToggle ? "Y" : "N",
                IncomeStatus = EntryAccToggle ? "Y" : "N",
                InvoiceStatus = ActivityToggle ? "Y" : "N"
            };

            var updateResp = await ServiceContext.UserService.UpdateNotifySetting(req);

            // Example: turning Awards off while EntryAcc stays on keeps the award topic, because
            // AwardsToggle || EntryAccToggle is still true. Turning EntryAcc off afterwards
            // unsubscribes it.
            if (CheckResult(updateResp))
            {
                // The push subscription is changed only after the server accepted the update,
                // keeping device and server in step.
                // The award topic is shared by two switches and is left only when both are off.
                if (isOn)
                    UnityContext.DeviceService.SubscribePush(pushTopic);
                else if (pushTopic != SystemKey.PushTopicAward || !(AwardsToggle || EntryAccToggle))
                    UnityContext.DeviceService.UnSubscribePush(pushTopic);

                // A response that passes CheckResult but has a code other than CODE_SUCCESS still
                // has its message shown, after the subscription has already been changed.
                if (updateResp.ReturnCode != ReturnCodes.CODE_SUCCESS)
                {
                    await ShowAlert(updateResp.Message);
                }
            }
        }

        /// <summary>
        /// A null Result leaves the toggles unchanged. Any status other than exactly "Y", including
        /// null or lowercase "y", turns a switch off.
        /// </summary>
        private async Task GetApiData()
        {
            var resp = await ServiceContext.UserService.GetNotifySetting();
            if (CheckResult(resp))
            {
                if (resp.Result != null)
                {
                    AwardsToggle = resp.Result.AwardsStatus == "Y" ? true : false;
                    EntryAccToggle = resp.Result.IncomeStatus == "Y" ? true : false;
                    ActivityToggle = resp.Result.InvoiceStatus == "Y" ? true : false;
                }
            }
        }

        /// <summary>
        /// Clears the cached prize info, asks the servers to reset the banner, notify and
        /// app-version update times, sets four local user flags to fixed values and removes the
        /// AwardNotifyDate preference, with the loading indicator on throughout.
        /// </summary>
        private async Task ResetSetting()
        {
            IsLoading = true;
            CurrentUser.LastPrizeInfo = null;
            await SetCheckPrizeFlag();
            var updateBannerResp = await ServiceContext.UserService.ResetBannerUpdateTime();
            // The results of these CheckResult calls are not used to branch, so the resets run in
            // sequence whatever each response was.
            CheckResult(updateBannerResp);
            var updateNotifyResp = await ServiceContext.UserService.ResetNotifyUpdateTime();
            CheckResult(updateNotifyResp);
            var getAppVerResp = await ServiceContext.CommonService.ResetAppVerUpdateTime();
            CheckResult(getAppVerResp);
            UnityContext.UserInfoService.SetGuideStetting(false);
            UnityContext.UserInfoService.SetFirstInvoiceListRead(true);
            UnityContext.UserInfoService.SetFirstAwardSetting(false);
            UnityContext.UserInfoService.SetIosScreenShotAlert(true);
            var key = "AwardNotifyDate";
            // After removal, later reads of this preference get whatever default value they
            // supply.
            Preferences.Remove(key);
            IsLoading = false;
        }
    }
}
