/*
 * Page deriving from BasePage whose constructor only loads its XAML-declared UI.
 */
namespace CYBERIO.Invoice.App;

public partial class QAQuestionsPage : BasePage
{
    public QAQuestionsPage()
    {
        InitializeComponent();
    }
}
