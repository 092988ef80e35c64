/*
 * Opens the encrypted local database through BaseSqlRepository and implements
 * ILocalCommonRepository on top of it. It provides a key-value settings store, backup export and
 * restore, backup timestamps on the user row, a wipe of invoice data, and a single stored
 * version-check record. All data access goes through the base methods and their shared lock.
 * RestoreBackup and ResetAppVersionUpdateTime wrap their steps in a connection transaction that
 * rolls back on failure.
 */
using System;
using System.Collections.Generic;
using SQLite;
using System.Linq;
using System.Data;

namespace CYBERIO.Invoice.LocalAccess
{
    public class LocalCommonRepository : BaseSqlRepository, ILocalCommonRepository
    {
        /// <summary>
        /// Creates the common tables up front. Tables for other mapped types are created later by
        /// CheckTable on first use.
        /// </summary>
        public LocalCommonRepository(string path, string key) : base(path, key)
        {
            Connection.CreateTable<DBSystem>();
            Connection.CreateTable<DBUser>();
            Connection.CreateTable<DBInvoiceItem>();
            Connection.CreateTable<DBInvoiceDetail>();
            Connection.CreateTable<DBInvoiceImage>();
            Connection.CreateTable<DBVersionCheckInfo>();
            Connection.CreateTable<DBMemberCard>();
        }

        public string GetSystem(string key)
        {
            // Returns null when no row has the key.
            return this.Table<DBSystem>().Where(c => c.Key == key).FirstOrDefault()?.Value;
        }

        public void SetValue(string key, string value)
        {
            // The Delete then Insert pair acts as a replace on the Key primary key. Deleting a
            // missing key removes nothing and is not an error.
            this.Delete<DBSystem>(key);
            this.Insert(new DBSystem() { Key = key, Value = value });
        }

        public BackupData GetBackupData()
        {
           // Invoice images are not part of the backup. The DB rows are cast to their base types,
           // which works because each DB class derives from the type the backup holds.
           return new BackupData
            {
                User = this.Table<UserInfo>().FirstOrDefault(),
                Invoice = this.Table<DBInvoiceItem>().ToList().Cast<InvoiceItem>().ToList(),
                InvoiceDetails = this.Table<DBInvoiceDetail>().ToList().Cast<InvoiceDetail>().ToList(),
                MemberCards = this.Table<DBMemberCard>().ToList().Cast<MemberCard>().ToList(),
            };
            
        }

        public void RestoreBackup(UserInfo user, BackupData data)
        {
            var localUser = this.Table<DBUser>().FirstOrDefault();
            // Restores only when a local user exists with the same mobile barcode. Otherwise the
            // call returns without changing anything.
            if (localUser != null && localUser.MobileBarcode == user.MobileBarcode)
            {
                
                localUser.UserImage = user.UserImage;
                try
                {
                    this.Connection.BeginTransaction();
                    this.Update(localUser);
                    if(data.Invoice!=null)
                        foreach (var v in data.Invoice)
                        {
                            // InsertOrReplace merges the backup in: rows with matching keys are
                            // overwritten and other local rows stay.
                            this.InsertOrReplace(TypeConvertHelp.TypeConvert<DBInvoiceItem>(v));
                        }
                    if(data.InvoiceDetails!=null)
                        foreach (var v in data.InvoiceDetails)
                        {
                            // Details are inserted without conversion, so each element's runtime
                            // type decides which table CheckTable and InsertOrReplace use.
                            this.InsertOrReplace(v);
                        }
                    if(data.MemberCards!=null)
                        foreach (var v in data.MemberCards)
                        {
                            this.InsertOrReplace(TypeConvertHelp.TypeConvert<DBMemberCard>(v));
                        }

                    this.Connection.Commit();
                }
                catch (Exception ex)
                {

                    this.Connection.Rollback();
                    throw ex;
                }
            }
        }

        public void UpdateBackupDeleteTime(UserInfo user, DateTime time)
        {
            this.CheckTable<UserInfo>();
            // The SQL names the UserInfo table that DBUser maps to. The DateTime is bound as ticks
            // by this connection, and if no row has the barcode, nothing changes.
            this.Execute("UPDATE UserInfo SET BackupDeleteTime = ? WHERE MobileBarcode=?", time, user.MobileBarcode);
        }

        public void UpdateBackupRestoreTime(UserInfo user, DateTime time)
        {
            this.CheckTable<UserInfo>();
            this.Execute("UPDATE UserInfo SET BackupRestoreTime = ? WHERE MobileBarcode=?", time, user.MobileBarcode);
        }

        public void UpdateBackupTime(UserInfo user, DateTime time)
        {
            this.CheckTable<UserInfo>();
            this.Execute("UPDATE UserInfo SET BackupTime = ? WHERE MobileBarcode=?", time, user.MobileBarcode);

        }

        public void DeleteUserInvoiceData()
        {
            try
            {
                Connection.BeginTransaction();
                // Clears invoice items, details and images. Users, settings and member cards are
                // kept.
                this.DeleteAll<DBInvoiceItem>();
                this.DeleteAll<DBInvoiceDetail>();
                this.DeleteAll<DBInvoiceImage>();
                Connection.Commit();
            }
            catch (Exception ex)
            {
                // On failure, the deletes already done are committed rather than rolled back, and
                // then the exception propagates.
                Connection.Commit();
                throw ex;
            }
        }

        public VersionCheckInfo GetAppVersion()
        {
            return this.Table<DBVersionCheckInfo>().FirstOrDefault();
        }

        public void UpdateAppVersion(VersionCheckInfo info)
        {
            // Deleting first keeps at most one version row.
            this.DeleteAll<DBVersionCheckInfo>();
            this.Insert(new DBVersionCheckInfo() { VersionNumber = info.VersionNumber, StoreUrl = info.StoreUrl, Message = info.Message,
                LastCheckTime = DateTime.Now });
        }

        public DateTime? GetLastCheckTime()
        {
            // Null when no version has been stored yet.
            return this.Table<DBVersionCheckInfo>().FirstOrDefault()?.LastCheckTime;
        }

        public void ResetAppVersionUpdateTime()
        {
            try
            {
                Connection.BeginTransaction();
                List<DBVersionCheckInfo> list = this.Table<DBVersionCheckInfo>().ToList();
                if (list != null && list.Any())
                {
                   // Rewrites every row with the earliest possible DateTime as its last check
                   // time. InsertAll needs no table check here because Table and DeleteAll already
                   // ran it.
                   list.ForEach(o => o.LastCheckTime = DateTime.MinValue);
                    this.DeleteAll<DBVersionCheckInfo>();
                    this.InsertAll(list);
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
