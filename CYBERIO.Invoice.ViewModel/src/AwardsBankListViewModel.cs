/*
 * Loads the bank list from the common service each time the view appears, and lets the user filter
 * it and pick a bank. The first search or cancel copies the current BankList into originBankList.
 * Every later filter runs against that copy, so repeated searches do not narrow each other.
 * Picking a bank passes its name, ID and code to OnSelectBank and then goes back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace CYBERIO.Invoice.ViewModel
{
    public class AwardsBankListViewModel : BaseViewModel
    {
        private List<AwardBankItem> bankList;
        public List<AwardBankItem> BankList
        {
            get => bankList;
            set
            {
                bankList = value;
                RaisePropertyChange("BankList");
            }
        }

        /// <summary>
        /// Full-list copy, taken lazily; it stays null until the first search or cancel.
        /// </summary>
        private List<AwardBankItem> originBankList;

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

        public Action<string, string, string> OnSelectBank { get; set; }

        public AwardsBankListViewModel()
        {
            OnSelected = new DelayCommand<AwardBankItem>((item) =>
            {
                // Arguments go in the order name, ID, code; nothing is invoked when no callback is
                // set, but GoBack still runs.
                OnSelectBank?.DynamicInvoke(item.BankName, item.BankID, item.BankCode);
                GoBack();
            });
            OnSearch = new DelayCommand(() =>
            {
                if (originBankList == null)
                {
                    originBankList = BankList;
                }
                // An empty search restores the full list.
                if (string.IsNullOrEmpty(SearchText))
                {
                    BankList = originBankList;
                    return;
                }
                else
                {
                    if (originBankList != null)
                    {
                        // Case-sensitive substring match on BankName or BankID; for example, "00"
                        // keeps every bank whose ID contains "00".
                        BankList = originBankList.FindAll(
                            x => x.BankName.Contains(SearchText) || x.BankID.Contains(SearchText));
                    }
                }
            });

            OnCancelSearch = new DelayCommand(() =>
            {
                if (originBankList == null)
                    originBankList = BankList;
                BankList = originBankList;
            });
        }

        public override async void OnAppearing()
        {
            base.OnAppearing();
            await GetBankData();
        }

        async Task GetBankData()
        {
            var commonService = ServiceContext.CommonService;
            var result = await commonService.GetBankID();
            if (CheckResult(result, true))
            {
                // BankList is replaced only when the call passes CheckResult; otherwise the
                // previous list stays.
                BankList = result.Result;
            }
        }
    }
}
