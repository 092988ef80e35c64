/*
 * Holds the two user info tabs. It creates both child view models up front and forwards Init and
 * GetConnectionData to them after its own base handling.
 */
namespace CYBERIO.Invoice.ViewModel
{
    /// <summary>
    /// 個人訊息.容器
    /// </summary>
    public class UserInfoTabbedViewModel : BaseViewModel
    {
        public UserInfoViewModel UserInfoViewModell { get; set; } = new UserInfoViewModel();

        public UserAwardsInfoViewModel UserAwardsInfoViewModel { get; set; }  = new UserAwardsInfoViewModel();

        public UserInfoTabbedViewModel()
        { 
           
        }
        protected override void Init(object arg)
        {
            base.Init(arg);
            CallInit(UserInfoViewModell, UserAwardsInfoViewModel);
        }
        protected override void GetConnectionData(object arg)
        {
            base.GetConnectionData(arg);
            CallGetConnectionData(UserInfoViewModell, UserAwardsInfoViewModel);
        }
    }
}
