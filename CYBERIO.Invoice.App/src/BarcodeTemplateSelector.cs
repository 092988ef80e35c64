using CYBERIO.Invoice.ViewModel;

namespace CYBERIO.Invoice.App;

/// <summary>Home's barcode tiles: BarcodeTemplate for a barcode with data, else NoDataTemplate (as MyBarCodeCarouselTemplate).</summary>
public class BarcodeTemplateSelector : DataTemplateSelector
{
    public DataTemplate BarcodeTemplate { get; set; }

    public DataTemplate NoDataTemplate { get; set; }

    protected override DataTemplate OnSelectTemplate(object item, BindableObject container) =>
        item is BarCodeDataViewModel barCode && barCode.HasData ? BarcodeTemplate : NoDataTemplate;
}
