/*
 * Stores each user's invoices, their line items, images, prize lists, donation records and request
 * timestamps in a local SQLite database opened through the base repository. Invoices are matched
 * by InvNumPeriod, the invoice number joined to the period, and are limited to one user by
 * MobileBarcode. A parallel set of Temp tables holds staged invoices, details and images that are
 * saved, read, updated and cleared apart from the main tables. Writes that touch several rows run
 * in one connection transaction, which is rolled back and the exception rethrown if any step
 * fails.
 */
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CYBERIO.Invoice.LocalAccess
{
    /// <summary>
    /// Each public method stands alone: queries go through the base Table, Insert, InsertOrReplace,
    /// Delete and Execute helpers. Raw SQL deletes are preceded by CheckTable calls for the
    /// matching model types.
    /// </summary>
    public class LocalInvoiceRepository : BaseSqlRepository, ILocalInvoiceRepository
    {
        /// <summary>
        /// Opens the store with the given path and key, then ensures every table used below exists.
        /// SQLite-net's CreateTable creates a missing table and adds missing columns, so running
        /// this on an existing database keeps its rows.
        /// </summary>
        public LocalInvoiceRepository(string path, string key) : base(path, key)
        {
            Connection.CreateTable<DBInvoiceItem>();
            Connection.CreateTable<DBInvoiceDetail>();
            Connection.CreateTable<DBPrizeInfo>();
            Connection.CreateTable<DBPrizeData>();
            Connection.CreateTable<DBInvoiceImage>();
            Connection.CreateTable<DBTempInvoiceItem>();
            Connection.CreateTable<DBTempInvoiceDetail>();
            Connection.CreateTable<DBDonatedInvoice>();
            Connection.CreateTable<DBApiRequestLog>();
            Connection.CreateTable<DBTempInvoiceImage>();
        }

        public void DeleteAllInvoiceDataByUser(UserInfo user)
        {
            try
            {
                CheckTable<InvoiceItem>();
                CheckTable<InvoiceDetail>();

                Connection.BeginTransaction();

                // Only items whose CarrierStatus is not 0 are removed, but every detail row of the
                // user is removed. Items with status 0 therefore stay, without their details.
                Execute("DELETE FROM InvoiceItem WHERE MobileBarcode=? and CarrierStatus!=0", user.MobileBarcode);
                Execute("DELETE FROM InvoiceDetail WHERE  MobileBarcode=?", user.MobileBarcode);

                Connection.Commit();
            }
            catch (Exception ex)
            {
                Connection.Rollback();
                throw ex;
            }

        }

        public void DeleteInvoiceByPeriod(string period, UserInfo user)
        {
            try
            {
                CheckTable<InvoiceItem>();
                CheckTable<InvoiceDetail>();

                Connection.BeginTransaction();

                // The same split as the delete-all case applies, limited to one period: items with
                // CarrierStatus 0 remain while all of the period's detail rows go.
                Execute("DELETE FROM InvoiceItem WHERE InvPeriod=? AND MobileBarcode=? AND CarrierStatus!=0", period, user.MobileBarcode);
                Execute("DELETE FROM InvoiceDetail WHERE Period=? AND MobileBarcode=?", period, user.MobileBarcode);

                Connection.Commit();
            }
            catch (Exception ex)
            {
                Connection.Rollback();
                throw ex;
            }

        }

        public List<string> GetInvoicPeriodsWithoutCarrier(UserInfo user)
        {
            // Grouping on InvPeriod and keeping each key gives one entry per distinct period, e.g.
            // five items spread over two periods yield two strings.
            return Table<DBInvoiceItem>().Where(c => c.CarrierStatus != CarrierStatus.Waiting&&c.MobileBarcode==user.MobileBarcode)
                   .GroupBy(c => c.InvPeriod).Select(c => c.Key).ToList();
        }

        public void AddInvoiceData(InvoiceItem item, UserInfo user)
        {

            // The caller's item is changed in place so the converted DB row carries this user's
            // barcode.
            item.MobileBarcode = user.MobileBarcode;

            // Select is deferred, so these detail rows are only built when the foreach below
            // enumerates them, after the old details are deleted. Each row gets InvNumPeriod as
            // number plus period, e.g. "AB12345678" + "11012" gives "AB1234567811012".
            var details = item.Details.Select(c => new DBInvoiceDetail
            {
                Amount = c.Amount,
                Description = c.Description,
                Quantity = c.Quantity,
                RrowNum = c.RrowNum,
                UnitPrice = c.UnitPrice,
                InvNumPeriod = item.InvNum + item.InvPeriod,
                Period = item.InvPeriod,
                MobileBarcode = user.MobileBarcode
            });

            Connection.BeginTransaction();

            try
            {
                InsertOrReplace(item.TypeConvert<DBInvoiceItem>());

                CheckTable<InvoiceDetail>();
                // Removing the invoice's existing details first makes a repeated save replace the
                // detail set rather than add rows beside the old ones.
                Execute("DELETE FROM  InvoiceDetail WHERE InvNumPeriod=? AND MobileBarcode=?", item.InvNum + item.InvPeriod, user.MobileBarcode);

                foreach (var iv in details)
                {
                    InsertOrReplace(iv);
                }

                Connection.Commit();
            }
            catch (Exception ex)
            {
                Connection.Rollback();
                throw ex;
            }

        }

        public void AddDonatedInvoice(string invNumPeriod, string loveCode, string donatedName)
        {
            // Plain Insert adds a new row on each call for the same invoice. GetDonatedInvoice
            // then reads the first match.
            Insert(new DBDonatedInvoice
            {
                InvNumPeriod = invNumPeriod,
                DonatedLoveCode = loveCode,
                DonatedName = donatedName
            });
        }

        public void AddInvoiceImage(byte[] image, string invNum, string invPeriod, UserInfo user)
        {
            var invNumPeriod = invNum + invPeriod;

            // Each call inserts another image row, so an invoice can hold several images.
            // GetInvoiceImage returns the last one matched.
            Insert(new DBInvoiceImage
            {
                InvNumPeriod = invNumPeriod,
                ImageData = image,
                MobileBarcode = user.MobileBarcode
            });
        }

        public bool CheckInvoiceExist(string invNum, string InvPeriod, UserInfo user)
        {
            return Table<DBInvoiceItem>().Any(c => c.InvNum == invNum && c.InvPeriod == InvPeriod && c.MobileBarcode == user.MobileBarcode);
        }

        public bool CheckCarrierInvoiceExist(string invNum, string InvPeriod, UserInfo user)
        {
            // Looks in the Temp item table, not the main one, and matches only rows whose status
            // is Waiting.
            return Table<DBTempInvoiceItem>().Any(c => c.InvNum == invNum && c.InvPeriod == InvPeriod && c.MobileBarcode == user.MobileBarcode && c.CarrierStatus == CarrierStatus.Waiting);
        }

        public void DeleteInvoice(string invNum, string invPeriod, UserInfo user)
        {
            try
            {
                var invNumPeriod = invNum + invPeriod;

                Connection.BeginTransaction();

                // Delete by primary key value invNumPeriod, with no user filter, before the raw
                // deletes below, which match on number, period and user.
                Delete<DBInvoiceItem>(invNumPeriod);
                CheckTable<InvoiceItem>();
                CheckTable<InvoiceDetail>();

                Execute("DELETE FROM InvoiceItem WHERE InvNum=? AND InvPeriod=? AND MobileBarcode=?", invNum, invPeriod, user.MobileBarcode);
                Execute("DELETE FROM InvoiceDetail WHERE InvNumPeriod=? AND MobileBarcode=?", invNumPeriod, user.MobileBarcode);

                Connection.Commit();
            }
            catch (Exception ex)
            {
                Connection.Rollback();
                throw ex;
            }

        }

        public string GetDonatedInvoice(string invNumPeriod)
        {
            var d = Table<DBDonatedInvoice>().Where(x => x.InvNumPeriod == invNumPeriod).FirstOrDefault();
            if (d != null)
            {
                return d.DonatedName;
            }
            // An empty string, never null, means no donation row exists for the key.
            return string.Empty;
        }

        public List<InvoiceItem> GetInvoiceData(string InvPeriod, UserInfo user)
        {
            var dbItems = Table<DBInvoiceItem>().Where(c => c.InvPeriod == InvPeriod && c.MobileBarcode == user.MobileBarcode).ToList();
            // Keys are rebuilt from number and period so the detail query can fetch all details of
            // the period's items in one IN lookup.
            var ivNums = dbItems.Select(c => c.InvNum + c.InvPeriod).ToArray();
            var dbDetails = Table<DBInvoiceDetail>().Where(c => Enumerable.Contains(ivNums, c.InvNumPeriod)).ToList();

            foreach (var item in dbItems)
            {
                // The IN query does not filter by user, so details are narrowed here to the same
                // key and this user's barcode before being attached.
                item.Details = dbDetails.Where(c => c.InvNumPeriod == item.InvNum + item.InvPeriod && c.MobileBarcode == user.MobileBarcode).Select(c => (InvoiceDetail)c).ToList();
            }

            return dbItems.Select(c => (InvoiceItem)c).ToList();

        }

        public byte[] GetInvoiceImage(string invoiceNum, string invoicePeriod, UserInfo user)
        {
            string invp = invoiceNum + invoicePeriod;
            // Last throws InvalidOperationException when no image matches, so callers get an
            // exception rather than null.
            return Table<DBInvoiceImage>().Where(c => c.InvNumPeriod == invp && c.MobileBarcode == user.MobileBarcode).Select(s => s.ImageData).Last();
        }

        public PrizeInfo GetPrizeList(string period)
        {
            PrizeInfo info = null;
            // Returns null when the period has no prize row. PrizeData is only loaded when a row
            // is found.
            info = Table<DBPrizeInfo>().Where(c => c.InvoiceYM == period).FirstOrDefault();
            if (info != null)
            {
                info.PrizeData = Table<DBPrizeData>().Where(c => c.InvoiceYM == period).ToList().Select(c => (PrizeData)c).ToList();
            }

            return info;
        }

        public List<PrizeInfo> GetPrizeList()
        {
            List<PrizeInfo> info = null;
            info = Table<DBPrizeInfo>().ToList().Select(c => (PrizeInfo)c).ToList();
            foreach (var pizeInfo in info)
            {
                // Runs one prize-data query per stored period, e.g. three periods cost four
                // queries in total.
                pizeInfo.PrizeData = Table<DBPrizeData>().Where(c => c.InvoiceYM == pizeInfo.InvoiceYM).ToList().Select(c => (PrizeData)c).ToList();
            }

            return info;
        }

        public void UpdatePrizeList(List<PrizeInfo> items, UserInfo user)
        {
            try
            {
                Connection.BeginTransaction();

                // The stored UserInfo is replaced by the given user in the same transaction as the
                // prize tables.
                DeleteAll<UserInfo>();
                this.Insert(user);

                CheckTable<PrizeInfo>();
                CheckTable<PrizeData>();

                Execute("DELETE FROM PrizeInfo");
                Execute("DELETE FROM PrizeData");

                // Every stored prize row is replaced by the incoming list. An empty list leaves
                // both prize tables empty after commit.
                InsertAll(items.Select(c => new DBPrizeInfo
                {
                    AwardDate = c.AwardDate,
                    AwardBegin = c.AwardBegin,
                    AwardEnd = c.AwardEnd,
                    InvoiceYM = c.InvoiceYM
                }));
                // Flattens each period's prize data into rows tagged with that period's InvoiceYM.
                // Two periods holding 3 and 2 prizes give 2 info rows and 5 data rows.
                InsertAll(items.SelectMany(c => { var l = new List<DBPrizeData>();
                    foreach (var pz in c.PrizeData) {
                        l.Add( new DBPrizeData { 
                            InvoiceYM = c.InvoiceYM,
                            PrizeAmount = pz.PrizeAmount,
                            PrizeAmountC = pz.PrizeAmountC,
                            PrizeDigit = pz.PrizeDigit,
                            PrizeNum = pz.PrizeNum,
                            PrizeType = pz.PrizeType,
                            PrizeTypeC = pz.PrizeTypeC
                        });
                    }
                    return l;
                }));

                Connection.Commit();
            }
            catch (Exception ex)
            {
                Connection.Rollback();
                {
                    // After the rollback has restored the earlier rows, the prize tables are
                    // dropped and recreated, so a failed update leaves them empty before the
                    // exception is rethrown.
                    Connection.DropTable<DBPrizeInfo>();
                    Connection.DropTable<DBPrizeData>();

                    Connection.CreateTable<DBPrizeInfo>();
                    Connection.CreateTable<DBPrizeData>();
                    throw ex;
                }
            }

        }

        public List<InvoiceItem> GetTempInvoiceData(string InvPeriod, UserInfo user)
        {
            var temps = Table<DBTempInvoiceItem>().Where(c => c.InvPeriod == InvPeriod && c.MobileBarcode == user.MobileBarcode).ToList();
            foreach (var tmp in temps)
            {
                var invNumPeriod = tmp.InvNum + tmp.InvPeriod;
                // Staged details are matched on InvNumPeriod alone, without a user filter.
                tmp.Details = Table<DBTempInvoiceDetail>().Where(c => c.InvNumPeriod == invNumPeriod).ToList().Cast<InvoiceDetail>().ToList();
            }
            return temps.Cast<InvoiceItem>().ToList();
        }

        public void SaveTempInvoiceData(List<InvoiceItem> tempDatas)
        {
            try
            {
                Connection.BeginTransaction();

                var lstTempInv = tempDatas.Select(c => c.TypeConvert<DBTempInvoiceItem>()).ToList();
                foreach (var tmp in lstTempInv)
                {
                    InsertOrReplace(tmp);
                }
                // Copies each parent's InvNumPeriod and InvPeriod onto its detail objects,
                // changing the caller's lists, before conversion so staged details can be found by
                // key.
                var lstTempInvItem =  tempDatas.Select(c => {
                    foreach (var item in c.Details) {
                        item.InvNumPeriod = c.InvNumPeriod;
                        item.Period = c.InvPeriod;
                    }
                    return c.Details; }).SelectMany(c => c).Select(c=>c.TypeConvert<DBTempInvoiceDetail>()).ToList();

                if (lstTempInvItem.Count > 0)
                {
                    lstTempInvItem.ForEach(c => InsertOrReplace(c));
                }

                Connection.Commit();
            }
            catch (Exception ex)
            {
                Connection.Rollback();
                throw ex;
            }

        }

        /// <summary>
        /// A null period clears every staged invoice of the user. Any other value clears only that
        /// period.
        /// </summary>
        public void CleanTempInvoiceData(UserInfo user, string InvPeriod = null)
        {
            var temps = new List<DBTempInvoiceItem>();
            if (InvPeriod == null)
            {
                temps = Table<DBTempInvoiceItem>().Where(c => c.MobileBarcode == user.MobileBarcode).ToList();
            }
            else
            {
                temps = Table<DBTempInvoiceItem>().Where(c => c.MobileBarcode == user.MobileBarcode && c.InvPeriod == InvPeriod).ToList();
            }

            foreach (var inv in temps)
            {
                // Details are read before their parent row is deleted. These deletes run without a
                // transaction, so a failure midway keeps what was already removed.
                var tmplst = Table<DBTempInvoiceDetail>().Where(c => c.InvNumPeriod == inv.InvNumPeriod).ToList();
                // Delete removes the staged item by primary key InvNumPeriod. Details go one by
                // one by Id.
                Delete<DBTempInvoiceItem>(inv.InvNumPeriod);
                foreach (var tmp in tmplst)
                {
                    Delete<DBTempInvoiceDetail>(tmp.Id);
                }
            }
        }

        public void UpdateDonateStatus(InvoiceItem data)
        {
            // Every staged row with this key is updated, whichever user it belongs to. The read
            // happens before the transaction starts.
            var tempItems = Table<DBTempInvoiceItem>().Where(c => c.InvNumPeriod == data.InvNumPeriod).ToList();
            try
            {
                Connection.BeginTransaction();

                foreach (var tempItem in tempItems)
                {
                    tempItem.InvDonatable = data.InvDonatable;
                    tempItem.DonateMark = data.DonateMark;
                    tempItem.InvStatus = data.InvStatus;
                    Update(tempItem);
                }

                Connection.Commit();
            }
            catch (Exception ex)
            {
                Connection.Rollback();
                throw ex;
            }
        }

        public InvoiceItem GetLocalInvoiceItem(string invNumPeriod, UserInfo user)
        {
            // A new empty InvoiceItem, never null, comes back when no row matches.
            var result = new InvoiceItem();
            var db = Table<DBInvoiceItem>().Where(c => c.InvNumPeriod == invNumPeriod && c.MobileBarcode == user.MobileBarcode).FirstOrDefault();
            if (db != null)
            {
                result = db;
                // The query keeps details whose key is a substring of the invoice's key. The next
                // line narrows them to an exact key match for this user.
                var dbDetails = Table<DBInvoiceDetail>().Where(c => db.InvNumPeriod.Contains(c.InvNumPeriod)).ToList();
                result.Details = dbDetails.Where(c => c.InvNumPeriod == result.InvNum + result.InvPeriod && c.MobileBarcode == user.MobileBarcode).Select(c=>(InvoiceDetail)c).ToList();
            }
            return result;
        }

        public InvoiceItem GetLocalTempInvoiceItem(string invNumPeriod, UserInfo user)
        {
            // Same lookup as GetLocalInvoiceItem, run against the staged tables.
            var result = new InvoiceItem();
            var db = Table<DBTempInvoiceItem>().Where(c => c.InvNumPeriod == invNumPeriod && c.MobileBarcode == user.MobileBarcode).FirstOrDefault();
            if (db != null)
            {
                result = db;
                var dbDetails = Table<DBTempInvoiceDetail>().Where(c => db.InvNumPeriod.Contains(c.InvNumPeriod)).ToList();
                result.Details = dbDetails.Where(c => c.InvNumPeriod == result.InvNum + result.InvPeriod && c.MobileBarcode == user.MobileBarcode).Select(c=>(InvoiceDetail)c).ToList();
            }
            return result;
        }

        public DateTime? ChkCarrierLastTime(string period, UserInfo user)
        {
            // Null means no ChkCarrier request has been logged for this period and user. Otherwise
            // the time of the last logged call is returned.
            var request = Connection.Table<DBApiRequestLog>().Where(o => o.ApiName == "ChkCarrier" && o.Parameter1 == period && o.MobileBarcode == user.MobileBarcode)?.FirstOrDefault();
            if (request == null)
            {
                return null;
            }
            else
            {
                return request.RequestTime;
            }
        }

        public void AddChkCarrierTime(string period, UserInfo user)
        {
            try
            {
                Connection.BeginTransaction();

                // At most one log row per ApiName, period and user is kept: an existing row is
                // reused, and a new one is built only when none exists.
                var request = Connection.Table<DBApiRequestLog>().Where(o => o.ApiName == "ChkCarrier" && o.Parameter1 == period && o.MobileBarcode == user.MobileBarcode)?.FirstOrDefault();
                if (request == null)
                {
                    request = new DBApiRequestLog();
                    request.MobileBarcode = user.MobileBarcode;
                    request.ApiName = "ChkCarrier";
                    request.Parameter1 = period;
                }
                // Local time is stored, and ChkCarrierLastTime returns it unchanged.
                request.RequestTime = DateTime.Now;
                InsertOrReplace(request);
                Connection.Commit();
            }
            catch (Exception ex)
            {
                Connection.Rollback();
                throw ex;
            }
        }

        public List<string> GetPrizeInfoPeriods()
        {
            // One entry per stored prize row, so the result follows the order rows come back from
            // the table.
            return Table<DBPrizeInfo>().Select(o => o.InvoiceYM).ToList();
        }

        public void AddTempInvImage(byte[] image, string invNum, string invPeriod, UserInfo user)
        {
            string invNumPeriod = invNum + invPeriod;
            DBTempInvoiceImage dBTempInvoiceImage = new DBTempInvoiceImage
            {
                InvNumPeriod = invNumPeriod,
                ImageData = image,
                MobileBarcode = user.MobileBarcode
            };

            // Like AddInvoiceImage, this inserts another row each time, so several staged images
            // can share one key.
            Insert(dBTempInvoiceImage);
        }

        public byte[] GetTempInvoiceImage(string invNum, string invPeriod, UserInfo user)
        {
            string invNumPeriod = invNum + invPeriod;
            // Matches on the key alone and takes the last row. Last throws when no staged image
            // exists for the key.
            DBTempInvoiceImage dBTempInvoiceImage = Table<DBTempInvoiceImage>().Where(i => i.InvNumPeriod.Equals(invNumPeriod)).Last();
            return dBTempInvoiceImage.ImageData;
        }

        public void DeleteTempImage(string invNum, string invPeriod)
        {
            string invNumPeriod = invNum + invPeriod;
            // Removes every staged image with this key one row at a time by Id, outside any
            // transaction.
            var imageList = Table<DBTempInvoiceImage>().Where(i => i.InvNumPeriod.Equals(invNumPeriod));
            foreach (var dBTempInvoiceImage in imageList)
            {
                Delete<DBTempInvoiceImage>(dBTempInvoiceImage.Id);
            }
        }
    }
}
