/*
 * Holds shared dependencies: Current is one Unity container, created with its diagnostic
 * extension, and ServiceContext resolves from it. The other properties look up platform services
 * through MAUI's DependencyService on each read and cache nothing. Current has a private setter,
 * so outside code can use the container but cannot replace it.
 */
using CYBERIO.Invoice;
using Microsoft.Maui.Controls;
using Unity;
using Unity.Extension;

namespace CYBERIO.Invoice.ViewModel
{
    /// <summary>
    /// 相依性服務
    /// </summary>
    public static class UnityContext
    {
        /// <summary>
        /// 目前UnityContainer執行個體
        /// </summary>
        public static IUnityContainer Current { get; private set; } = new UnityContainer().AddExtension(new Diagnostic());

        /// <summary>
        /// 頁面跳轉Service
        /// </summary>
        public static INavigationService NavigationService
        {
            // Looked up on every access; PushNavigate calls it directly, without going through a
            // view model.
            get
            {
                return DependencyService.Get<INavigationService>();
            }
        }

        /// <summary>
        /// 訊息Service
        /// </summary>
        public static IAlertService MessageService
        {
            get
            {
                return DependencyService.Get<IAlertService>();
            }
        }

        /// <summary>
        /// UserInfo Service
        /// </summary>
        public static IUserInfoService UserInfoService
        {
            get
            {
                return DependencyService.Get<IUserInfoService>();
            }
        }

        public static IConnection ConnectionService
        {
            get
            {
                return DependencyService.Get<IConnection>();
            }
        }

        public static IDeviceService DeviceService
        {
            get
            {
                return DependencyService.Get<IDeviceService>();
            }
        }

        public static IAppVersion AppVersionService
        { 
            get
            {
                return DependencyService.Get<IAppVersion>();
            }
        }
    }
}
