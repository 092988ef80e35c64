namespace CYBERIO.Invoice.App;

using Microsoft.Maui.Storage;
using CYBERIO.Invoice.ViewModel;
using Newtonsoft.Json;
using static CYBERIO.Invoice.App.ConstantParameter;

public partial class HomePage : BasePage
{
}
