/*
 * Hosts the two donation tabs, the invoice list and the donation setting. After running its own
 * base step, it passes its Init and GetConnectionData calls on to both children, the invoice tab
 * first.
 */
namespace CYBERIO.Invoice.ViewModel
{
    public class DonateAreaTabedViewModel : BaseViewModel
    {
        public DonateSettingViewModel DonateSettingViewModel { get; set; } = new DonateSettingViewModel();
        public DonateInvoiceViewModel DonateInvoiceViewModel { get; set; } = new DonateInvoiceViewModel();
        protected override void Init(object arg)
        {
            base.Init(arg);
            CallInit(new BaseViewModel[]
            {
                DonateInvoiceViewModel,
                DonateSettingViewModel
            });
        }

        protected override void GetConnectionData(object arg)
        {
            base.GetConnectionData(arg);
            CallGetConnectionData(new BaseViewModel[]
            {
                DonateInvoiceViewModel,
                DonateSettingViewModel
            });
        }

    }
}
