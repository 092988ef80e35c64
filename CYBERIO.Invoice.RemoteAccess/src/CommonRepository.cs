/*
 * Wraps the server's common routes, which return app-wide reference data such as terms, bank
 * codes, the about page, navigation items, version info, parameters and system code texts. Every
 * method joins a fixed route onto Url and opens a new TPHttpClient with the shared Timeout. It
 * then sends the headers from GetUserHeader and gets back the reply typed as a Response of the
 * expected item. Methods that take a request object hand it to PostJsonRequest, and the rest call
 * PostRequest with headers only. No state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace CYBERIO.Invoice.RemoteAccess
{
    public class CommonRepository : BaseRepository, ICommonRepository
    {
        public CommonRepository(string url, int timeout, Func<UserInfo> getCurrentUser, IAppService appService) : base(url, timeout ,getCurrentUser, appService)
        {
        }

        /// <summary>
        /// 取得中奬通知服務條款
        /// </summary>
        /// <returns></returns>
        public Response<TermsItem> GetServiceTerm()
        {
            var api = Path.Combine(Url, "common/GetServiceTerm");
            // A client is built per call and reads Timeout at that moment, so changing the Timeout
            // property affects only later requests.
            TPHttpClient http = new TPHttpClient(api, Timeout);
            return http.PostRequest<Response<TermsItem>>(GetUserHeader());
        }

        /// <summary>
        /// 取得領獎銀行代號表
        /// </summary>
        /// <returns></returns>
        public Response<List<AwardBankItem>> GetBankID()
        {
            var api = Path.Combine(Url, "common/GetBankID");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            return http.PostRequest<Response<List<AwardBankItem>>>(GetUserHeader());
        }

        /// <summary>
        /// 取得關於APP
        /// </summary>
        /// <returns></returns>
        public Response<AboutAPPItem> GetAboutApp(AboutAPPReq req)
        {
            var api = Path.Combine(Url, "common/GetAboutAPP");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            // Unlike the headers-only methods around it, this one hands the request object to
            // PostJsonRequest together with the headers.
            return http.PostJsonRequest<Response<AboutAPPItem>>(req, GetUserHeader());
        }

        public Response<List<IntroduceItem>> GetAppNavigation()
        {
            // The route is spelled GetAPPNavigation, which differs from the method name, and the
            // server route is what must match.
            var api = Path.Combine(Url, "common/GetAPPNavigation");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            return http.PostRequest<Response<List<IntroduceItem>>>(GetUserHeader());
        }


        /// <summary>
        /// 取得App版本
        /// </summary>
        /// <returns></returns>
        public Response<VersionCheckInfo> GetAppVersion()
        {
            var api = Path.Combine(Url, "common/GetAppVersion");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            return http.PostRequest<Response<VersionCheckInfo>>(GetUserHeader());
        }

        /// <summary>
        /// 取得服務條款、對外公告
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Response<GetParameterResp> GetParameter(GetParameterReq req)
        {
            var api = Path.Combine(Url, "common/GetParameter");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            return http.PostJsonRequest<Response<GetParameterResp>>(req, GetUserHeader());
        }

        public Response<List<SysCodeText>> GetSysCodeText()
        {
            var api = Path.Combine(Url, "common/GetSysCodeText");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            return http.PostRequest<Response<List<SysCodeText>>>(GetUserHeader());
        }
    }
}
