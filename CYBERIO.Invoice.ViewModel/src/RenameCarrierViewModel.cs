/*
 * Renames a carrier card. OnSubmit checks the name already placed on CardItem, sends a rename
 * request built from the card fields and the current user's mobile number, and on success marks
 * the card list for reload and goes back. CardItem must be set before the command runs, because
 * the handler reads it without a null check.
 */
using System.Windows.Input;

namespace CYBERIO.Invoice.ViewModel
{
    public class RenameCarrierViewModel : BaseViewModel
    {
        public CardItem CardItem { get; set; }

        private string _carrierTypeC;
        public string CarrierTypeC
        {
            get { return _carrierTypeC; }
            set { _carrierTypeC = value; RaisePropertyChange(nameof(CarrierTypeC)); }
        }

        public ICommand OnSubmit { get; set; }

        public RenameCarrierViewModel()
        {
            OnSubmit = new DelayCommand(async () =>
            { 
                // Empty or whitespace names are rejected before any request is made.
                if (string.IsNullOrWhiteSpace(CardItem.CarrierName))
                {
                    await ShowAlert(Wordings.InputCarrierName);
					return;
                }

                IsLoading = true;
                var request = new RenameCarrierAggregateReq()
                {
                    CardCode = CardItem.CarrierType,
                    CarrierId2 = CardItem.CarrierId2,
                    CarrierName = CardItem.CarrierName.SafeSubstring(0,20),
                    Mobile = CurrentUser.Mobile,
                };
                var response = await ServiceContext.UserService.RenameCarrierAggregate(request);
                // Loading is switched off before the result is checked, so the indicator stops for
                // both successful and failed responses.
                IsLoading = false;
                if (CheckResult(response, true))
                {
                    // Flags the card list to reload its data when navigation returns to it.
                    CardNoListViewModel.NeedRefresh = true;
                    GoBack();
                }
            });
        }
    }
}
