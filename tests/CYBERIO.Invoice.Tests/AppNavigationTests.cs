/*
 * Builds the real App in-process. Every device interface is registered as a DispatchProxy that
 * returns defaults, a dispatcher runs each action at once on the calling thread, the screen is a
 * fixed portrait display, and environment variables send the database to a per-instance temp
 * folder and the API to loopback port 1. One test builds every page in NavigationService.PageMap
 * with its view model. The other drives NavigationService from login through the flyout home, a
 * detail page and back, and on to a tabbed detail. xUnit makes a new instance for each test, so
 * each test gets its own folder, which Dispose deletes.
 */
using System.Reflection;
using CYBERIO.Invoice.App;
using CYBERIO.Invoice.Interface;
using CYBERIO.Invoice.ViewModel;
using Microsoft.Maui.Dispatching;
using AppClass = CYBERIO.Invoice.App.App;

namespace CYBERIO.Invoice.Tests
{
    /// <summary>The app as the device starts it: device services registered, App made, then its pages and navigation.</summary>
    public class AppNavigationTests : IDisposable
    {
        /// <summary>
        /// A new temp folder for each instance; Dispose removes it with everything in it.
        /// </summary>
        private readonly string folder = Directory.CreateTempSubdirectory("cyberio-app-").FullName;

        public AppNavigationTests()
        {
            // Set before any App is made, so dispatched work runs synchronously on the test
            // thread.
            DispatcherProvider.SetCurrent(new InlineDispatcher());
            Environment.SetEnvironmentVariable("CYBERIO_DB_PATH", Path.Combine(folder, "app.db3"));
            Environment.SetEnvironmentVariable("CYBERIO_API_URL", "http://127.0.0.1:1/");
            // Each interface is registered as one shared proxy instance.
            Register<IAlertService>();
            Register<IAppVersion>();
            Register<IDeviceService>();
            Register<IPicturePicker>();
            Register<IPostNotificationPermissionService>();
            Register<IBackupService>();
            // The phone's screen (a page sizes its list from it); MAUI's hook for it is internal.
            typeof(DeviceDisplay).GetMethod("SetCurrent", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new Screen() });
        }

        public void Dispose() => Directory.Delete(folder, true);

        [Fact]
        public void EveryMappedPageOpensWithItsViewModel()
        {
            var app = new AppClass();
            // A new App starts on SplashPage.
            Assert.IsType<SplashPage>(app.MainPage);
            // A current user is set before any page or view model is built.
            DependencyService.Get<IUserInfoService>().SetCurrentUser(new UserInfo { MobileBarcode = "/AB+123", Mobile = "0912345678" });
            var vmTypes = typeof(BaseViewModel).Assembly.GetTypes();
            foreach (var (key, pageType) in NavigationService.PageMap)
            {
                // Finds the view model whose type name equals the map key; keys with no such type
                // build their page with a null view model.
                var vmType = vmTypes.FirstOrDefault(t => t.Name == key);
                var vm = vmType == null ? null : Create(vmType);
                var page = NavigationService.CreatePage(key, vm);
                Assert.IsType(pageType, page);
                if (vm != null)
                    Assert.Contains(vm, page is TabbedPage tabbed ? new[] { tabbed.BindingContext, tabbed.CurrentPage.BindingContext } : new[] { page.BindingContext });
            }
        }

        [Fact]
        public async Task LoginThenHomeThenAPageAndBack()
        {
            var app = new AppClass();
            var navigation = (NavigationService)DependencyService.Get<INavigationService>();

            await navigation.NavigateAsync(new LoginViewModel());
            // After login navigation, MainPage is a NavigationPage whose current page is
            // LoginPage.
            Assert.IsType<LoginPage>(((NavigationPage)app.MainPage).CurrentPage);

            await navigation.NavigateAsync(new HomeViewModel());
            // Home navigation replaces MainPage with a FlyoutPage: MenuPage as the flyout and a
            // NavigationPage as the detail.
            var flyout = Assert.IsType<FlyoutPage>(app.MainPage);
            Assert.IsType<MenuPage>(flyout.Flyout);
            var detail = (NavigationPage)flyout.Detail;
            Assert.IsType<HomePage>(detail.CurrentPage);

            // Navigating by name pushes onto the detail stack, and GoBackAsync with the home name
            // pops back to HomePage.
            await navigation.NavigateAsync(nameof(AboutViewModel));
            Assert.IsType<AboutPage>(detail.CurrentPage);
            await navigation.GoBackAsync(nameof(HomeViewModel));
            Assert.IsType<HomePage>(detail.CurrentPage);

            Assert.True(await navigation.NavigateDetailAsync(nameof(PrizeNoViewModel)));
            // Detail is read again here because the tabbed navigation may set a new Detail;
            // PrizeNoPage must be the selected tab.
            Assert.IsType<PrizeNoPage>(((TabbedPage)((NavigationPage)flyout.Detail).CurrentPage).CurrentPage);
        }

        /// <summary>The view model made as its callers make it, with empty arguments; null where those don't do.</summary>
        private static object Create(Type type)
        {
            try
            {
                // Takes the public constructor with the fewest parameters. Each argument is a new
                // instance when its type has a public parameterless constructor, and null
                // otherwise; a string parameter, for example, gets null.
                var ctor = type.GetConstructors().OrderBy(c => c.GetParameters().Length).First();
                return ctor.Invoke(ctor.GetParameters().Select(p => p.ParameterType.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(p.ParameterType) : null).ToArray());
            }
            catch (TargetInvocationException)
            {
                // A constructor that throws arrives wrapped in TargetInvocationException, and the
                // page is then built without a view model.
                return null;
            }
        }

        /// <summary>
        /// DispatchProxy.Create needs T to be an interface, and every call on the proxy goes to
        /// NullDevice.Invoke.
        /// </summary>
        private static void Register<T>() where T : class => DependencyService.RegisterSingleton(DispatchProxy.Create<T, NullDevice>());

        /// <summary>A device service that does nothing and answers defaults.</summary>
        public class NullDevice : DispatchProxy
        {
            protected override object Invoke(MethodInfo targetMethod, object[] args)
            {
                var type = targetMethod.ReturnType;
                if (type == typeof(Task))
                    return Task.CompletedTask;
                // For Task<X>, calls Task.FromResult<X> through reflection with X's default, so an
                // awaited bool gives false and an awaited string gives null.
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>))
                    return typeof(Task).GetMethod(nameof(Task.FromResult)).MakeGenericMethod(type.GetGenericArguments()[0]).Invoke(null, new[] { Default(type.GetGenericArguments()[0]) });
                return Default(type);
            }
        }

        /// <summary>
        /// Value types get a boxed zero instance; reference types and void get null.
        /// </summary>
        private static object Default(Type type) => type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;

        private class Screen : IDeviceDisplay
        {
            public bool KeepScreenOn { get; set; }
            /// <summary>
            /// A 1080 by 2400 pixel portrait display at density 3, which the pages size their lists
            /// from.
            /// </summary>
            public DisplayInfo MainDisplayInfo => new DisplayInfo(1080, 2400, 3, DisplayOrientation.Portrait, DisplayRotation.Rotation0);
            public event EventHandler<DisplayInfoChangedEventArgs> MainDisplayInfoChanged { add { } remove { } }
        }

        private class InlineDispatcher : IDispatcherProvider, IDispatcher
        {
            public IDispatcher GetForCurrentThread() => this;
            public bool IsDispatchRequired => false;
            public bool Dispatch(Action action) { action(); return true; }
            /// <summary>
            /// The delay is ignored and the action runs at once; timers are not supported and
            /// throw.
            /// </summary>
            public bool DispatchDelayed(TimeSpan delay, Action action) { action(); return true; }
            public IDispatcherTimer CreateTimer() => throw new NotSupportedException();
        }
    }
}
