/*
 * Page that calls SetEntryFocus on EntryNum whenever a handled entry's new text reaches two or
 * more characters.
 */
namespace CYBERIO.Invoice.App
{
    public partial class CreateInvoicePage : BasePage
    {
        public CreateInvoicePage()
        {
            InitializeComponent();
        }

        private void En_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Any change that leaves two or more characters qualifies, including pastes and
            // deletions from longer text.
            if (e.NewTextValue.Length >= 2)
            {
                EntryNum.SetEntryFocus();
            }
        }
    }
}
