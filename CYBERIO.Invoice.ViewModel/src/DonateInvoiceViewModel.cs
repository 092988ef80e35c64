/*
 * Shows the user's invoices for one period and lets them tick the ones that can still be donated.
 * GetConnectionData and the month commands call GetCurrentData, which loads the period shown by
 * MonthViewModel and fills InvoiceList. Ticking an invoice updates ButtonIsEnabled, and OnDonate
 * passes the ticked invoices on to DonateInvoiceCheckViewModel. Paging is limited to the current
 * period and the one before it, tracked by changePage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace CYBERIO.Invoice.ViewModel
{
    public class DonateInvoiceViewModel : BaseViewModel
    {
        private List<DonateInvoiceItem> invoiceList;
        public List<DonateInvoiceItem> InvoiceList
        {
            get => invoiceList;
            set
            {
                invoiceList = value;
                RaisePropertyChange(nameof(InvoiceList));
            }
        }
        private bool buttonIsEnabled;
        public bool ButtonIsEnabled
        {
            set
            {
                buttonIsEnabled = value;
                RaisePropertyChange(nameof(ButtonIsEnabled));
            }
            get => buttonIsEnabled;
        }
        /// <summary>
        /// 0 on the current period and -1 on the previous one; the month commands keep it in that
        /// range.
        /// </summary>
        private int changePage;
        /// <summary>
        /// Incremented by every GetCurrentData call, so an older load can tell that a newer one has
        /// started.
        /// </summary>
        private int loadVersion;
        public ChangeMonthViewModel MonthViewModel { get; set; }

        public System.Windows.Input.ICommand OnDonate { set; get; }
        public System.Windows.Input.ICommand OnSelectInvoice { get; set; }

        public System.Windows.Input.ICommand OnPreMonth { get; set; }
        public System.Windows.Input.ICommand OnNextMonth { get; set; }

        public DonateInvoiceViewModel()
        {
            OnSelectInvoice = new DelayCommand<DonateInvoiceItem>((item) =>
            {
                // Only invoices that are not yet donated and are still donatable can be ticked.
                // The button state is recomputed on every tap, even when the tick did not change.
                if (item.DonateMark == "0" && item.InvDonatable)
                {
                    item.CheckDonate = !item.CheckDonate;
                }
                ButtonIsEnabled = InvoiceList.Where(x => x != null && x.CheckDonate == true).Count() > 0;
            });
            OnDonate = new DelayCommand(async () =>
            {
                // TotalDonateInvoice counts every donatable, undonated invoice in the list,
                // whether ticked or not.
                var totalNumber = InvoiceList.Where(x => x != null && x.DonateStatus == "0").Count();
                int numbers = 0;
                foreach (var item in InvoiceList)
                {
                    if (item.CheckDonate)
                    {
                        numbers++;
                    }
                }
                if (numbers == 0)
                {
                    return;
                }
                var checkInvioce = InvoiceList.Where(x => x != null && x.CheckDonate == true).ToList();
                await NavigateAsync(new DonateInvoiceCheckViewModel() { TotalDonateInvoice = totalNumber.ToString(), NumberOfDonation = numbers.ToString(), InvoiceList = checkInvioce });
            });
            // Starts on the latest period with forward paging turned off.
            MonthViewModel = ChangeMonthViewModel.CreateByMyInvoiceDate();
            MonthViewModel.CanGoNext = false;
            OnNextMonth = new DelayCommand((object obj) =>
            {
                // Only moves forward from -1 back to 0, then reloads the data and clears the
                // ticks.
                if (changePage < 0)
                {
                    changePage = changePage + 1;
                    MonthViewModel.GoNextMonth();
                    if (changePage >= 0)
                    {
                        MonthViewModel.CanGoPrevious = true;
                        MonthViewModel.CanGoNext = false;
                    }
                    GetCurrentData();
                    ClearCheck();
                }
            });
            OnPreMonth = new DelayCommand((object obj) =>
            {
                // Only moves back from the current period, so at most one step back is allowed.
                if (changePage == 0)
                {
                    changePage = changePage - 1;
                    MonthViewModel.GoPreviousMonth();
                    if (changePage < 0)
                    {
                        MonthViewModel.CanGoPrevious = false;
                        MonthViewModel.CanGoNext = true;
                    }
                    GetCurrentData();
                    ClearCheck();
                }
            });
        }
        protected override void GetConnectionData(object arg)
        {
            base.GetConnectionData(arg);
            GetCurrentData();
        }
        /// <summary>
        /// async void, so overlapping period changes can finish out of order; only the latest load
        /// sets the list. An exception here is not observed by the caller.
        /// </summary>
        private async void GetCurrentData()
        {
            // Taken before the first await, and compared again only after all the per-invoice
            // lookups have finished.
            var version = ++loadVersion;
            using (LoadingScope)
            {
                var CurrentMonth = new List<string>() { MonthViewModel.CurrentValue };
                var response = await ServiceContext.InvoiceService.GetInvoiceDonation(CurrentMonth, false);
                if (CheckResult(response) && response.Result != null)
                {
                    var data = response.Result;
                    var temp = new List<DonateInvoiceItem>();
                    foreach (var item in data)
                    {
                        var ItemTemp = new DonateInvoiceItem()
                        {
                            InvStatus = item.InvStatus,
                            InvNum = item.InvNum,
                            InvDate = item.InvDate,
                            Amount = item.Amount,
                            SellerName = item.SellerName,
                            InvPeriod = item.InvPeriod,
                            InvDonatable = item.InvDonatable,
                            DonateMark = item.DonateMark == null ? "0" : item.DonateMark,
                            CheckDonate = false,
                            DonateStatus = GetDonateStatus(item.InvDonatable, item.DonateMark == null ? "0" : item.DonateMark),
                            MaskInvNum = MaskString(item.InvNum)
                        };

                        // One lookup per invoice, each awaited in turn, for the charity name
                        // stored when it was donated; CheckResultWithoutAlert keeps a missing name
                        // silent.
                        var getSwResponse = await ServiceContext.InvoiceService.GetDonatedInvoice(item.InvNumPeriod);
                        if (CheckResultWithoutAlert(getSwResponse) && !string.IsNullOrEmpty(getSwResponse.Result))
                        {
                            ItemTemp.DonateToSocialWelfareName = getSwResponse.Result;
                        }
                        temp.Add(ItemTemp);
                    }
                    // Keeps only invoices of the period shown: undonated ones by date, then
                    // donated ones by date. Status "2" and empty status are left out.
                    var sortData = temp.Where(x => x != null && x.InvPeriod == MonthViewModel.CurrentValue && x.DonateStatus == "0").OrderBy(x => x.InvDate).ToList();
                    sortData.AddRange(temp.Where(x => x != null && x.InvPeriod == MonthViewModel.CurrentValue && x.DonateStatus == "1").OrderBy(x => x.InvDate).ToList());
                    if (version != loadVersion)
                    {
                        return;
                    }
                    InvoiceList = sortData;
                }
            }
        }

        /// <summary>
        /// Ten-character numbers have positions 7 to 9 replaced with "***", so "AB12345678" becomes
        /// "AB12345***". Numbers of any other length are returned unchanged.
        /// </summary>
        private string MaskString(string invNum)
        {
            if (invNum.Length != 10)
                return invNum;
            else
            {
                StringBuilder strReturn = new StringBuilder(invNum);
                strReturn.Remove(7, 3);
                strReturn.Insert(7, "***");
                return strReturn.ToString();
            }
        }

        /// <summary>
        /// Maps donatable and the donate mark to a status: "0" is donatable and undonated, "2" is
        /// not donatable and undonated, and "1" is donated. Any other pair gives an empty string.
        /// </summary>
        private string GetDonateStatus(bool invDonatable, string donateMark)
        {
            if (invDonatable == true && donateMark == "0")
            {
                return "0";
            }
            else if (invDonatable == false && donateMark == "0")
            {
                return "2";
            }
            else if (invDonatable == false && donateMark == "1")
            {
                return "1";
            }
            return string.Empty;
        }

        /// <summary>
        /// Clears every tick and turns the button off, so ticks from one period never carry over
        /// into another.
        /// </summary>
        private void ClearCheck()
        {
            if (InvoiceList != null)
            {
                InvoiceList.ForEach((x) =>
                {
                    x.CheckDonate = false;
                });
            }
            ButtonIsEnabled = false;
        }
    }
}
