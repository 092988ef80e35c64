/*
 * Confirms a donation of the invoices picked on the previous page to a charity chosen from a
 * searchable list. OnAppearing loads every love code from the invoice service and flags the ones
 * the user has set as favorites. Selecting a charity asks for confirmation and sends all of
 * InvoiceList in one donation request. It then updates the invoices that succeeded, both locally
 * and in stored data, reports the results and returns to the invoice list page. InvoiceList and
 * NumberOfDonation are expected to be set by the caller before navigating here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CYBERIO.Invoice.ViewModel
{
    public class DonateInvoiceCheckViewModel : BaseViewModel
    {
        List<SocialWelfareData> socialWelfareDatas;
        /// <summary>
        /// Snapshot of the unfiltered list, taken from SocialWelfareDatas on the first search or
        /// cancel and kept for the life of this view model.
        /// </summary>
        List<SocialWelfareData> originSocialWelfareDatas;
        List<DonateInvoiceItem> invoiceList;
        private string searchText;
        public string TotalDonateInvoice { get; set; }
        public string NumberOfDonation { get; set; }
        public List<DonateInvoiceItem> InvoiceList
        {
            get => invoiceList;
            set
            {
                invoiceList = value;
                RaisePropertyChange(nameof(InvoiceList));
            }
        }
        public List<SocialWelfareData> SocialWelfareDatas
        {
            set
            {
                socialWelfareDatas = value;
                RaisePropertyChange(nameof(SocialWelfareDatas));
            }
            get => socialWelfareDatas;
        }
        public string SearchText
        {
            set
            {
                searchText = value;
                RaisePropertyChange(nameof(SearchText));
            }
            get => searchText;
        }

        public System.Windows.Input.ICommand OnSelected { set; get; }
        public System.Windows.Input.ICommand OnCancel { set; get; }
        public System.Windows.Input.ICommand OnSearch { set; get; }
        public System.Windows.Input.ICommand OnCancelSearch { set; get; }
        public DonateInvoiceCheckViewModel()
        {
            OnSelected = new DelayCommand<SocialWelfareData>(async (item) =>
            {
                // NumberOfDonation and the charity's full name fill the confirmation text;
                // declining does nothing and stays on the page.
                if (await ShowConfirm(string.Empty, string.Format(Wordings.DonateCheckInfo, NumberOfDonation, item.SocialWelfareName), Wordings.DonateConfirm,
                    Wordings.AlertCancel))
                {
                    using (LoadingScope)
                    {
                        // Every invoice in InvoiceList goes into the request, identified by its
                        // date and number; NpoBan carries the charity's love code.
                        var datas = new List<DonateInv>();
                        foreach (var data in InvoiceList)
                        {
                            var temp = new DonateInv()
                            {
                                InvDate = data.InvDate,
                                InvNum = data.InvNum
                            };
                            datas.Add(temp);
                        }
                        var donateRequest = new InvoiceDonationReq()
                        {
                            DonateInvoices = datas,
                            NpoBan = item.LoveCode,
                        };
                        var response = await ServiceContext.InvoiceService.InvoiceDonation(donateRequest);
                        if (CheckResult(response) && response.Result != null)
                        {
                            List<string> failList = new List<string>();
                            // When failure messages exist, the first ten characters of each are
                            // taken as an invoice number so they can be matched against InvNum
                            // below.
                            if (response.Result.FailedMsg != null && response.Result.FailedMsg.Any())
                                failList = response.Result.FailedMsg.ToList().Select(x => x.Substring(0, 10)).ToList();
                            if (response.Result.Success > 0)
                            {
                                // Invoices not in failList are treated as donated. Their local
                                // flags are set so they can no longer be ticked, and the donation
                                // is recorded through AddDonatedInvoice and UpdateDonateStatus,
                                // one invoice at a time.
                                foreach (var invoice in InvoiceList)
                                {
                                    if (!failList.Contains(invoice.InvNum))
                                    {
                                        invoice.InvDonatable = false;
                                        invoice.DonateMark = "1";
                                        invoice.DonateStatus = "1";
                                        invoice.InvStatus = InvoiceStatus.Donated;
                                        invoice.CheckDonate = false;
                                        invoice.DonateToSocialWelfareName = item.SocialWelfareAbbrev;
                                        // The stored name falls back to a shortened full name when
                                        // the charity has no abbreviation.
                                        // DonateToSocialWelfareName still gets the abbreviation as
                                        // is, even when it is empty.
                                        string abbrev = string.IsNullOrEmpty(item.SocialWelfareAbbrev) ? SpiltName(item.SocialWelfareName) : item.SocialWelfareAbbrev;
                                        await ServiceContext.InvoiceService.AddDonatedInvoice(invoice.InvNumPeriod, item.LoveCode, abbrev);
                                        await ServiceContext.InvoiceService.UpdateDonateStatus(invoice);
                                    }
                                }
                                await ShowAlert(string.Format(Wordings.DonateSucccess, response.Result.Success));
                                if (response.Result.FailedMsg != null && response.Result.FailedMsg.Any())
                                {
                                    string msg = string.Empty;
                                    // When some invoices succeeded, the failures are listed one
                                    // per line in a second alert after the success count.
                                    foreach (var id in response.Result.FailedMsg) { msg = msg + id + "\n"; }
                                    await ShowAlert(msg);
                                }
                            }
                            else
                            {
                                // When nothing succeeded, the failure messages are joined with no
                                // separator, and a null list gives an empty alert.
                                string msg = string.Empty;
                                if (response.Result.FailedMsg != null)
                                {
                                    foreach (var id in response.Result.FailedMsg) { msg = msg + id; }
                                }
                                await ShowAlert(msg);
                            }
                        }
                    }
                    // Runs after any confirmed attempt, whether or not the request succeeded.
                    await NavigationService.NavigateDetailAsync(nameof(DonateInvoiceViewModel), null);
                }
            });
            OnCancel = new DelayCommand(() =>
            {
                GoBack();
            });
            OnSearch = new DelayCommand(() =>
            {
                if (originSocialWelfareDatas == null)
                {
                    originSocialWelfareDatas = SocialWelfareDatas;
                }
                if (string.IsNullOrEmpty(SearchText) && originSocialWelfareDatas != null)
                {
                    SocialWelfareDatas = originSocialWelfareDatas;
                }
                else if (originSocialWelfareDatas != null)
                {
                    // Name matching skips null names and is case-sensitive; name matches come
                    // first, followed by love-code matches.
                    var TempName = originSocialWelfareDatas.Where(x => x.SocialWelfareName != null && x.SocialWelfareName.Contains(SearchText)).ToList();
                    var TempCode = originSocialWelfareDatas.Where(x => x.LoveCode.Contains(SearchText)).ToList();
                    TempName.AddRange(TempCode);
                    SocialWelfareDatas = TempName;
                }
            });
            OnCancelSearch = new DelayCommand(() =>
            {
                if (originSocialWelfareDatas == null)
                {
                    originSocialWelfareDatas = SocialWelfareDatas;
                }
                if (originSocialWelfareDatas != null)
                {
                    SocialWelfareDatas = originSocialWelfareDatas;
                }

            });

        }

        /// <summary>
        /// async void: the charity list is reloaded each time the page appears.
        /// </summary>
        public override async void OnAppearing()
        {
            base.OnAppearing();
            await GetDataAsync();
        }

        private async Task GetDataAsync()
        {
            // Loading is set by hand here. The favorite codes are fetched before the full list so
            // that each entry can be flagged as it is built.
            IsLoading = true;
            var setLoveCodes = await GetSetDonateDataAsync();
            var response = await ServiceContext.InvoiceService.GetLoveCode();
            if (CheckResult(response) && response.Result != null)
            {
                var loveCodeItems = response.Result;
                List<SocialWelfareData> items = new List<SocialWelfareData>();
                foreach (var item in loveCodeItems)
                {
                    var soc = new SocialWelfareData()
                    {
                        SocialWelfareBan = item.SocialWelfareBan,
                        LoveCode = item.LoveCode,
                        SocialWelfareName = item.SocialWelfareName,
                        SocialWelfareAbbrev = item.SocialWelfareAbbrev,
                        IsFavorite = setLoveCodes.Contains(item.LoveCode) ? true : false,
                    };
                    items.Add(soc);
                }
                // OrderBy is stable, so the later OrderByDescending keeps love-code order inside
                // each group: favorites come first, and each group stays in love-code order. If
                // the call fails, SocialWelfareDatas keeps its previous value.
                SocialWelfareDatas = items.OrderBy(x => x.LoveCode).OrderByDescending(x => x.IsFavorite).ToList();
            }
            IsLoading = false;
        }

        /// <summary>
        /// Shortens a charity name to at most six characters for storing with the donated invoice.
        /// Names of six characters or fewer are kept as they are. Longer names have each listed
        /// term removed in array order, so a longer phrase such as 推展協會 is removed before the 協會
        /// and 會 inside it. What remains is then cut to its first six characters.
        /// </summary>
        private string SpiltName(string socialWelfareName)
        {
            if (socialWelfareName.Length <= 6)
            {
                return socialWelfareName;
            }

            string[] spiltNames = { "社會福利", "財團法人", "社團法人", "推展協會", "教育協會", "發展協會", "服務協會", "協會", "基金會", "事業基金會", "發展中心", "中華民國", "臺灣", "台灣", "中國", "私立", "市", "天主教", "縣", "暨", "會", "與" };
            for (var i = 0; i <= spiltNames.Count() - 1; i++)
            {
                socialWelfareName = socialWelfareName.Replace(spiltNames[i], "");
            }
            socialWelfareName = socialWelfareName.Length > 6 ? socialWelfareName.Substring(0, 6) : socialWelfareName;
            return socialWelfareName;
        }

        /// <summary>
        /// Returns the love codes the user has set, or an empty list when the call fails, so the
        /// favorite check never sees null.
        /// </summary>
        private async Task<List<string>> GetSetDonateDataAsync()
        {
            List<string> setDonationCodeItem = new List<string>();
            var setLoveCodeResponse = await ServiceContext.InvoiceService.GetSetLoveCode();
            if (CheckResult(setLoveCodeResponse) && setLoveCodeResponse.Result != null)
            {
                foreach (var item in setLoveCodeResponse.Result)
                {
                    setDonationCodeItem.Add(item.LoveCode);
                }
            }
            return setDonationCodeItem;
        }
    }
}
