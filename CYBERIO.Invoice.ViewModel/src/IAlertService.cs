/*
 * Declares the dialogs a view model can await: a plain alert, a confirm alert returning a bool, a
 * three-button logout alert, and a text-entry alert. It also lets the caller close a dialog, check
 * whether one is showing, and show a toast.
 */
using System.Threading.Tasks;
namespace CYBERIO.Invoice.ViewModel
{
    public interface IAlertService
    {
        Task Alert(string title, string content, string okButton);

        Task<bool> Alert(string title, string content, string okButton, string cancelButton);

        Task<LogoutAlertResult> LogoutAlert(string title, string content, string okButton, string notButton, string cancelButton);

        /// <summary>
        /// Text-entry overload; IsSecure defaults to true when not given.
        /// </summary>
        Task<InputAlertResult> Alert(string title, string content, string okButton, string cancelButton, string EntryPlaceholder, bool IsSecure = true);

        void CloseAlert();

        bool IsShow();

        void ToastMessage(string message);
    }

}
