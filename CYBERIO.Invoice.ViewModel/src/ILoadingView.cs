/*
 * Contract for showing and dismissing a loading indicator and checking whether it is shown.
 */
namespace CYBERIO.Invoice.ViewModel
{
    public interface ILoadingView
    {
        void Show();

        void Dismiss();

        bool IsShow();
    }
}
