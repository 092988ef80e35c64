/*
 * Shows prize numbers for one period, chosen with a month selector whose starting value comes from
 * CreateByAwardDate. Moving the selector forward or back reloads the data for the new period. Two
 * more commands read an address from a server parameter and open it in the browser. UpdateData
 * builds a fresh LuckyPrizeNoViewModel, fills it and only then assigns it to Data, so the view
 * sees a single change.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using System.ComponentModel.DataAnnotations;
using CYBERIO.Invoice;

using Microsoft.Maui.ApplicationModel;

namespace CYBERIO.Invoice.ViewModel
{
    public class PrizeNoViewModel : BaseViewModel
    {
        private LuckyPrizeNoViewModel data;

        public ChangeMonthViewModel MonthViewModel { get; set; }

        public LuckyPrizeNoViewModel Data
        {
            get
            {
                return this.data;
            }
            set
            {
                this.data = value;
                RaisePropertyChange("Data");
            }
        }

        public ICommand OnNextMonth { get; set; }

        public ICommand OnPreMonth { get; set; }

        public ICommand OnCloudPrizeUri { get; set; }

        public ICommand OnLuckyStore { get; set; }

        public PrizeNoViewModel()
        {
            MonthViewModel = ChangeMonthViewModel.CreateByAwardDate();

            OnNextMonth = new DelayCommand(async (Object obj) =>
            {
                // The month moves before the reload so that UpdateData reads the new CurrentValue.
                MonthViewModel.GoNextMonth();
                await UpdateData();
            });

            OnPreMonth = new DelayCommand(async (Object obj) =>
            {
                MonthViewModel.GoPreviousMonth();
                await UpdateData();
            });

            OnCloudPrizeUri = new DelayCommand(async () =>
            {
                // The parameter key picks which address the server returns; a blank value opens
                // nothing.
                var getAppVerResp = await ServiceContext.CommonService.GetParameter(new GetParameterReq()
                {
                    Key = "EInvoiceCloudPrizeUri"
                });
                if (CheckResult(getAppVerResp, true))
                {
                    var result = getAppVerResp.Result;
                    if (!string.IsNullOrWhiteSpace(result.Value))
                    {
                        await Launcher.TryOpenAsync(new Uri(result.Value));
                    }
                }
            });

            // Same flow as OnCloudPrizeUri with a different parameter key.
            OnLuckyStore = new DelayCommand(async () =>
            {
                var getAppVerResp = await ServiceContext.CommonService.GetParameter(new GetParameterReq()
                {
                    Key = "LuckyShopUri"
                });
                if (CheckResult(getAppVerResp, true))
                {
                    var result = getAppVerResp.Result;
                    if (!string.IsNullOrWhiteSpace(result.Value))
                    {
                        await Launcher.TryOpenAsync(new Uri(result.Value));
                    }
                }
            });


        }

        /// <summary>
        /// Loads data for the starting month; because the method is async void, callers cannot
        /// await the load.
        /// </summary>
        protected override async void Init(object arg)
        {
            await UpdateData();
        }

        private async System.Threading.Tasks.Task UpdateData()
        {
            // The scope is disposed when the block exits, whether Update completes or throws.
            using (LoadingScope)
            {
                var data = new LuckyPrizeNoViewModel();
                await data.Update(MonthViewModel.CurrentValue, false);
                // Data is replaced only after Update finishes, so bound views never see a
                // half-filled object.
                this.Data = data;
            }
        }
    }
}
