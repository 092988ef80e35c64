/*
 * Hosts the fast, history and list award tabs, creating each one when the host is built. After its
 * own base call, it forwards Init and GetConnectionData to all three, so every tab loads its data
 * whenever the host does.
 */
namespace CYBERIO.Invoice.ViewModel
{
    public class AwardsTabedViewModel : BaseViewModel
    {
        public AwardFastViewModel AwardFastViewModel { get; set; } = new AwardFastViewModel();
        public AwardHistoryListViewModel AwardHistoryListViewModel { get; set; } = new AwardHistoryListViewModel();
        public AwardListViewModel AwardListViewModel { get; set; } = new AwardListViewModel();

        protected override void Init(object arg)
        {
            base.Init(arg);
            CallInit(AwardFastViewModel, AwardHistoryListViewModel, AwardListViewModel);
        }

        protected override void GetConnectionData(object arg)
        {
            base.GetConnectionData(arg);
            CallGetConnectionData(AwardFastViewModel, AwardHistoryListViewModel, AwardListViewModel);
        }
    }
}
