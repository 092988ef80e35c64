/*
 * Stores the app's local SQLite data for the signed-in user, banners, notifications, logs and
 * member cards. The constructor creates the tables the queries rely on, and each public method
 * then runs one query or a short write on the shared Connection. Multi-step writes open a
 * transaction and commit; on any exception they roll back and rethrow, so a failed replace keeps
 * the old rows. Logout reads the current user first and clears the session tables. It then either
 * deletes that user's rows by mobile barcode or keeps a copy as the single temp user for
 * GetTempUserInfo.
 */
using SQLite;

namespace CYBERIO.Invoice.LocalAccess
{
    public class LocalUserRepository : BaseSqlRepository, ILocalUserRrpository
    {
        /// <summary>
        /// Each CreateTable call creates its table when missing, so the queries below also work on
        /// a fresh database file.
        /// </summary>
        public LocalUserRepository(string path, string key) : base(path, key)
        {
            Connection.CreateTable<DBUser>();
            Connection.CreateTable<Banner>();
            Connection.CreateTable<NotifyItem>();
            Connection.CreateTable<DBInvoiceItem>();
            Connection.CreateTable<DBInvoiceDetail>();
            Connection.CreateTable<DBInvoiceImage>();
            Connection.CreateTable<DBTempInvoiceDetail>();
            Connection.CreateTable<DBTempInvoiceItem>();
            Connection.CreateTable<Log>();
            Connection.CreateTable<DBTempUser>();
            Connection.CreateTable<DBMemberCard>();
        }

        public void AddLog(Log log)
        {
            this.Insert(log);
        }

        public List<Log> GetAllLog()
        {
            return this.Table<Log>().ToList();
        }

        public void DeleteAllLog()
        {
            this.DeleteAll<Log>();
        }

        public List<Banner> GetBanners()
        {
            // Keeps banners whose OffDate is unset or not yet past and that carry image bytes,
            // sorted by Sort ascending; a banner whose OffDate was yesterday, or whose ByteImage
            // is null, is left out.
            return this.Table<Banner>().Where(c => (c.OffDate >= DateTime.Now || c.OffDate == null) && c.ByteImage != null).OrderBy(c => c.Sort).ToList();
        }

        public DateTime? GetLastBannerDateTime()
        {
            // Null is returned only when no banner has image bytes; otherwise the maximum is taken
            // over all banners, including ones without images.
            if (this.Table<Banner>().Where(o => o.ByteImage != null).Any() != true)
            { return null; }
            return this.Table<Banner>().Max(c => c.UpdateTime);
        }

        public DateTime? GetLastNotifyDateTime()
        {
            // Null marks an empty table; otherwise the latest UpdateTime across all stored items
            // is returned.
            if (!this.Table<NotifyItem>().Any())
            { return null; }
            return this.Table<NotifyItem>().Max(c => c.UpdateTime);
        }

        public int GetBannerCount()
        {
            // An empty table yields 0 here, the same value Count would give.
            if (!this.Table<Banner>().Any())
            { return 0; }

            return this.Table<Banner>().Count();
        }

        public List<NotifyItem> GetNotifyItems()
        {
            // Same expiry rule as GetBanners, but with no image requirement and no ordering.
            return this.Table<NotifyItem>().Where(o => o.OffDate >= DateTime.Now || o.OffDate == null).ToList();
        }

        public UserInfo GetUserInfo()
        {
            // Returns the first stored DBUser as UserInfo, or null when the table is empty.
            return this.Table<DBUser>().FirstOrDefault();
        }

        public void Logout(bool flag)
        {
            // The user must be read before DBUser is cleared below, or GetUserInfo would return
            // null and the barcode needed later would be lost.
            UserInfo? info = GetUserInfo();
            // 登出清除 DBUser
            this.DeleteAll<DBUser>();

            // 登出清除 NotifyItem
            this.DeleteAll<NotifyItem>();
            // 登出清除 Banner
            this.DeleteAll<Banner>();

            // With flag set, all temp users are cleared and the user's invoices, images, member
            // cards and request logs are deleted by barcode; otherwise the user is kept as the
            // single temp user.
            if (flag)
            {
                this.DeleteAll<DBTempUser>();
                this.CheckTable<InvoiceItem>();
                this.CheckTable<InvoiceDetail>();
                this.CheckTable<DBInvoiceImage>();
                this.CheckTable<DBTempUser>();
                this.CheckTable<MemberCard>();
                this.CheckTable<DBApiRequestLog>();
                // 完全刪除資料
                if (info != null)
                {
                    // The barcode is bound through the ? parameter rather than placed in the SQL
                    // text.
                    this.Execute("DELETE FROM  InvoiceItem WHERE MobileBarcode=?", info.MobileBarcode);
                    this.Execute("DELETE FROM  InvoiceDetail WHERE MobileBarcode=?", info.MobileBarcode);
                    this.Execute("DELETE FROM  DBInvoiceImage WHERE MobileBarcode=?", info.MobileBarcode);
                    this.Execute("DELETE FROM  DBTempUser WHERE MobileBarcode=?", info.MobileBarcode);
                    this.Execute("DELETE FROM  MemberCard WHERE MobileBarcode=?", info.MobileBarcode);
                    this.Execute("DELETE FROM  DBApiRequestLog WHERE MobileBarcode=?", info.MobileBarcode);
                }
            }
            else
            {
                if (info != null)
                {
                    UpdateTempUserInfo(info);
                }
            }
        }

        public void UpdateBanner(List<Banner> banners)
        {
            try
            {
                // Delete and insert share one transaction, so if InsertAll throws the previous
                // banners come back; a null or empty list leaves the table empty.
                Connection.BeginTransaction();
                this.DeleteAll<Banner>();
                if (banners != null && banners.Any())
                {
                    this.InsertAll(banners);
                }
                Connection.Commit();
            }
            catch (Exception ex)
            {
                Connection.Rollback();
                throw ex;
            }
        }

        public void UpdateNotifyItem(List<NotifyItem> notifyItems)
        {
            try
            {
                Connection.BeginTransaction();
                // 為了避免朝花夕拾訊息不見, 將刪除訊息的行為移到呼叫這隻 api 前
                if (notifyItems != null && notifyItems.Any())
                {
                    // A null or empty list skips both steps, so the stored notifications stay as
                    // they were.
                    this.DeleteAll<NotifyItem>();
                    this.InsertAll(notifyItems);
                }
                Connection.Commit();
            }
            catch (Exception ex)
            {
                Connection.Rollback();
                throw ex;
            }
        }

        public void UpdateUserInfo(UserInfo info)
        {
            try
            {
                Connection.BeginTransaction();

                this.DeleteAll<UserInfo>();

                this.Insert(info);

                Connection.Commit();
            }
            catch (Exception ex)
            {
                Connection.Rollback();
                throw ex;
            }
        }

        public void UpdatePushToken(UserInfo user, string pushToken)
        {
            // Finds the stored user by the given user's mobile barcode, changes PushToken and
            // saves that row.
            DBUser? getUser = this.Table<DBUser>().Where(c => c.MobileBarcode == user.MobileBarcode).FirstOrDefault();
            getUser.PushToken = pushToken;
            this.Update(getUser);
        }

        public UserInfo GetTempUserInfo(string mobileBarcode)
        {
            return this.Table<DBTempUser>().Where(o => o.MobileBarcode == mobileBarcode).FirstOrDefault();
        }

        public List<MemberCard> GetStoreList(string mobileBarcode)
        {

            // The query is materialized first, then each DBMemberCard is cast to MemberCard in
            // memory.
            return this.Table<DBMemberCard>().Where(o => o.MobileBarcode == mobileBarcode).ToList().Select<DBMemberCard, MemberCard>(m => m).ToList();
        }

        public void AddMemberCard(MemberCard card)
        {
            try
            {
                Connection.BeginTransaction();
                this.Insert(TypeConvertHelp.TypeConvert<DBMemberCard>(card));
                Connection.Commit();
            }
            catch (Exception ex)
            {
                Connection.Rollback();
                throw ex;
            }
        }

        public void UpdateMemberCard(MemberCard card)
        {
            try
            {
                Connection.BeginTransaction();
                // The converted DBMemberCard is matched to its stored row by primary key.
                this.Update(TypeConvertHelp.TypeConvert<DBMemberCard>(card));
                Connection.Commit();
            }
            catch (Exception ex)
            {
                Connection.Rollback();
                throw ex;
            }
        }

        public void DeleteMemberCard(MemberCard card)
        {
            try
            {
                Connection.BeginTransaction();
                // Only card.Id is used; the row is deleted by primary key.
                this.Delete<DBMemberCard>(card.Id);
                Connection.Commit();
            }
            catch (Exception ex)
            {
                Connection.Rollback();
                throw ex;
            }
        }

        public bool CheckMemberCardExist(string MobileBarcode, string StoreName, string CardNum, int Id)
        {
            // Looks for another card with the same barcode, store name and card number, skipping
            // the given Id: saving card 5 unchanged returns false, but a card 7 with the same
            // store and number makes it true.
            return this.Table<DBMemberCard>().Any(o => o.MobileBarcode == MobileBarcode && o.STORE_NAME == StoreName && o.CARD_NUM == CardNum && o.Id != Id);
        }

        #region Private Method
        private void UpdateTempUserInfo(UserInfo info)
        {
            try
            {
                Connection.BeginTransaction();
                this.DeleteAll<DBTempUser>();
                // Clearing first leaves exactly this one user in the temp table after commit.
                this.Insert(TypeConvertHelp.TypeConvert<DBTempUser>(info));
                Connection.Commit();
            }
            catch (Exception ex)
            {
                Connection.Rollback();
                throw ex;
            }
        }
        #endregion

        public void ResetBannerUpdateTime()
        {
            try
            {
                Connection.BeginTransaction();
                // UpdateTime is set to DateTime.MinValue and the rows are deleted and reinserted
                // in one transaction; afterwards GetLastBannerDateTime returns DateTime.MinValue
                // whenever a banner has image bytes.
                var banners = this.Table<Banner>().ToList();
                if (banners != null && banners.Any())
                {
                    banners.ForEach(o =>
                    {
                        o.UpdateTime = DateTime.MinValue;
                    });
                    this.DeleteAll<Banner>();
                    this.InsertAll(banners);
                }
                Connection.Commit();
            }
            catch (Exception ex)
            {
                Connection.Rollback();
                throw ex;
            }
        }

        public void ResetNotifyUpdateTime()
        {
            try
            {
                Connection.BeginTransaction();
                // Same reset as for banners: GetLastNotifyDateTime then returns DateTime.MinValue
                // while any item is stored, and an empty table commits unchanged.
                var notifyItems = this.Table<NotifyItem>().ToList();
                if (notifyItems != null && notifyItems.Any())
                {
                    notifyItems.ForEach(o =>
                    {
                        o.UpdateTime = DateTime.MinValue;
                    });
                    this.DeleteAll<NotifyItem>();
                    this.InsertAll(notifyItems);
                }
                Connection.Commit();
            }
            catch (Exception ex)
            {
                Connection.Rollback();
                throw ex;
            }
        }
    }
}
