/*
 * Chooses a data template per carousel item, showing BarcodeTemplate only for barcode view models
 * whose HasData is true.
 */
using CYBERIO.Invoice.ViewModel;

namespace CYBERIO.Invoice.App;

public class MyBarCodeCarouselTemplate : DataTemplateSelector
{

    public DataTemplate BarcodeTemplate { get; set; }

    public DataTemplate NoDataTemplate { get; set; }
    
    protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
    {
        // A null item or any other type gives null here, so both get NoDataTemplate.
        var barCodeDataViewModel = item as BarCodeDataViewModel;
        if (barCodeDataViewModel == null)
        {
            return NoDataTemplate;
        }
        if (barCodeDataViewModel.HasData == false)
        {
            return NoDataTemplate;
        }
        return BarcodeTemplate;
    }

}
