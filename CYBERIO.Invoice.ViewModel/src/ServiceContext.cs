/*
 * Static access point that resolves services from the Unity container in UnityContext. Most
 * services are resolved on first access and cached in static fields, so later reads return that
 * same instance. AppService is the exception and is resolved again on every read. Because of the
 * caching, a registration changed after first access is not seen by these getters.
 */
using Unity;

namespace CYBERIO.Invoice.ViewModel
{
    public static class ServiceContext
    {
        private static CommonService commonService = null;

        public static CommonService CommonService
        {
            get
            {
                if (commonService == null)
                {
                    commonService = UnityContext.Current.Resolve<CommonService>();
                }

                return commonService;
            }
        }

        private static InvoiceService invoiceService = null;

        public static InvoiceService InvoiceService
        {
            get
            {
                if (invoiceService == null)
                {
                    invoiceService = UnityContext.Current.Resolve<InvoiceService>();
                }

                return invoiceService;
            }
        }

        private static GOVService govService = null;

        public static GOVService GOVService
        {
            get
            {
                if (govService == null)
                {
                    govService = UnityContext.Current.Resolve<GOVService>();
                }

                return govService;
            }
        }

        private static UserService userService = null;

        public static UserService UserService
        {
            get
            {
                if (userService == null)
                {
                    userService = UnityContext.Current.Resolve<UserService>();
                }

                return userService;
            }
        }

        /// <summary>
        /// Not cached: each read asks the container again, so the result follows the lifetime
        /// IAppService is registered with.
        /// </summary>
        public static IAppService AppService
        {
            get
            {
                return UnityContext.Current.Resolve<IAppService>();
            }
        }

        private static MyInvoiceListService myInvoiceListService = null;

        public static MyInvoiceListService MyInvoiceListService
        {
            get
            {
                if (myInvoiceListService == null)
                {
                    myInvoiceListService = UnityContext.Current.Resolve<MyInvoiceListService>();
                }

                return myInvoiceListService;
            }
        }
    }
}
