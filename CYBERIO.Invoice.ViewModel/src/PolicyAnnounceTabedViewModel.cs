/*
 * Parent view model for a tabbed page holding three child view models, each created along with the
 * parent. Init and GetConnectionData run the base step first and then pass the same call on to all
 * three children through CallInit and CallGetConnectionData.
 */
namespace CYBERIO.Invoice.ViewModel
{
    public class PolicyAnnounceTabedViewModel : BaseViewModel
    {
        public PolicyAnnounceViewModel PolicyAnnounceViewModel { get; set; } = new PolicyAnnounceViewModel();

        public QAQuestionClassViewModel QAQuestionClassViewModel { get; set; } = new QAQuestionClassViewModel();

        public ReceivePrizeStep1ViewModel ReceivePrizeStep1ViewModel { get; set; } = new ReceivePrizeStep1ViewModel();

        protected override void Init(object arg)
        {
            base.Init(arg);
            CallInit(PolicyAnnounceViewModel, QAQuestionClassViewModel, ReceivePrizeStep1ViewModel);
        }

        protected override void GetConnectionData(object arg)
        {
            base.GetConnectionData(arg);
            CallGetConnectionData(PolicyAnnounceViewModel, QAQuestionClassViewModel, ReceivePrizeStep1ViewModel);
        }
    }
}
