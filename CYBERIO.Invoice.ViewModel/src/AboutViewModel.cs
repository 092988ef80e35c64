/*
 * Loads the app's about information for the running platform and offers two commands that dial its
 * service phone or open its link through the system launcher. GetConnectionData picks an Android
 * or iOS request key, calls the common service inside a loading scope, and stores the result in
 * AboutItem, whose setter raises a change notification so bindings refresh.
 */
using System;
using System.Windows.Input;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;

namespace CYBERIO.Invoice.ViewModel
{
    public class AboutViewModel:BaseViewModel
    {
        public string CompanyName { get; set; }

        public string SystemName { get; set; }

        public string Copyright { get; set; }

        public ICommand OnCall { get; set; }

        public ICommand OpenUrl { get; set; }

        private AboutAPPItem aboutItem;

        public AboutAPPItem AboutItem
        {
            get { return aboutItem; }
            set
            {
                aboutItem = value;
                RaisePropertyChange(nameof(AboutItem));
            }

        }

        public AboutViewModel()
        { 
            // Both commands read AboutItem only when run, so they depend on GetConnectionData
            // having filled it beforehand.
            this.OnCall = new DelayCommand(async obj => await Launcher.TryOpenAsync(new Uri("tel:" + AboutItem.ServicePhone)));
            this.OpenUrl = new DelayCommand(async obj => await Launcher.TryOpenAsync(new Uri(AboutItem.UrlLink)));
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override async void GetConnectionData(object arg)
        {
            base.GetConnectionData(arg);

            using(this.LoadingScope)
            {
                string type = Device.RuntimePlatform == "Android" ? "AboutApp_Android" : "AboutApp_iOS";

                var data = await ServiceContext.CommonService.GetAboutApp(new AboutAPPReq() { AboutAPP = type });

                if (CheckResult(data, true))
                {
                    AboutItem = data.Result;
                }
            }
        }
    }
}
