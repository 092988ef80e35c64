/*
 * Shows one guide page: an image picked by the bound GuideItemViewModel's page index, XAML layouts
 * whose padding follows the image's height, and a tap that runs ClickCommand. The constructor
 * builds the image in code and adds data triggers keyed to this view's PageIndex. It places the
 * image in layout with constraints relative to the parent, and binds the padding of stlayout and
 * textLayout to the image's Height through the two converters. When a view model arrives,
 * OnBindingContextChanged copies its PageIndex here, which fires the triggers, and it also sets
 * the image source directly.
 */
using System;
using System.Globalization;
using System.IO;

using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using System.Windows.Input;
using System.Diagnostics.Tracing;
using static Microsoft.Maui.ApplicationModel.Permissions;
using Microsoft.Maui.Controls.Platform;
using CYBERIO.Invoice.ViewModel;
using Microsoft.Maui.Controls.Shapes;
using Constraint = Microsoft.Maui.Controls.Compatibility.Constraint;

namespace CYBERIO.Invoice.App;

public partial class GuidePageContentView : ContentView
{
    /// <summary>
    /// Command run on tap. It has no default value, so it stays null until something binds or sets
    /// it.
    /// </summary>
    public static readonly BindableProperty ClickCommandProperty =
            BindableProperty.Create(nameof(ClickCommand), typeof(ICommand), typeof(GuidePageContentView));

    public ICommand ClickCommand
    {
        get => (ICommand)GetValue(ClickCommandProperty);
        set => SetValue(ClickCommandProperty, value);
    }
    public static readonly BindableProperty PageIndexProperty =
            BindableProperty.Create(nameof(PageIndex), typeof(int), typeof(GuidePageContentView));

    /// <summary>The guide page's index (GuideItemViewModel.PageIndex), which the triggers read.</summary>
    public int PageIndex
    {
        get => (int)GetValue(PageIndexProperty);
        set => SetValue(PageIndexProperty, value);
    }
    /// <summary>
    /// Turns the image's Height into top padding of half the height minus 10. For example, a Height
    /// of 200 gives Thickness(0, 90, 0, 0).
    /// </summary>
    public class TextPaddingChange : Microsoft.Maui.Controls.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double resultPadding = System.Convert.ToDouble(value) / 2 - 10;
            return new Thickness(0, resultPadding, 0, 0);
        }

        /// <summary>
        /// Padding is only ever computed from Height, never converted back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }

    /// <summary>
    /// Same arithmetic as TextPaddingChange but used as bottom padding. For example, a Height of
    /// 200 gives Thickness(0, 0, 0, 90).
    /// </summary>
    public class PaddingChange : Microsoft.Maui.Controls.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double resultPadding = System.Convert.ToDouble(value) / 2 - 10;
            return new Thickness(0, 0, 0, resultPadding);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }
    /// <summary>
    /// Created in code rather than XAML; both the triggers and OnBindingContextChanged set its
    /// Source.
    /// </summary>
    private Image img;
    public GuidePageContentView()
    {

        InitializeComponent();
        img = new Image();
        img.Aspect = Aspect.AspectFit;

        // These triggers bind to PageIndex on this view itself, which OnBindingContextChanged
        // copies from the view model. Page 0 has no trigger and relies only on the switch below.
        var trigger = new DataTrigger(typeof(Image))
        {
            Binding = new Binding("PageIndex", source: this),
            Value = 1
        };
        trigger.Setters.Add(new Setter { Property = Image.SourceProperty, Value = ImageSource.FromFile("navigationLogo2.png") });

        var trigger2 = new DataTrigger(typeof(Image))
        {
            Binding = new Binding("PageIndex", source: this),
            Value = 2
        };
        trigger2.Setters.Add(new Setter { Property = Image.SourceProperty, Value = ImageSource.FromFile("navigationLogo3.png") });

        var trigger3 = new DataTrigger(typeof(Image))
        {
            Binding = new Binding("PageIndex", source: this),
            Value = 3
        };
        trigger3.Setters.Add(new Setter { Property = Image.SourceProperty, Value = ImageSource.FromFile("navigationLogo4.png") });


        img.Triggers.Add(trigger);
        img.Triggers.Add(trigger2);
        img.Triggers.Add(trigger3);

        // The image is half the parent width wide, starts at a quarter of the width, and is 9
        // shorter than it is wide. Its vertical centre sits near a third of the parent height,
        // then moves up 10. For a 400×800 parent this gives x 100, width 200, height 191, and y =
        // 264 − 95.5 − 10 = 158.5.
        layout.Children.Add(img,
              xConstraint: Constraint.RelativeToParent(parent => { return parent.Width * 0.25; }),
              yConstraint: Constraint.RelativeToParent(parent => { return parent.Height * 0.33 - (parent.Width / 2 - 9) / 2 - 10; }),
              widthConstraint: Constraint.RelativeToParent(parent => { return parent.Width * 0.5 ; }),
              heightConstraint: Constraint.RelativeToParent(parent => { return parent.Width * 0.5 - 9; })
          );

        // The image is the binding context, so the Height path resolves on the image itself. The
        // padding therefore tracks the height that the constraint above gives the image.
        stlayout.BindingContext = img;
        stlayout.SetBinding(StackLayout.PaddingProperty, new Binding("Height", converter: new PaddingChange()));


        // Same source as above, but the converter turns the height into top padding for the text.
        textLayout.BindingContext = img;
        textLayout.SetBinding(StackLayout.PaddingProperty, new Binding("Height", converter: new TextPaddingChange()));

    }
    protected override void OnBindingContextChanged()
    {
        if (BindingContext != null)
        {
            if (BindingContext is GuideItemViewModel vm)
            {
                // Setting the bindable PageIndex lets the triggers react. The switch then sets the
                // source directly, which also covers page 0, since page 0 has no trigger.
                PageIndex = vm.PageIndex;
                // An index outside 0–3 matches no case and leaves the image's current source
                // unchanged.
                switch (vm.PageIndex)
                {
                    case 0:
                        img.Source = ImageSource.FromFile("navigationLogo1.png");
                        break;
                    case 1:
                        img.Source = ImageSource.FromFile("navigationLogo2.png");
                        break;
                    case 2:
                        img.Source = ImageSource.FromFile("navigationLogo3.png");
                        break;
                    case 3:
                        img.Source = ImageSource.FromFile("navigationLogo4.png");
                        break;
                }
            }
        }
        base.OnBindingContextChanged();
    }
    private void TapGestureRecognizer_Tapped(object sender, TappedEventArgs e)
    {
        // Runs with a null parameter; when no command is set, the tap does nothing.
        ClickCommand?.Execute(null);
    }
}
