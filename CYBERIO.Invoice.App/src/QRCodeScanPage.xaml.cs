/*
 * Page code-behind that, after loading its XAML, exposes the scanRect element through a two-way
 * bindable property so bindings can reach it.
 */
using CommunityToolkit.Mvvm.Messaging;
using CYBERIO.Invoice.ViewModel;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Dispatching;

namespace CYBERIO.Invoice.App;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class QRCodeScanPage : BasePage
{
    public VisualElement RectView
    {
        get { return (VisualElement)GetValue(RectViewProperty); }
        set { SetValue(RectViewProperty, value); }
    }

    /// <summary>
    /// TwoWay lets a binding on RectView pass the element back to its source.
    /// </summary>
    public static readonly BindableProperty RectViewProperty =
        BindableProperty.Create(nameof(RectView), typeof(VisualElement), typeof(QRCodeScanPage), null, BindingMode.TwoWay);

    public QRCodeScanPage()
    {
        InitializeComponent();
        // Must follow InitializeComponent, which creates scanRect from the XAML.
        RectView = scanRect;
    }
}
