/*
 * Page deriving from BasePage whose constructor just builds the layout declared in its XAML.
 */
using CommunityToolkit.Maui.Views;
using CYBERIO.Invoice.ViewModel;

namespace CYBERIO.Invoice.App
{
    public partial class QAQuestionClassPage : BasePage
    {

        public QAQuestionClassPage()
        {
            InitializeComponent();

        }


    }
}
