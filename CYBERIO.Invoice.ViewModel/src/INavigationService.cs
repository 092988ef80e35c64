/*
 * Lets view models navigate by page key, optionally passing a view model, through awaited stack,
 * modal, root and detail moves.
 */
using System.Threading.Tasks;

namespace CYBERIO.Invoice.ViewModel
{
    public interface INavigationService
    {
        bool CanGoBack { get; }

        Task GoBackAsync();

        Task NavigateAsync(object pageKey, object viewModel = null);
        
        Task PopModalAsync();
        
        Task PushModalAsync(object pageKey, object viewModel = null);

        Task NavigateToRoot();

        Task NavigateToStackRoot();

        Task GoBackAsync(object pageKey);

        /// <summary>
        /// Unlike the other navigation calls, this one returns a bool.
        /// </summary>
        Task<bool> NavigateDetailAsync(object pageKey,object viewModel = null);

        Task RemovePage(object pageKey);
    }
}
