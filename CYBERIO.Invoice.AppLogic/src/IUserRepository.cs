/*
 * Contract for the app's server calls: login, registration, OTP and password recovery, settings,
 * card uploads, log uploads, token updates and member-card or carrier-aggregate queries. Each
 * member is synchronous and returns Response, or Response<T> when data comes back. Most calls take
 * one request object and none take a UserInfo, so whatever session or identity a call needs has to
 * reach the implementation some other way.
 */
using System.Collections.Generic;

namespace CYBERIO.Invoice
{
    /// <summary>
    /// Members here return their results as values inside Response wrappers; none are declared as
    /// tasks.
    /// </summary>
    public interface IUserRepository
        {
            
            /// <summary>
            /// Exchanges an authorization code for a GoogleAuth result; unlike most members it
            /// takes a raw string rather than a request object.
            /// </summary>
            Response<GoogleAuth> GetAccessToken(string authCode);

            //取得初始資訊
            Response GetInitialData();

            //取得智慧卡類型代碼
            Response<List<CardItem>> GetCarrierList();

            //取得銀行代碼
            Response<List<Bank>> GetCodeList();

            //登入
            Response<LoginData> Login(LoginInfo info);

            //註冊
            Response Register(RegisterAndForgetInfo info);

            //AppCarRegOTP  重新發送OTP
            Response AppCarRegOTP(AppCarRegOTPInfo req);

            //忘記密碼
            Response Forget(RegisterAndForgetInfo info = null);

            //主畫面資訊
            Response<MainData> GetMainPageData(MainDataRequest data);

            //捐贈項目設定
            Response<List<DonateSetting>> GetDonateItems();

            ///推播設定資訊
            Response<NotifySettingModel> GetNotifySetting();

            //推播設定更新
            Response UpdateNotifySetting(NotifySettingModel req);

            //取得信用卡驗證碼
            Response<CardVerifyCode> GetCardVerifyCode(CardVerifyCodeReq req);

            //上載信用卡資訊
            Response SentCreditCardData(SendCreditCardReq req);

            //上載載具卡資訊
            Response SentCarrierCardData(SendCarrierReq req);

            //更新帳號資訊
            Response UpdateUserData(UpdateUserDataReq req);

            //檢查驗證碼
            Response<LoginData> ChkVerificationCode(ChkVerificationCodeReq req);

            //找回密碼後，用驗證碼更改密碼
            Response ChangeVerificationCode(ChangeVerificationReq req);

            //上傳附有財政部資訊的Log
            Response SentException(SendExceptionLogReq req);

            //上傳沒有財政部資訊的Log
            Response SentOtherException(SendOtherExceptionLogReq req);

            //更新例外購買帳號資料
            Response UpdateIDAccount(UpdateIDAccountReq req);

            //更新與FCM相關Token
            Response UpdateToken(TokenUpdateReq req);

            //發送自定義 Log
            Response UploadExcepitionLog(LogReq data);


            //取得超商類型清單
            Response<List<MemberCard>> GetStoreList();

            //取得超商消費紀錄
            Response<GetMemberCardListResp> GetMemberCardList(GetMemberCardListReq req);

            /// <summary>
            /// Fetches aggregate member-card data described by the request object.
            /// </summary>
            Response<MemberCardAggregateResp> GetMemberCardAggregate(MemberCardAggregateReq req);

            /// <summary>
            /// Returns a plain Response, so callers get no typed payload back after a rename.
            /// </summary>
            Response RenameCarrierAggregate(RenameCarrierAggregateReq req);

            /// <summary>
            /// Like the rename call, this returns only a plain Response with no data.
            /// </summary>
            Response ReleaseCarrierAggregate(ReleaseCarrierAggregateReq req);
        }
    

}
