/*
 * Empty view model whose behavior comes entirely from BaseViewModel.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;

namespace CYBERIO.Invoice.ViewModel
{
    public class MyBarCodeViewModel : BaseViewModel
    {
        public MyBarCodeViewModel()
        {
        }
    }
}
