/*
 * Lets the user pick invoice periods and delete their invoice data through the invoice service.
 * Init fetches the periods without a carrier, keeps those up to the latest award period, and turns
 * each into a DeleteDataItemViewModel with a display label. The commands mark items through
 * IsDelete, and OnSubmit deletes every marked period one by one before dropping those items from
 * InvoiceItems.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace CYBERIO.Invoice.ViewModel
{
    public class DeleteDataViewModel : BaseViewModel
    {
        private ObservableCollection<DeleteDataItemViewModel> _invoiceItems;
        public System.Windows.Input.ICommand OnCancel { get; set; }
        public System.Windows.Input.ICommand OnSelected { get; set; }
        public System.Windows.Input.ICommand OnSelectAll { get; set; }
        public System.Windows.Input.ICommand OnSubmit { get; set; }
        public ObservableCollection<DeleteDataItemViewModel> InvoiceItems
        {
            get { return _invoiceItems; }
            set
            {
                _invoiceItems = value;
                RaisePropertyChange(nameof(InvoiceItems));
            }
        }
        public DeleteDataViewModel()
        {
            OnCancel = new DelayCommand(() =>
            {
                GoBack();
            });
            // Only sets marks and never clears them, so tapping it again leaves everything
            // selected.
            OnSelectAll = new DelayCommand(() =>
            {
                if (InvoiceItems != null)
                {
                    foreach (var item in InvoiceItems)
                    {
                        item.IsDelete = true;
                    }
                }
            });
            OnSelected = new DelayCommand<DeleteDataItemViewModel>((item) =>
            {
                item.IsDelete = !item.IsDelete;
            });
            OnSubmit = new DelayCommand(async () =>
            {
                if (InvoiceItems == null)
                {
                    return;
                }
                // Responses are collected so that errors are reported once, after the loading
                // scope has ended.
                List<Response> responses = new List<Response>();
                using (LoadingScope)
                {
                    List<DeleteDataItemViewModel> deletesData = InvoiceItems.Where(x => x.IsDelete).ToList();
                    // Deletes run one after another; each await finishes before the next period is
                    // sent.
                    foreach (var delete in deletesData)
                    {
                        responses.Add(await ServiceContext.InvoiceService.DeleteInvoiceByPeriod(delete.Value, CurrentUser));
                    }
                    // Marked items leave the list whatever their responses say. Removal walks the
                    // separate deletesData list, because removing items while enumerating
                    // InvoiceItems itself would throw.
                    foreach (var delete in deletesData)
                    {
                        InvoiceItems.Remove(delete);
                    }
                }
                // Only the first non-success response is shown through CheckResult; later failures
                // are not shown.
                var errorResponse = responses.Where(x => x.ReturnCode != ReturnCodes.CODE_SUCCESS).FirstOrDefault();
                if (errorResponse != null)
                {
                    CheckResult(errorResponse);
                }
            });
        }
        protected override async void Init(object arg)
        {
            base.Init(arg);
            using (LoadingScope)
            {
                var response = await ServiceContext.InvoiceService.GetInvoicPeriodsWithoutCarrier(CurrentUser);
                if (CheckResult(response) && response.Result != null)
                {
                    // The last award period is the upper bound: periods equal to it or numerically
                    // smaller are kept, and later ones are dropped. If there is no award period,
                    // InvoiceItems stays unset.
                    var periods = PeriodContext.CreateByAwardDate();
                    var lastAward = periods.LastOrDefault();
                    if (lastAward != null)
                    {
                        var dates = response.Result.Where(c => c == lastAward.PeriodValue || Convert.ToInt32(c) < Convert.ToInt32(lastAward.PeriodValue)).ToList().Select(c =>
                        {
                            // The first three characters of the value are the year and the next
                            // two the end month. The label runs from the month before through the
                            // end month, so "11304" becomes "113年03月-04月".
                            var year = c.Substring(0, 3);
                            var endMonth = c.Substring(3, 2);
                            var beginMonth = (Convert.ToInt16(endMonth) - 1).ToString().PadLeft(2, '0');
                            return new DeleteDataItemViewModel { Text = $"{year}年{beginMonth}月-{endMonth}月", Value = c };
                        }).OrderByDescending(c => c.Text).ToList();

                        ObservableCollection<DeleteDataItemViewModel> periodItems = new ObservableCollection<DeleteDataItemViewModel>();
                        foreach (var period in dates)
                        {
                            periodItems.Add(period);
                        }
                        InvoiceItems = periodItems;
                    }
                }
            }
        }

    }

    /// <summary>
    /// Row for one period: Value is the raw period string sent to the delete call, Text is the
    /// label, and IsDelete is the mark bound to the view.
    /// </summary>
    public class DeleteDataItemViewModel : BaseViewModel
    {
        public string Value { get; set; }
        public string Text { get; set; }
        private bool _isDelete;
        public bool IsDelete
        {
            get => _isDelete;
            set
            {
                _isDelete = value;
                RaisePropertyChange(nameof(IsDelete));
            }
        }
    }
}
