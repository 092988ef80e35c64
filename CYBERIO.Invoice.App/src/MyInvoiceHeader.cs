/*
 * Fills a vertical stack through BindableLayout. ItemsSource is handed to the stack whenever it
 * changes, and each item becomes one right-aligned label built from Unit, Currency and Amount.
 */
using System.Collections;
using CYBERIO.Invoice.ViewModel;

namespace CYBERIO.Invoice.App;

/// <summary>發票清單表頭: one line per currency of the listed invoices (count and amount).</summary>
public class MyInvoiceHeader : ContentView
{
    /// <summary>
    /// The callback uses the stack field, which its initializer sets before any property can
    /// change.
    /// </summary>
    public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(MyInvoiceHeader), null,
        propertyChanged: (b, o, n) => BindableLayout.SetItemsSource(((MyInvoiceHeader)b).stack, (IEnumerable)n));

    public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }

    readonly VerticalStackLayout stack = new VerticalStackLayout { Padding = new Thickness(10, 2) };

    public MyInvoiceHeader()
    {
        BindableLayout.SetItemTemplate(stack, new DataTemplate(() =>
        {
            var label = new Label { HorizontalTextAlignment = TextAlignment.End, TextColor = Colors.Black };
            // Example: Unit 3, Currency TWD, Amount 1500 gives "3 × TWD 1,500" in a culture that
            // groups with commas; N0 drops decimals.
            label.SetBinding(Label.TextProperty, new MultiBinding
            {
                Bindings = { new Binding(nameof(MyInvoiceHeaderViewModel.Unit)), new Binding(nameof(MyInvoiceHeaderViewModel.Currency)), new Binding(nameof(MyInvoiceHeaderViewModel.Amount)) },
                StringFormat = "{0} × {1} {2:N0}"
            });
            return label;
        }));
        Content = stack;
    }
}
