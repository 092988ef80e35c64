using CommunityToolkit.Mvvm.Messaging;
using CYBERIO.Invoice.LocalAccess;
using CYBERIO.Invoice.RemoteAccess;
using CYBERIO.Invoice.ViewModel;
using Unity;
using static CYBERIO.Invoice.App.ConstantParameter;

namespace CYBERIO.Invoice.App;

/// <summary>
/// The app: its own services in DependencyService (navigation, current user, connection), the services of
/// ServiceContext in Unity over the local database and the server (ConstantParameter), the splash page first.
/// The device services (IAlertService, IAppVersion, IDeviceService, IPicturePicker, IPostNotificationPermissionService,
/// IBackupService) are the device's to register in DependencyService before the app is made.
/// </summary>
public partial class App : Application
{
    public App() : this(null)
    {
    }

    /// <param name="initType">What opened the app (a push notification's type), handed to the splash page.</param>
    public App(string initType)
    {
        InitializeComponent();
        RegisterServices();

        WeakReferenceMessenger.Default.Register<App, string, string>(this, "SplashInit", (app, message) => (app.MainPage as SplashPage)?.GoNext());
        MainPage = new SplashPage(initType);
    }

    static void RegisterServices()
    {
        DependencyService.RegisterSingleton<INavigationService>(new NavigationService());
        DependencyService.RegisterSingleton<IUserInfoService>(new UserInfoService());
        DependencyService.RegisterSingleton<IConnection>(new Connection());

        var appService = DependencyService.Get<IAppVersion>();
        Func<UserInfo> getCurrentUser = () => UnityContext.UserInfoService.GetCurrentUser();
        var container = UnityContext.Current;
        container.RegisterInstance<IAppService>(appService);
        container.RegisterInstance(DependencyService.Get<IBackupService>());
        container.RegisterInstance<ICommonRepository>(new CommonRepository(ApiUrl, ApiTimeout, getCurrentUser, appService));
        container.RegisterInstance<IGOVRepository>(new GOVRepository(ApiUrl, ApiTimeout, getCurrentUser, appService));
        container.RegisterInstance<IInvoiceRepository>(new InvoiceRepository(ApiUrl, ApiTimeout, getCurrentUser, appService));
        container.RegisterInstance<IUserRepository>(new UserRepository(ApiUrl, ApiTimeout, getCurrentUser, appService));
        container.RegisterInstance<ILocalCommonRepository>(new LocalCommonRepository(DbPath, DbKey));
        container.RegisterInstance<ILocalInvoiceRepository>(new LocalInvoiceRepository(DbPath, DbKey));
        container.RegisterInstance<ILocalUserRrpository>(new LocalUserRepository(DbPath, DbKey));
    }

    protected override void OnSleep()
    {
        base.OnSleep();
        WeakReferenceMessenger.Default.Send("sleep", "sleep");
        WeakReferenceMessenger.Default.Send("onResignActivation", "onResignActivation");
    }

    protected override void OnResume()
    {
        base.OnResume();
        WeakReferenceMessenger.Default.Send("wakeup", "wakeup");
    }
}
