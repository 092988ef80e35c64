/*
 * Lists social-welfare organisations that invoices can be donated to, lets the user star
 * favourites and filter by text, and saves the starred love codes to the invoice service. Loading
 * fetches the saved codes, then the full list, and marks matches as favourites. The full list
 * stays in originSocialWelfareDatas while SocialWelfareDatas holds what is shown. The search
 * commands filter from the full list, and OnFavorite flips one entry, re-sorts the shown list and
 * uploads every favourite code.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace CYBERIO.Invoice.ViewModel
{
    /// <summary>
    /// 捐贈發票作為公益
    /// </summary>
    public class DonateSettingViewModel : BaseViewModel
    {
        private List<SocialWelfareData> socialWelfareDatas;

        /// <summary>
        /// 捐贈清單
        /// </summary>
        public List<SocialWelfareData> SocialWelfareDatas
        {
            get
            {
                return this.socialWelfareDatas;
            }
            set
            {
                this.socialWelfareDatas = value;
                this.RaisePropertyChange("SocialWelfareDatas");
            }
        }

        /// <summary>
        /// Unfiltered list that searches and favourite uploads read from. After loading it is the
        /// same instance first shown. It then keeps that load order, since later re-sorts assign
        /// new lists to SocialWelfareDatas only.
        /// </summary>
        List<SocialWelfareData> originSocialWelfareDatas;

        private string searchText;

        /// <summary>
        /// 搜尋文字
        /// </summary>
        public string SearchText
        {
            get
            {
                return this.searchText;
            }
            set
            {
                this.searchText = value;
                this.RaisePropertyChange("SearchText");
            }
        }

        public ICommand OnFavorite { get; set; }

        /// <summary>
        /// 搜尋
        /// </summary>
        public ICommand OnSearch { get; set; }

        /// <summary>
        /// 搜尋取消
        /// </summary>
        public ICommand OnCancelSearch { get; set; }

        public DonateSettingViewModel()
        {
            this.OnFavorite = new DelayCommand<SocialWelfareData>(async (item) =>
            {
                // Shown entries are the same objects as in the full list (Where, OrderBy and
                // ToList keep references), so the lookup normally finds item itself. First throws
                // if no entry shares its SocialWelfareBan.
                item.IsFavorite = !item.IsFavorite;

                var original = this.originSocialWelfareDatas
                .Where(x => x.SocialWelfareBan == item.SocialWelfareBan)
                .First();

                original.IsFavorite = item.IsFavorite;

                // OrderByDescending on a bool puts true first and is stable, so starred entries
                // move to the top and each group keeps its previous order.
                this.SocialWelfareDatas = SocialWelfareDatas.OrderByDescending(x => x.IsFavorite).ToList();

                using (this.LoadingScope)
                {
                    // Codes come from the full list, not the filtered one, so favourites hidden by
                    // a search are still sent; Distinct drops repeated codes.
                    List<string> loveCodes = this.originSocialWelfareDatas.Where(x => x.IsFavorite)?.Select(x => x.LoveCode)?.Distinct().ToList();
                    string loveCode = "";
                    // Each code is followed by a bar: codes A and B give "A|B|", and no favourites
                    // give an empty string.
                    foreach (string code in loveCodes)
                    {
                        loveCode += code + "|";
                    }
                    LoveCodeReq req = new LoveCodeReq()
                    {
                        LoveCode = loveCode
                    };
                    var req1 = await ServiceContext.InvoiceService.UpdateLoveCode(req);
                };
            });

            this.OnSearch = new DelayCommand(() =>
            {
                // If loading has not set the full list yet, the list now shown is taken as the
                // full list.
                if (this.originSocialWelfareDatas == null)
                {
                    this.originSocialWelfareDatas = this.SocialWelfareDatas;
                }

                // An empty search restores the full list in its stored order, without the
                // favourite re-sort that OnCancelSearch applies.
                if (string.IsNullOrEmpty(this.SearchText) && this.originSocialWelfareDatas != null)
                {
                    this.SocialWelfareDatas = this.originSocialWelfareDatas;
                    return;
                }

                if (this.originSocialWelfareDatas != null)
                {
                    // Name matches come first, then love-code matches; string.Contains is ordinal
                    // and case-sensitive, and entries with no name are skipped in the first pass.
                    var list = this.originSocialWelfareDatas.Where(x => x.SocialWelfareName != null && x.SocialWelfareName.Contains(SearchText)).ToList();
                    var list1 = this.originSocialWelfareDatas.Where(x => x.LoveCode.Contains(SearchText)).ToList();
                    list.AddRange(list1);
                    this.SocialWelfareDatas = list;
                }
            });

            this.OnCancelSearch = new DelayCommand(() =>
            {
                if (this.originSocialWelfareDatas == null)
                {
                    this.originSocialWelfareDatas = this.SocialWelfareDatas;
                }

                if (this.originSocialWelfareDatas != null)
                {
                    // Shows the whole list again with favourites on top; SearchText is left
                    // unchanged.
                    this.SocialWelfareDatas = originSocialWelfareDatas.OrderByDescending(x => x.IsFavorite).ToList();
                }
            });
        }

        /// <summary>
        /// async void: base setup runs first, then loading continues without the caller awaiting
        /// it.
        /// </summary>
        protected override async void GetConnectionData(object arg)
        {
            base.GetConnectionData(arg);

            await GetDataAsync();
        }


        private async Task GetDataAsync()
        {
            this.IsLoading = true;

            // Saved codes are fetched before the full list so that each entry's IsFavorite can be
            // set while it is built.
            List<string> setLoveCodes = await GetSetDonateDataAsync();

            var req = await ServiceContext.InvoiceService.GetLoveCode();

            if (this.CheckResult(req) && req.Result != null)
            {
                var res = req.Result;
                List<SocialWelfareData> data = new List<SocialWelfareData>();

                foreach (var item in res)
                {
                    SocialWelfareData model = new SocialWelfareData()
                    {
                        SocialWelfareBan = item.SocialWelfareBan,
                        LoveCode = item.LoveCode,
                        SocialWelfareName = item.SocialWelfareName,
                        SocialWelfareAbbrev = item.SocialWelfareAbbrev,
                        IsFavorite = setLoveCodes.Contains(item.LoveCode) ? true : false
                    };

                    data.Add(model);
                }

                // Both fields end up pointing to one sorted list; on a failed result neither is
                // changed.
                this.SocialWelfareDatas = data.OrderByDescending(x => x.IsFavorite).ToList();
                this.originSocialWelfareDatas = this.SocialWelfareDatas;
            }

            this.IsLoading = false;
        }

        private async Task<List<string>> GetSetDonateDataAsync()
        {
            // An unsuccessful or empty result yields an empty list, so every organisation then
            // loads as not favourite.
            List<string> setDonationCodeItem = new List<string>();

            var req = await ServiceContext.InvoiceService.GetSetLoveCode();

            if (this.CheckResult(req) && req.Result != null)
            {
                foreach (var item in req.Result)
                {
                    setDonationCodeItem.Add(item.LoveCode);
                }
            }

            return setDonationCodeItem;
        }
    }

    /// <summary>
    /// One organisation row. Only IsFavorite raises a change notification, so later changes to the
    /// other fields are not announced.
    /// </summary>
    public class SocialWelfareData : BaseViewModel
    {
        public string SocialWelfareBan { get; set; }

        public string LoveCode { get; set; }

        public string SocialWelfareName { get; set; }

        public string SocialWelfareAbbrev { get; set; }

        private bool isFavorite;

        /// <summary>
        /// 捐贈社福是否為最愛
        /// </summary>
        public bool IsFavorite
        {
            get
            {
                return isFavorite;
            }
            set
            {
                isFavorite = value;
                RaisePropertyChange("IsFavorite");
            }
        }
    }
}
