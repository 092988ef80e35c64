/*
 * View model exposing only an untyped Image property for binding.
 */
using CommunityToolkit.Mvvm.Input;

namespace CYBERIO.Invoice.ViewModel
{
    public class AwardInvoiceImageViewModel : BaseViewModel
    {
        public object Image { get; set; }
    }
}
