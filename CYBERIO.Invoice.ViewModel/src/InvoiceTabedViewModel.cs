/*
 * Tab container that creates its three child view models up front and forwards both lifecycle
 * steps to them. Init and GetConnectionData each run the base step first, then pass the same arg
 * on to the list, scan and create view models.
 */
using Microsoft.Maui.ApplicationModel;

namespace CYBERIO.Invoice.ViewModel
{
    public class InvoiceTabedViewModel : BaseViewModel
    {
        public MyInvoiceListViewModel MyInvoiceListViewModel { get; set; } = new MyInvoiceListViewModel();

        public QRCodeScanViewModel QRCodeScanViewModel { get; set; } = new QRCodeScanViewModel();

        public CreateInvoiceViewModel CreateInvoiceViewModel { get; set; } = new CreateInvoiceViewModel();

        public InvoiceTabedViewModel()
        {
        }

        protected override void Init(object arg)
        {
            base.Init(arg);

            CallInitWithArg(arg, this.MyInvoiceListViewModel, this.QRCodeScanViewModel, this.CreateInvoiceViewModel);
        }

        protected override void GetConnectionData(object arg)
        {
            base.GetConnectionData(arg);

            CallGetConnectionDataWithArg(arg, this.MyInvoiceListViewModel, this.QRCodeScanViewModel, this.CreateInvoiceViewModel);
        }
    }
}
