/*
 * Fetches government-published lists from the GOV routes: Q&A entries, announcements and award
 * locations. Each method builds a new TPHttpClient per call and posts only the user headers, with
 * no body, so the headers alone identify the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace CYBERIO.Invoice.RemoteAccess
{
    public class GOVRepository : BaseRepository, IGOVRepository
    {
        public GOVRepository(string url, int timeout, Func<UserInfo> getCurrentUser, IAppService appService) : base(url, timeout ,getCurrentUser, appService)
        {
        }

        /// <summary>
        /// 取得Q&amp;A
        /// </summary>
        /// <returns></returns>
        public Response<List<QAItem>> GetQA()
        {
            var api = Path.Combine(Url, "GOV/GetQA");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            return http.PostRequest<Response<List<QAItem>>>(GetUserHeader());
        }

        /// <summary>
        /// 取得中奖通知
        /// </summary>
        /// <returns></returns>
        public Response<List<AnnounceItem>> GetAnnounce()
        {
            var api = Path.Combine(Url, "GOV/GetAnnounce");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            return http.PostRequest<Response<List<AnnounceItem>>>(GetUserHeader());
        }

        /// <summary>
        /// 取得領獎說明
        /// </summary>
        /// <returns></returns>
        public Response<List<LocationData>> GetLocation()
        {
            // GetLocation reads the GetAwardsLoc route, whose name does not match the method name.
            var api = Path.Combine(Url, "GOV/GetAwardsLoc");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            return http.PostRequest<Response<List<LocationData>>>(GetUserHeader());
        }
    }
}
