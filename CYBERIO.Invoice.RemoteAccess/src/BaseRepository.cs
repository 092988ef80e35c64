/*
 * Holds what every repository shares (base Url, Timeout, a callback that returns the current user,
 * and an app service queried for version and OS) and builds the request headers. GetUserHeader
 * builds a new dictionary on each call, so a change of user between requests is picked up without
 * recreating the repository.
 */
using System;
using System.Collections.Generic;

namespace CYBERIO.Invoice.RemoteAccess
{
    public abstract class BaseRepository
    {
        private IAppService appService;
        /// <summary>
        /// No argument is checked here, so a null appService only fails later, as a
        /// NullReferenceException on the first GetUserHeader call.
        /// </summary>
        public BaseRepository(string url, int timeout, Func<UserInfo> getCurrentUser, IAppService appService)
        {
            Url = url;
            Timeout = timeout;
            GetCurrentUser = getCurrentUser;
            this.appService = appService;
        }

        public string Url { get; set; }

        public int Timeout { get; set; }

        public Func<UserInfo> GetCurrentUser { get; set; }


        protected Dictionary<string, string> GetUserHeader(bool ignoreEncrypt = false)
        {
            // With no callback set, the ?. yields null and the request carries only the version
            // and OS headers.
            var userInfo = GetCurrentUser?.DynamicInvoke() as UserInfo;
            string version = appService.GetVersionNumber();
            string os = appService.GetOS();

            var headers = new Dictionary<string, string>
            {
                { HeaderSettings.AppVersion, version },
                { HeaderSettings.OS, os },
            };

            // The four user entries are added together. A user whose Mobile, UserToken or
            // MobileBarcode is null still gets the key, with a null value.
            if (userInfo != null)
            {
                headers.Add(HeaderSettings.ValidationToken, userInfo.Mobile);
                // This header holds the same literal string for every user, not a per-device
                // value.
                headers.Add(HeaderSettings.UUID, "http://OpenUDID.org");
                headers.Add(HeaderSettings.Token, userInfo.UserToken);
                headers.Add(HeaderSettings.CarrierCode, userInfo.MobileBarcode);
            }

            // Only the four prize-data calls in InvoiceRepository pass true.
            if (ignoreEncrypt)
            {
                headers.Add(HeaderSettings.IgnoreEncrypt, "none");
            }

            return headers;
        }
    }
}
