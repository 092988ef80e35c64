/*
 * Shows a splash screen backed by a SplashViewModel built from the given init type. On Android,
 * each appearance awaits the global notification-permission service, and GoNext hands navigation
 * to the view model.
 */
using CYBERIO.Invoice.Interface;
using CYBERIO.Invoice.ViewModel;
using Microsoft.Maui.Controls.Xaml;

namespace CYBERIO.Invoice.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SplashPage : BasePage
    {
        public SplashPage(string initType)
        {
            BindingContext = new SplashViewModel(initType);
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (DeviceInfo.Current.Platform == DevicePlatform.Android)
            {
                await DependencyService.Get<IPostNotificationPermissionService>(DependencyFetchTarget.GlobalInstance).CheckAndRequestPermissions();
            }
        }

        /// <summary>
        /// Relies on BindingContext still being the SplashViewModel set in the constructor; any
        /// other object there makes the cast yield null and the call throw.
        /// </summary>
        public void GoNext()
        {
            (BindingContext as SplashViewModel).GoNext();
        }
    }
}
