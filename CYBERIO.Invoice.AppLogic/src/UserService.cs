/*
 * Blocking repository calls run on a worker thread through Task.Run, and the BaseService helpers
 * turn results and caught exceptions into responses. Remote calls hand back the repository's
 * response as it is, while local-store calls wrap their return value in a new success response. A
 * few methods also write what the server sent into the local store: Login and ChkVerificationCode
 * store the returned user, and GetMainData stores notices and banners. KeepUserInfo merges
 * device-only fields before storing and lets exceptions escape, and UpdatePushToken is synchronous
 * and logs failures instead of returning them.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CYBERIO.Invoice
{
    /// <summary>
    /// Account services: the remote user calls through IUserRepository and the signed-in user,
    /// banners, notices, logs and member cards kept through ILocalUserRrpository. Results and
    /// exceptions come back as Response objects.
    /// </summary>
    public class UserService : BaseService
    {
        /// <summary>
        /// Set only by the constructor and never checked for null, so a null repository fails at
        /// its first use; inside the try blocks below that failure becomes an error response.
        /// </summary>
        private IUserRepository userRepository;
        private ILocalUserRrpository localUserRrpository;

        /// <summary>
        /// Both arguments are stored as given, with no null check.
        /// </summary>
        public UserService(IUserRepository userRepository, ILocalUserRrpository localUserRrpository)
        {
            this.userRepository = userRepository;
            this.localUserRrpository = localUserRrpository;
        }

        public Response<UserInfo> GetCurrentUser()
        {
            try
            {
                // Runs on the caller's thread, unlike the other methods. A null user from the
                // store still gives a success response, with a null Result.
                return CreateSucessResponse(localUserRrpository.GetUserInfo());
            }
            catch (Exception ex)
            {
                return CreateErrorResponse<UserInfo>(ex);
            }
        }

        /// <summary>
        /// Takes the user the server sent back, keeps on it what only this device knows (prize
        /// list version, backup times, push token), stores it and returns it.
        /// </summary>
        public async Task<UserInfo> KeepUserInfo(UserInfo newUser, UserInfo currentUser)
        {
            // With no current user, newUser is stored exactly as the server sent it.
            if (currentUser != null)
            {
                // The ??= operator copies a field only where the server's value is null. For
                // example, if the server sends a null PushToken and the current user holds one,
                // the stored token is kept; a non-null server value always wins.
                newUser.LastPrizeInfo ??= currentUser.LastPrizeInfo;
                newUser.CheckPrizeFlag ??= currentUser.CheckPrizeFlag;
                newUser.PushToken ??= currentUser.PushToken;
                newUser.UserImage ??= currentUser.UserImage;
                newUser.BackupTime ??= currentUser.BackupTime;
                newUser.BackupRestoreTime ??= currentUser.BackupRestoreTime;
                newUser.BackupDeleteTime ??= currentUser.BackupDeleteTime;
            }
            // There is no try/catch here, so an exception from the store reaches the caller
            // through the awaited task.
            await Task.Run(() => localUserRrpository.UpdateUserInfo(newUser));
            return newUser;
        }

        /// <summary>
        /// Asks the server for the home page data, telling it what this device already holds; the
        /// notices and banners it sends back are stored locally.
        /// </summary>
        public async Task<Response<MainData>> GetMainData(DateTime? customerServiceTime)
        {
            try
            {
                // The await sits inside the try, so an exception thrown in the lambda, whether
                // from the repository or from the local store, is caught below and returned as an
                // error response.
                return await Task.Run(() =>
                {
                    // The request reports the local last notice and banner times, the banner count
                    // and the caller's customer service time. These are read on the worker thread
                    // just before the call.
                    var response = userRepository.GetMainPageData(new MainDataRequest
                    {
                        NotifyTime = localUserRrpository.GetLastNotifyDateTime(),
                        BannerTime = localUserRrpository.GetLastBannerDateTime(),
                        BannerCount = localUserRrpository.GetBannerCount(),
                        CustomerServiceTime = customerServiceTime,
                    });
                    // CheckResult returns null only on success. Nothing is stored on a failure
                    // code or a null Result, and the response still goes back to the caller.
                    if (CheckResult(response) == null && response.Result != null)
                    {
                        // A null or empty list skips the update, so the notices already stored are
                        // left as they are.
                        if (response.Result.NotifyItems != null && response.Result.NotifyItems.Count > 0)
                        {
                            localUserRrpository.UpdateNotifyItem(response.Result.NotifyItems);
                        }
                        if (response.Result.Banners != null && response.Result.Banners.Count > 0)
                        {
                            localUserRrpository.UpdateBanner(response.Result.Banners);
                        }
                    }
                    // The raw server response is returned, not the CheckResult output, so callers
                    // see the server's own return code.
                    return response;
                });
            }
            catch (Exception ex)
            {
                return CreateErrorResponse<MainData>(ex);
            }
        }

        /// <summary>
        /// Stores the new push token and tells the server.
        /// </summary>
        public void UpdatePushToken(UserInfo user, string token, string os, string deviceId)
        {
            // Order matters. If the local update throws, user.PushToken keeps its old value and
            // the server is not called; if the server call throws, the local store and the
            // in-memory user already hold the new token.
            try
            {
                localUserRrpository.UpdatePushToken(user, token);
                user.PushToken = token;
                // The returned response is ignored, so a failure code from the server goes
                // unnoticed here.
                userRepository.UpdateToken(new TokenUpdateReq { Token = token, Platform = os, DeviceId = deviceId });
            }
            catch (Exception ex)
            {
                // An exception thrown by AddLog itself is not caught and escapes this method.
                localUserRrpository.AddLog(new Log { Message = ex.Message, StackTrace = ex.StackTrace, CreateTime = DateTime.Now });
            }
        }

        public async Task<Response<LoginData>> Login(LoginInfo info)
        {
            try
            {
                return await Task.Run(() =>
                {
                    var response = userRepository.Login(info);
                    // The signed-in user is kept locally, so GetCurrentUser returns it.
                    if (CheckResult(response) == null && response.Result?.User != null)
                    {
                        // The null-conditional Result?.User means a success response with no
                        // Result stores nothing and does not throw.
                        localUserRrpository.UpdateUserInfo(response.Result.User);
                    }
                    return response;
                });
            }
            catch (Exception ex)
            {
                return CreateErrorResponse<LoginData>(ex);
            }
        }

        public async Task<Response<LoginData>> ChkVerificationCode(ChkVerificationCodeReq req)
        {
            try
            {
                return await Task.Run(() =>
                {
                    var response = userRepository.ChkVerificationCode(req);
                    // The signed-in user is kept locally, so GetCurrentUser returns it.
                    if (CheckResult(response) == null && response.Result?.User != null)
                    {
                        localUserRrpository.UpdateUserInfo(response.Result.User);
                    }
                    return response;
                });
            }
            catch (Exception ex)
            {
                return CreateErrorResponse<LoginData>(ex);
            }
        }

        /// <summary>
        /// info defaults to null and is passed to the repository unchanged.
        /// </summary>
        public async Task<Response> Forget(RegisterAndForgetInfo info = null)
        {
            try
            {
                // Remote responses are returned without CheckResult, so a server failure code
                // arrives as is; callers must test ReturnCode themselves.
                return await Task.Run(() => userRepository.Forget(info));
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }
        }

        public async Task<Response> Register(RegisterAndForgetInfo info)
        {
            try
            {
                return await Task.Run(() => userRepository.Register(info));
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }
        }

        public async Task<Response> AppCarRegOTP(AppCarRegOTPInfo req)
        {
            try
            {
                return await Task.Run(() => userRepository.AppCarRegOTP(req));
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }
        }

        public async Task<Response<List<CardItem>>> GetCarrierList()
        {
            try
            {
                // Same pattern: only an exception thrown by the repository call becomes an error
                // response, with code "-1".
                return await Task.Run(() => userRepository.GetCarrierList());
            }
            catch (Exception ex)
            {
                return CreateErrorResponse<List<CardItem>>(ex);
            }
        }

        public async Task<Response<List<Bank>>> GetCodeList()
        {
            try
            {
                return await Task.Run(() => userRepository.GetCodeList());
            }
            catch (Exception ex)
            {
                return CreateErrorResponse<List<Bank>>(ex);
            }
        }

        public async Task<Response<List<DonateSetting>>> GetDonateItems()
        {
            try
            {
                return await Task.Run(() => userRepository.GetDonateItems());
            }
            catch (Exception ex)
            {
                return CreateErrorResponse<List<DonateSetting>>(ex);
            }
        }

        public async Task<Response<NotifySettingModel>> GetNotifySetting()
        {
            try
            {
                return await Task.Run(() => userRepository.GetNotifySetting());
            }
            catch (Exception ex)
            {
                return CreateErrorResponse<NotifySettingModel>(ex);
            }
        }

        public async Task<Response> UpdateNotifySetting(NotifySettingModel req)
        {
            try
            {
                return await Task.Run(() => userRepository.UpdateNotifySetting(req));
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }
        }

        public async Task<Response<CardVerifyCode>> GetCardVerifyCode(CardVerifyCodeReq req)
        {
            try
            {
                return await Task.Run(() => userRepository.GetCardVerifyCode(req));
            }
            catch (Exception ex)
            {
                return CreateErrorResponse<CardVerifyCode>(ex);
            }
        }

        public async Task<Response> SentCarrierCardData(SendCarrierReq req)
        {
            try
            {
                return await Task.Run(() => userRepository.SentCarrierCardData(req));
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }
        }

        public async Task<Response> SentCreditCardData(SendCreditCardReq req)
        {
            try
            {
                return await Task.Run(() => userRepository.SentCreditCardData(req));
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }
        }

        public async Task<Response> UpdateUserData(UpdateUserDataReq req)
        {
            try
            {
                return await Task.Run(() => userRepository.UpdateUserData(req));
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }
        }

        public async Task<Response> ChangeVerificationCode(ChangeVerificationReq req)
        {
            try
            {
                return await Task.Run(() => userRepository.ChangeVerificationCode(req));
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }
        }

        public async Task<Response> UpdateIDAccount(UpdateIDAccountReq req)
        {
            try
            {
                return await Task.Run(() => userRepository.UpdateIDAccount(req));
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }
        }

        public async Task<Response<GoogleAuth>> GetAccessToken(string authCode)
        {
            try
            {
                // The auth code is passed through unchanged; a GoogleAuth result comes back only
                // as the repository builds it.
                return await Task.Run(() => userRepository.GetAccessToken(authCode));
            }
            catch (Exception ex)
            {
                return CreateErrorResponse<GoogleAuth>(ex);
            }
        }

        public async Task<Response<GetMemberCardListResp>> GetMemberCardList(GetMemberCardListReq req)
        {
            try
            {
                return await Task.Run(() => userRepository.GetMemberCardList(req));
            }
            catch (Exception ex)
            {
                return CreateErrorResponse<GetMemberCardListResp>(ex);
            }
        }

        public async Task<Response<MemberCardAggregateResp>> MemberCardAggregate(MemberCardAggregateReq req)
        {
            try
            {
                // The public name MemberCardAggregate maps to the repository's
                // GetMemberCardAggregate.
                return await Task.Run(() => userRepository.GetMemberCardAggregate(req));
            }
            catch (Exception ex)
            {
                return CreateErrorResponse<MemberCardAggregateResp>(ex);
            }
        }

        public async Task<Response> RenameCarrierAggregate(RenameCarrierAggregateReq req)
        {
            try
            {
                return await Task.Run(() => userRepository.RenameCarrierAggregate(req));
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }
        }

        public async Task<Response> ReleaseCarrierAggregate(ReleaseCarrierAggregateReq req)
        {
            try
            {
                return await Task.Run(() => userRepository.ReleaseCarrierAggregate(req));
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }
        }

        /// <summary>
        /// This overload asks the server; the overload taking mobileBarcode reads the local store
        /// instead.
        /// </summary>
        public async Task<Response<List<MemberCard>>> GetStoreList()
        {
            try
            {
                return await Task.Run(() => userRepository.GetStoreList());
            }
            catch (Exception ex)
            {
                return CreateErrorResponse<List<MemberCard>>(ex);
            }
        }

        public async Task<Response> UpdateUserInfo(UserInfo info)
        {
            try
            {
                // The success response is built only after the awaited store call returns without
                // throwing.
                await Task.Run(() => localUserRrpository.UpdateUserInfo(info));
                return CreateSucessResponse();
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }
        }

        /// <summary>
        /// flag is handed to the local Logout unchanged; no server call is made here.
        /// </summary>
        public async Task<Response> Logout(bool flag)
        {
            try
            {
                await Task.Run(() => localUserRrpository.Logout(flag));
                return CreateSucessResponse();
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }
        }

        public async Task<Response<List<Banner>>> GetLoaclBanners()
        {
            try
            {
                // Local reads are wrapped as success, so a null list from the store still gives a
                // success response with a null Result.
                return CreateSucessResponse(await Task.Run(() => localUserRrpository.GetBanners()));
            }
            catch (Exception ex)
            {
                return CreateErrorResponse<List<Banner>>(ex);
            }
        }

        public async Task<Response<List<NotifyItem>>> GetNotifyItem()
        {
            try
            {
                return CreateSucessResponse(await Task.Run(() => localUserRrpository.GetNotifyItems()));
            }
            catch (Exception ex)
            {
                return CreateErrorResponse<List<NotifyItem>>(ex);
            }
        }

        public async Task<Response> AddLog(Log log)
        {
            try
            {
                await Task.Run(() => localUserRrpository.AddLog(log));
                return CreateSucessResponse();
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }
        }

        public async Task<Response> ResetBannerUpdateTime()
        {
            try
            {
                // A local-only reset; nothing is sent to the server.
                await Task.Run(() => localUserRrpository.ResetBannerUpdateTime());
                return CreateSucessResponse();
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }
        }

        public async Task<Response> ResetNotifyUpdateTime()
        {
            try
            {
                await Task.Run(() => localUserRrpository.ResetNotifyUpdateTime());
                return CreateSucessResponse();
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }
        }

        /// <summary>
        /// Reads member cards from the local store for one mobile barcode, unlike the parameterless
        /// overload, which calls the server.
        /// </summary>
        public async Task<Response<List<MemberCard>>> GetStoreList(string mobileBarcode)
        {
            try
            {
                return CreateSucessResponse(await Task.Run(() => localUserRrpository.GetStoreList(mobileBarcode)));
            }
            catch (Exception ex)
            {
                return CreateErrorResponse<List<MemberCard>>(ex);
            }
        }

        public async Task<Response> AddMemberCard(MemberCard card)
        {
            try
            {
                await Task.Run(() => localUserRrpository.AddMemberCard(card));
                return CreateSucessResponse();
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }
        }

        public async Task<Response> UpdateMemberCard(MemberCard card)
        {
            try
            {
                await Task.Run(() => localUserRrpository.UpdateMemberCard(card));
                return CreateSucessResponse();
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }
        }

        public async Task<Response> DeleteMemberCard(MemberCard card)
        {
            try
            {
                await Task.Run(() => localUserRrpository.DeleteMemberCard(card));
                return CreateSucessResponse();
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }
        }

        /// <summary>
        /// All four arguments go to the local store unchanged. On an exception, the error response
        /// sets only the error data and code, so callers should check ReturnCode before reading
        /// Result.
        /// </summary>
        public async Task<Response<bool>> CheckMemberCardExist(string mobileBarcode, string storeName, string cardNum, int id)
        {
            try
            {
                return CreateSucessResponse(await Task.Run(() => localUserRrpository.CheckMemberCardExist(mobileBarcode, storeName, cardNum, id)));
            }
            catch (Exception ex)
            {
                return CreateErrorResponse<bool>(ex);
            }
        }
    }
}
