/*
 * Lists the stores a member card can be added for, filters them with a search box, and opens the
 * scan page for the chosen store. GetConnectionData loads the stores from the user service into
 * originStoreList, which stays unfiltered. StoreList is what the view binds to, and the search and
 * cancel commands rebuild it from originStoreList. Until the load finishes, originStoreList is
 * null and both commands do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CYBERIO.Invoice.ViewModel
{
    public class CreateMemberCardViewModel : BaseViewModel
    {
        private List<MemberCardItemViewModel> storeList;
        /// <summary>
        /// Full loaded list, never filtered; the search commands derive StoreList from it.
        /// </summary>
        private List<MemberCardItemViewModel> originStoreList;
        private string searchText;
        public List<MemberCardItemViewModel> StoreList
        {
            get => storeList;
            set
            {
                storeList = value;
                RaisePropertyChange(nameof(StoreList));
            }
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
        public System.Windows.Input.ICommand OnSearch { set; get; }
        public System.Windows.Input.ICommand OnCancelSearch { set; get; }

        public CreateMemberCardViewModel()
        {
            OnSelected = new DelayCommand<MemberCardItemViewModel>((item) =>
            {
                // Marks the item as an add before handing it to the scan page.
                item.Action = ActionType.Add;
                NavigateAsync(new ScanMemderCardViewModel(item));
            });
            OnSearch = new DelayCommand(() =>
            {
                if (originStoreList == null)
                {
                    return;
                }
                if (string.IsNullOrEmpty(SearchText))
                {
                    // SORT is a string, so this orders by text rather than by number: "10" sorts
                    // before "9".
                    StoreList = originStoreList.OrderBy(x => x.SORT).ToList();
                }
                else
                {
                    // Matching ignores case by upper-casing both the store name and the search
                    // text; the matches are then ordered by SORT like the full list.
                    StoreList = originStoreList.FindAll(x => x.STORE_NAME.ToUpper().Contains(SearchText.ToUpper())).OrderBy(x => x.SORT).ToList();
                }
            });
            OnCancelSearch = new DelayCommand(() =>
            {
                if (originStoreList == null)
                {
                    return;
                }
                StoreList = originStoreList.OrderBy(x => x.SORT).ToList();
            });
        }

        /// <summary>
        /// async void: the store load is awaited inside the loading scope, so the indicator clears
        /// only once the list is set.
        /// </summary>
        protected override async void GetConnectionData(object arg)
        {
            base.GetConnectionData(arg);
            using (LoadingScope)
            {
                await GetStoreData();
            }
        }

        private async Task GetStoreData()
        {
            var response = await ServiceContext.UserService.GetStoreList();
            if (CheckResult(response) && response.Result != null)
            {
                originStoreList = response.Result.Select(x => new MemberCardItemViewModel(x)).ToList();
                // The generic other-card entry is always appended, with SORT "0" so it normally
                // sorts first.
                originStoreList.Add(new MemberCardItemViewModel(new MemberCard { StorePngLink = "membership.png", STORE_NAME = "其他會員卡", SORT = "0" }));
                StoreList = originStoreList.OrderBy(x => x.SORT).ToList();
            }
            else
            {
                // On a failed or empty response the list ends up holding only the other-card
                // entry, the same result as a success that returns no stores.
                originStoreList = new List<MemberCardItemViewModel>();
                originStoreList.Add(new MemberCardItemViewModel(new MemberCard { StorePngLink = "membership.png", STORE_NAME = "其他會員卡", SORT = "0" }));
                StoreList = originStoreList.OrderBy(x => x.SORT).ToList();
            }
        }
    }
}
