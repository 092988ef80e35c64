/*
 * A XAML-compiled page; its constructor only loads the page's markup.
 */
using CommunityToolkit.Mvvm.Messaging;
using CYBERIO.Invoice.ViewModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;

namespace CYBERIO.Invoice.App;
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class QAAnswerPage : BasePage
{
    public QAAnswerPage()
    {
        // Named XAML elements stay null until this call assigns them.
        InitializeComponent();
       
    }
}
