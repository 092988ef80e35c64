/*
 * Contract for local storage of account and app data. GetUserInfo takes no key, while temporary
 * accounts and member cards are looked up by mobile barcode. It also holds notification and banner
 * lists with their last update times, logs, and the push token.
 */
using System;
using System.Collections.Generic;

namespace CYBERIO.Invoice
{
    /// <summary>
    /// The type name is spelled Rrpository; implementations must match that spelling.
    /// </summary>
    public interface ILocalUserRrpository
    {
        //更新使用者資料
        void UpdateUserInfo(UserInfo info);

        //查詢使用者資料
        UserInfo GetUserInfo();

        //登出
        void Logout(bool flag);

        //獲取最後通知時間
        DateTime? GetLastNotifyDateTime();


        //獲取最後輪播banner時間
        DateTime? GetLastBannerDateTime();

        //獲取輪播banner總數
        int GetBannerCount();

        //更新通知資料
        void UpdateNotifyItem(List<NotifyItem> notifyItems);

        //更新輪播banner
        void UpdateBanner(List<Banner> banners);
        //獲取通知列表
        List<NotifyItem> GetNotifyItems();
        //獲取輪播banner列表
        List<Banner> GetBanners();


        //新增Log Log
        void AddLog(Log log);

        //查詢Log
        List<Log> GetAllLog();

        //刪除全部Log
        void DeleteAllLog();

        //更新推播Token
        void UpdatePushToken(UserInfo user, string pushToken);

        //取得暫存帳號資料
        UserInfo GetTempUserInfo(string mobileBarcode);

        /// <summary>
        /// Returns the member cards stored under one mobile barcode.
        /// </summary>
        List<MemberCard> GetStoreList(string mobileBarcode);
        void AddMemberCard(MemberCard card);
        void UpdateMemberCard(MemberCard card);
        void DeleteMemberCard(MemberCard card);
        /// <summary>
        /// Besides barcode, store name and card number, the check also takes a card Id.
        /// </summary>
        bool CheckMemberCardExist(string MobileBarcode, string StoreName, string CardNum, int Id);
        void ResetBannerUpdateTime();
        void ResetNotifyUpdateTime();
    }
}
