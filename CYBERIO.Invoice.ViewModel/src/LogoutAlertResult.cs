/*
 * Logout alert outcome: keep flag, cancelled flag and entered text.
 */
namespace CYBERIO.Invoice.ViewModel
{
    public class LogoutAlertResult
    {
        public bool IsKeep { get; set; }

        public bool IsCancel { get; set; }

        public string Text { get; set; }
    }
}
