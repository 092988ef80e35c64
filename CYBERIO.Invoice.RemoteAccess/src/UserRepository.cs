/*
 * Wraps the account and personal-data routes: sign-in, registration, verification codes, the main
 * page, notification settings, carrier and card aggregates, member cards and exception logging.
 * Every method builds a new TPHttpClient from Url and a route, attaches the headers from
 * GetUserHeader, and returns the reply typed as Response or as a Response of a result. Whether a
 * call carries the user token depends only on what GetCurrentUser returns at the moment of the
 * call. Calls made while it returns null send only the version and OS headers.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace CYBERIO.Invoice.RemoteAccess
{
    public class UserRepository : BaseRepository, IUserRepository
    {
        public UserRepository(string url, int timeout, Func<UserInfo> getCurrentUser, IAppService appService) : base(url, timeout, getCurrentUser, appService)
        {
        }

        /// <summary>
        /// 透過GOOGLE取得AccessToken
        /// </summary>
        /// <param name="authCode"></param>
        /// <returns></returns>
        public Response<GoogleAuth> GetAccessToken(string authCode)
        {
            // This is the only GET call in these repositories. authCode is placed into the query
            // string as given, and the full URL is built inside the constructor call.
            TPHttpClient http = new TPHttpClient(Path.Combine(Url, $"User/GoogleAuth?authCode={authCode}"), Timeout);
            return http.GetRequest<Response<GoogleAuth>>(GetUserHeader());
        }

        /// <summary>
        /// 取得初始化資料，發票日期區間、版本號、APP/卡片名稱
        /// </summary>
        /// <returns></returns>
        public Response GetInitialData()
        {
            var api = Path.Combine(Url, "User/GetInitialData");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            return http.PostRequest<Response>(GetUserHeader());
        }

        /// <summary>
        /// 取得銀行代號
        /// </summary>
        /// <returns></returns>
        public Response<List<Bank>> GetCodeList()
        {
            var api = Path.Combine(Url, "User/GetCodeList");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            return http.PostRequest<Response<List<Bank>>>(GetUserHeader());
        }

        public Response<List<CardItem>> GetCarrierList()
        {
            // GetCarrierList maps onto the GetCarrierAggregate route.
            var api = Path.Combine(Url, "User/GetCarrierAggregate");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            return http.PostRequest<Response<List<CardItem>>>(GetUserHeader());
        }

        /// <summary>
        /// 登入APP
        /// </summary>
        /// <param name="info"></param>
        public Response<LoginData> Login(LoginInfo info)
        {
            var api = Path.Combine(Url, "User/Login");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            // The user token in these headers comes from GetCurrentUser, not from the LoginData
            // returned here.
            return http.PostJsonRequest<Response<LoginData>>(info, GetUserHeader());
        }

        /// <summary>
        /// 註冊APP
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public Response Register(RegisterAndForgetInfo info)
        {
            // Registration posts to NewRegister. Forget below takes the same RegisterAndForgetInfo
            // type.
            var api = Path.Combine(Url, "User/NewRegister");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            return http.PostJsonRequest<Response>(info, GetUserHeader());
        }

        public Response AppCarRegOTP(AppCarRegOTPInfo req)
        {
            var api = Path.Combine(Url, "User/AppCarRegOTP");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            return http.PostJsonRequest<Response>(req, GetUserHeader());
        }

        /// <summary>
        /// 忘记密码
        /// </summary>
        /// <returns></returns>
        public Response Forget(RegisterAndForgetInfo info = null)
        {
            // Without info no body is posted, so the server must identify the user from the headers alone.
            var api = Path.Combine(Url, "User/ForgetVerificationCode");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            // Because of the default argument, Forget() can be called with no arguments and then
            // takes the headers-only branch. Both branches use the same route and headers.
            return info == null ? http.PostRequest<Response>(GetUserHeader()) : http.PostJsonRequest<Response>(info, GetUserHeader());
        }

        /// <summary>
        /// 取得首頁資料
        /// </summary>
        /// <returns></returns>
        public Response<MainData> GetMainPageData(MainDataRequest data)
        {
            var api = Path.Combine(Url, "User/GetMainPageData");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            // The MainDataRequest goes with the headers as the request object. It is one of the
            // reads here that needs a body.
            return http.PostJsonRequest<Response<MainData>>(data, GetUserHeader());
        }

        /// <summary>
        /// 取得愛心捐贈碼
        /// </summary>
        /// <returns></returns>
        public Response<List<DonateSetting>> GetDonateItems()
        {
            var api = Path.Combine(Url, "User/GetDonateItems");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            return http.PostRequest<Response<List<DonateSetting>>>(GetUserHeader());
        }

        /// <summary>
        /// 取得中獎訊息提醒設定
        /// </summary>
        /// <returns></returns>
        public Response<NotifySettingModel> GetNotifySetting()
        {
            var api = Path.Combine(Url, "User/GetNotifySetting");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            // GetNotifySetting and UpdateNotifySetting share NotifySettingModel, so a fetched
            // model can be edited and posted back in the same shape.
            return http.PostRequest<Response<NotifySettingModel>>(GetUserHeader());
        }

        /// <summary>
        /// 更新中獎訊息提醒設定
        /// </summary>
        /// <param name="req">req</param>
        /// <returns></returns>
        public Response UpdateNotifySetting(NotifySettingModel req)
        {
            var api = Path.Combine(Url, "User/UpdateNotifySetting");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            return http.PostJsonRequest<Response>(req, GetUserHeader());
        }

        public Response<CardVerifyCode> GetCardVerifyCode(CardVerifyCodeReq req)
        {
            var api = Path.Combine(Url, "User/GetCardVerifyCode");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            return http.PostJsonRequest<Response<CardVerifyCode>>(req, GetUserHeader());
        }

        public Response SentCreditCardData(SendCreditCardReq req)
        {
            // SentCreditCardData and SentCarrierCardData post to the SendCreditCardAggregate and
            // SendCarrierAggregate routes and return only a status Response.
            var api = Path.Combine(Url, "User/SendCreditCardAggregate");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            return http.PostJsonRequest<Response>(req, GetUserHeader());
        }

        public Response SentCarrierCardData(SendCarrierReq req)
        {
            var api = Path.Combine(Url, "User/SendCarrierAggregate");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            return http.PostJsonRequest<Response>(req, GetUserHeader());
        }

        public Response UpdateUserData(UpdateUserDataReq req)
        {
            var api = Path.Combine(Url, "User/UpdateUserData");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            return http.PostJsonRequest<Response>(req, GetUserHeader());
        }

        public Response<LoginData> ChkVerificationCode(ChkVerificationCodeReq req)
        {
            var api = Path.Combine(Url, "User/ChkVerificationCode");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            // Checking a verification code returns LoginData, the same type that Login returns.
            return http.PostJsonRequest<Response<LoginData>>(req, GetUserHeader());
        }

        public Response ChangeVerificationCode(ChangeVerificationReq req)
        {
            var api = Path.Combine(Url, "User/ChangeVerificationCode");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            return http.PostJsonRequest<Response>(req, GetUserHeader());
        }

        public Response SentException(SendExceptionLogReq req)
        {
            // SentException and UploadExcepitionLog both post to this SendExceptionLog route, with
            // different request types.
            var api = Path.Combine(Url, "User/SendExceptionLog");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            return http.PostJsonRequest<Response>(req, GetUserHeader());
        }

        public Response SentOtherException(SendOtherExceptionLogReq req)
        {
            var api = Path.Combine(Url, "User/SendOtherExceptionLog");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            return http.PostJsonRequest<Response>(req, GetUserHeader());
        }

        public Response UpdateIDAccount(UpdateIDAccountReq req)
        {
            var api = Path.Combine(Url, "User/UpdateIDAccount");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            return http.PostJsonRequest<Response>(req, GetUserHeader());
        }

        public Response UpdateToken(TokenUpdateReq req)
        {
            var api = Path.Combine(Url, "User/UpdateToken");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            // The token already in the headers comes from GetCurrentUser. This request object is
            // sent separately as the body.
            return http.PostJsonRequest<Response>(req, GetUserHeader());
        }

        public Response UploadExcepitionLog(LogReq data)
        {
            // A null log short-circuits: no request is made and a local success Response is
            // returned, so callers need not check for a missing log first.
            if (data != null)
            {
                var api = Path.Combine(Url, "User/SendExceptionLog");
                TPHttpClient http = new TPHttpClient(api, Timeout);
                return http.PostJsonRequest<Response>(data, GetUserHeader());
            }
            else
            {
                return new Response() { ReturnCode = ReturnCodes.CODE_SUCCESS, Message = "No Exception Log" };
            }
        }

        /// <summary>
        /// 取得門市列表
        /// </summary>
        /// <returns></returns>
        public Response<List<MemberCard>> GetStoreList()
        {
            // Although this method is in the user repository, the store list is read from an
            // Invoice/ route.
            var api = Path.Combine(Url, "Invoice/GetStoreList");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            return http.PostRequest<Response<List<MemberCard>>>(GetUserHeader());
        }

        public Response<GetMemberCardListResp> GetMemberCardList(GetMemberCardListReq req)
        {
            // GetMemberCardList and GetMemberCardAggregate each post a request object and return a
            // single typed wrapper rather than a list.
            var api = Path.Combine(Url, "User/GetMemberCardList");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            return http.PostJsonRequest<Response<GetMemberCardListResp>>(req, GetUserHeader());
        }

        /// <summary>
        /// 取得個人中心資訊
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Response<MemberCardAggregateResp> GetMemberCardAggregate(MemberCardAggregateReq req)
        {
            var api = Path.Combine(Url, "User/MemberCardAggregate");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            return http.PostJsonRequest<Response<MemberCardAggregateResp>>(req, GetUserHeader());
        }

        /// <summary>
        /// 更新手機條碼/我的載具名稱
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Response RenameCarrierAggregate(RenameCarrierAggregateReq req)
        {
            var api = Path.Combine(Url, "User/RenameCarrierAggregate");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            // Renaming and releasing a carrier aggregate each post their own request type and
            // return only a status Response.
            return http.PostJsonRequest<Response>(req, GetUserHeader());
        }

        /// <summary>
        /// 釋放手機條碼/我的載具
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Response ReleaseCarrierAggregate(ReleaseCarrierAggregateReq req)
        {
            var api = Path.Combine(Url, "User/ReleaseCarrierAggregate");
            TPHttpClient http = new TPHttpClient(api, Timeout);
            return http.PostJsonRequest<Response>(req, GetUserHeader());
        }
    }
}
