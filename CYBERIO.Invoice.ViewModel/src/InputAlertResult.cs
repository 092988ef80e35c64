/*
 * Text-input alert outcome: cancelled flag and entered text.
 */
namespace CYBERIO.Invoice.ViewModel
{
    public class InputAlertResult
    {
        public bool IsCancel { get; set; }

        public string Text { get; set; }
    }
}
