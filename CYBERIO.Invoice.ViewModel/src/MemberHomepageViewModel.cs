/*
 * Holds two view models for the membership-card flow. The first builds a hidden HTML form from a
 * MemberCardAggregateResp and submits it automatically when a web view loads the page. Its GoBack
 * returns to the member-card page or the card-number list, depending on PageFrom. The second loads
 * the membership shops from the user service, sorted by CompanyBan, and filters them by search
 * text. When a shop is picked, it hands that shop to a caller-supplied callback and goes back.
 */
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using static System.Net.Mime.MediaTypeNames;

namespace CYBERIO.Invoice.ViewModel
{
    public class MembershipCardRegWebViewViewModel : BaseViewModel
    {
        public string HtmlSource { get; set; }
        public string PageFrom { get; set; }

        public override void GoBack()
        {
            // Only the exact value "MemberCard" returns to the member-card page. Any other value,
            // null included, returns to the card-number list.
            if (PageFrom == "MemberCard")
            {
                NavigationService.GoBackAsync(typeof(MemberCardViewModel).Name);
            }
            else
            {
                NavigationService.GoBackAsync(typeof(CardNoListViewModel).Name);
            }
        }
        public MembershipCardRegWebViewViewModel(MemberCardAggregateResp memberCardAggregateResp)
        {
             // The form is hidden and posts the ten response fields, by name, to memberCarrierUrl.
             // The window.onload handler submits it, so the web view goes straight to the target
             // page without user input.
             string formSource = @"
<html>
<head>
<script src='https://ajax.googleapis.com/ajax/libs/jquery/3.4.1/jquery.min.js'></script>
</head>
 <body>
<form name='form1'  method='post' action='"+ memberCardAggregateResp.memberCarrierUrl + @"' style='display:none'>
  <input type='text' value='" + memberCardAggregateResp.action + @"' name='action'>
  <input type='text' value='" + memberCardAggregateResp.cardConsolidateNo + @"' name='cardConsolidateNo'>
  <input type='text' value='" + memberCardAggregateResp.cardNo + @"' name='cardNo'>
  <input type='text' value='" + memberCardAggregateResp.cardType + @"' name='cardType'>
  <input type='text' value='" + memberCardAggregateResp.companyBan + @"' name='companyBan'>
  <input type='text' value='" + memberCardAggregateResp.methodType + @"' name='methodType'>
  <input type='text' value='" + memberCardAggregateResp.timeStamp + @"' name='timeStamp'>
  <input type='text' value='" + memberCardAggregateResp.uuid + @"' name='uuid'>
  <input type='text' value='" + memberCardAggregateResp.version + @"' name='version'>
  <input type='text' value='" + memberCardAggregateResp.signature + @"' name='signature'>
  <input type='submit' value='submit' />
</form>
<script>

window.onload = function(){
  document.forms['form1'].submit();
}
</script>
 </body>
</html>";
            this.HtmlSource = formSource;
        }
    }
    public class MembershipCardShopListViewModel : BaseViewModel
    {
        private List<MembershipCard> _shopList;
        /// <summary>
        /// Holds the unfiltered list so that searches always filter from the full set. It is
        /// captured from ShopList the first time search or cancel runs.
        /// </summary>
        private List<MembershipCard> _originShopList;

        public List<MembershipCard> ShopList
        {
            get => _shopList;
            set
            {
                _shopList = value;
                RaisePropertyChange("ShopList");
            }
        }

        private string searchText;
        public string SearchText
        {
            get => searchText;
            set
            {
                searchText = value;
                RaisePropertyChange("SearchText");
            }
        }

        public ICommand OnSelected { get; set; }
        public ICommand OnSearch { get; set; }
        public ICommand OnCancelSearch { get; set; }
        public Action<MembershipCard> OnSelectedShop { get; set; }

        public MembershipCardShopListViewModel()
        {
            OnSelected = new DelayCommand<MembershipCard>(item =>
            {
                // The selected shop is passed to the callback, if one is set, before the page
                // navigates back.
                OnSelectedShop?.DynamicInvoke(item);
                GoBack();
            });

            OnSearch = new DelayCommand(() =>
            {
                if (_originShopList == null)
                {
                    _originShopList = ShopList;
                }
                if (string.IsNullOrEmpty(SearchText))
                {
                    ShopList = _originShopList;
                }
                else
                {

                    // This is null only when ShopList was still null at capture, that is, before
                    // any data loaded. In that case the search leaves the list as it is.
                    if (_originShopList != null)
                    {
                        // Trimming and upper-casing both sides makes the match case-insensitive.
                        // For example, "ab " becomes "AB" and matches a StoreName of "Abc". A shop
                        // matches when any of the four fields contains the text.
                        string searchTextTmp = SearchText.Trim().ToUpper();
                        ShopList = _originShopList.FindAll(x => x.StoreName.ToUpper().Contains(searchTextTmp) ||
                                                                x.CompanyName.ToUpper().Contains(searchTextTmp) ||
                                                                x.CompanyBan.ToUpper().Contains(searchTextTmp) ||
                                                                x.CodeName.ToUpper().Contains(searchTextTmp));
                    }

                }
            });
            OnCancelSearch = new DelayCommand(() =>
            {
                if (_originShopList == null)
                {
                    _originShopList = ShopList;
                }
                ShopList = _originShopList;
            });
        }

        /// <summary>
        /// Shop data is fetched again every time the page appears.
        /// </summary>
        public override async void OnAppearing()
        {
            base.OnAppearing();
            await GetShopData();
        }

        private async Task GetShopData()
        {
            var result = await ServiceContext.UserService.GetMemberCardList(new GetMemberCardListReq());

            // An empty or failed response leaves the current ShopList unchanged.
            if (CheckResult(result) && result.Result != null && result.Result.MembershipCards != null && result.Result.MembershipCards.Any())
            {
                var list = result.Result.MembershipCards.OrderBy(x => x.CompanyBan).ToList();
                list.ForEach(o =>
                {
                    // Builds the display label, so StoreName "X" with CompanyBan "123" becomes
                    // "X(123)".
                    o.StoreNameCompanyBan = o.StoreName + "(" + o.CompanyBan + ")";
                });
                ShopList = list;
            }
        }
    }
}
