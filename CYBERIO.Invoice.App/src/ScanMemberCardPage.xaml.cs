/*
 * Scanning page whose constructor builds its XAML layout, then exposes the named scanRect element
 * through the one-way bindable RectView property.
 */
using CYBERIO.Invoice.ViewModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using ZXing.Net.Maui;

namespace CYBERIO.Invoice.App;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ScanMemberCardPage : BasePage
{
    public static readonly BindableProperty RectViewProperty = BindableProperty.Create(nameof(RectView), typeof(VisualElement), typeof(QRCodeScanPage), default(Microsoft.Maui.Controls.VisualElement), BindingMode.OneWay);

    public VisualElement RectView
    {
        get { return (VisualElement)GetValue(RectViewProperty); }
        set { SetValue(RectViewProperty, value); }
    }

    public ScanMemberCardPage()
    {
        InitializeComponent();
        // This must follow InitializeComponent, which creates scanRect; assigning it earlier would
        // store null.
        RectView = scanRect;
    }
}
