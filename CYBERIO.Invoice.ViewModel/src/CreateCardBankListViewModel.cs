/*
 * Lets the user pick a bank from a code list that is fetched each time the page appears, with a
 * search over bank name or ID. The first search or cancel saves the current BankList as
 * originBankList, and later filters always run against that saved list. Picking a bank passes it
 * to the OnSelectBank callback, if one is set, and then goes back.
 */
using Microsoft.Maui;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace CYBERIO.Invoice.ViewModel
{
    public class CreateCardBankListViewModel : BaseViewModel
    {
        private List<AwardBankItem> bankList;

        public List<AwardBankItem> BankList
        {
            get { return bankList; }
            set 
            { 
                bankList = value;
                RaisePropertyChange("BankList");
            }
        }
        private List<AwardBankItem> originBankList;
        private string searchText;
        public string SearchText
        {
            get { return searchText; }
            set 
            { 
                searchText = value;
                RaisePropertyChange("SearchText");
            }
        }
        public ICommand OnSelected { get; set; }
        public ICommand OnSearch { get; set; }
        public ICommand OnCancelSearch { get; set; }
        public Action<AwardBankItem> OnSelectBank { get; set; }

        public CreateCardBankListViewModel()
        {
            OnSelected = new DelayCommand<AwardBankItem>((item) =>
            {
                OnSelectBank?.DynamicInvoke(item);
                GoBack();
            });
            OnSearch = new DelayCommand(() =>
            {
                if(originBankList == null)
                {
                    originBankList = BankList;
                }
                if(string.IsNullOrEmpty(searchText))
                {
                    BankList = originBankList;
                }
                else if (originBankList != null)
                {
                    // Case-sensitive substring match on either field, e.g. "01" keeps a bank whose
                    // ID contains it even if its name does not.
                    BankList = originBankList.FindAll(x => x.BankName.Contains(searchText) || x.BankID.Contains(searchText));
                }
                
            });

            OnCancelSearch = new DelayCommand(() =>
            {
                if (originBankList == null)
                {
                    originBankList = BankList;
                }
                BankList = originBankList;

            });
        }

        public override async void OnAppearing()
        {
            base.OnAppearing();
            await GetBankData();
        }
        
        private async Task GetBankData()
        {
            var codes = await ServiceContext.UserService.GetCodeList();
            if (CheckResult(codes, true))
            {
                // Sorted by RowNum read as a number, and any RowNum that does not parse counts as
                // 99, e.g. "3", "x", "100" sort as 3, x (99), 100. A null result leaves the list
                // unchanged.
                if(codes.Result!=null)
                BankList = codes.Result.OrderBy(x => { int num; return int.TryParse(x.RowNum, out num) ? num : 99; }).Select(x => new AwardBankItem { BankID = x.BankNo, BankName = x.BankName }).ToList();
            }
        }
    }
}
