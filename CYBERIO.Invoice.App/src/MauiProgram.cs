using System.Reflection;
#if ANDROID
using BottomNavigationBarMaui.Platforms.Android.Handlers;
#endif
using BottomNavigationBarMaui;
using CommunityToolkit.Maui;
#if ANDROID
using CYBERIO.Invoice.App.Droid;
using CYBERIO.Invoice.App.Effects;
#endif
using CYBERIO.Invoice.ViewModel;
#if ANDROID
using Google.Android.Material.BottomNavigation;
#endif
using Microsoft.Extensions.Logging;
#if ANDROID
using Microsoft.Maui.Controls.Compatibility.Hosting;
#endif
using Microsoft.Maui.Controls.Platform;
using Microsoft.Maui.Platform;
using ZXing.Net.Maui;
using ZXing.Net.Maui.Controls;

namespace CYBERIO.Invoice.App
{
    public static class MauiProgram
    {
        public static MauiApp CreateMauiApp()
        {
            var builder = MauiApp.CreateBuilder();

            builder
                .UseMauiApp<App>()
                .UseMauiCommunityToolkit()
                .UseBarcodeReader()
                .UseBottomNavigationBarMaui()
                .ConfigureMauiHandlers(handlers =>
                {
#if ANDROID
                    handlers.AddHandler(typeof(TPPicker), typeof(TPPickerHandler));
                    handlers.AddHandler(typeof(NinePatchStackLayout), typeof(NinePatchHandler));
                    handlers.AddHandler(typeof(TPStackLayout), typeof(TPStackLayoutHandler));
                    handlers.AddHandler(typeof(TPButton), typeof(TPButtonHandler));
                    handlers.AddHandler(typeof(ColoredTableView), typeof(ColoredTableViewRenderer));
                    handlers.AddHandler(typeof(PressStackLayout), typeof(PressStackLayoutHandler));
                    handlers.AddHandler(typeof(ActionEntry), typeof(ActionEntryHandler));
                    handlers.AddHandler(typeof(TPCarouselView), typeof(TPCarouselViewHandler));

                    handlers.AddCompatibilityRenderer(typeof(CheckBox), typeof(CheckBoxRenderer));
                    handlers.AddCompatibilityRenderer(typeof(TPWebview), typeof(WebViewBaseRenderer));
                    handlers.AddCompatibilityRenderer(typeof(TWEntryDatePicker), typeof(TWEntryDatePickRenderer));
                    handlers.AddCompatibilityRenderer(typeof(Switch), typeof(TPSwitchRenderer));
                    handlers.AddCompatibilityRenderer(typeof(TPQRCodeView), typeof(TPQRCodeViewRenderer));
                    handlers.AddCompatibilityRenderer(typeof(TPMiniPicker), typeof(TPMiniPickerRenderer));
                    handlers.AddCompatibilityRenderer(typeof(TPLabel), typeof(TPLabelRenderer));
                    handlers.AddCompatibilityRenderer(typeof(TPDatePicker), typeof(TPDatePickerRenderer));
                    handlers.AddCompatibilityRenderer(typeof(Entry), typeof(SizeFixEntryRenderer));
                    handlers.AddCompatibilityRenderer(typeof(PressColorLabel), typeof(PressColorLabelRenderer));
                    handlers.AddCompatibilityRenderer(typeof(HtmlLabel), typeof(HtmlLabelRenderer));
                    handlers.AddCompatibilityRenderer(typeof(EntryDatePicker), typeof(EntryDatePickRenderer));
#endif
                })
                .ConfigureEffects(effects =>
                {
#if ANDROID
                    effects.Add<ViewShadowEffect, DropShadowEffect>();
                    effects.Add<ListViewSortableEffect, ListViewSortablePlatformEffect>();
#endif
                })
                .ConfigureFonts(fonts =>
                {
                    fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular");
                    fonts.AddFont("OpenSans-Semibold.ttf", "OpenSansSemibold");
                    fonts.AddFont("IconFonts.otf");
                });

            Microsoft.Maui.Handlers.TabbedViewHandler.Mapper.AppendToMapping(nameof(TabbedPage), (handler, view) =>
            {
#if ANDROID
                                      // Create a binding flags instance to find non public instance fields on the TabbedPage  

                BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.NonPublic;

                // If we were unable to find the _tabbedPageManager on TabbedPage bail  
                var field = typeof(TabbedPage).GetField("_tabbedPageManager", bindingFlags);

                if (field == null)
                    return;

                // Define a property instance that contains our bottomViewNavigationPage  
                object fieldValue = field.GetValue(view);

                FieldInfo navitaionView = fieldValue?.GetType().GetField("_bottomNavigationView", bindingFlags);

                if (navitaionView?.GetValue(fieldValue) is BottomNavigationView bottomNavigationView)
                {
                    bottomNavigationView.ItemTextAppearanceActive = Resource.Style.BottomNavigationViewStyle;
                    bottomNavigationView.ItemTextAppearanceInactive = Resource.Style.BottomNavigationViewStyle;
                }
#endif
            });
            Microsoft.Maui.Handlers.LayoutHandler.Mapper.AppendToMapping(nameof(Microsoft.Maui.Controls.StackLayout), (handler, view) =>
            {
                if (view is Microsoft.Maui.Controls.StackLayout stackLayout)
                {
                    stackLayout.Spacing = 6;
                }
            });
#if ANDROID
            Microsoft.Maui.Handlers.ContentViewHandler.Mapper.AppendToMapping(nameof(CancelEntryBase), (handler, view) =>
            {
                if (view is CancelEntryBase entryContainer)
                {
                    float density = handler.PlatformView.Context.Resources.DisplayMetrics.Density;
                    var shape = new Android.Graphics.Drawables.GradientDrawable();
                    if (entryContainer.BackgroundColor != null)
                    {
                        shape.SetColor((int)entryContainer.BackgroundColor.ToPlatform());
                    }
                    shape.SetCornerRadius(entryContainer.Radius * density);
                    handler.PlatformView.SetBackground(shape);
                }
            });
            Microsoft.Maui.Handlers.LabelHandler.Mapper.AppendToMapping("fontFamily styleType", (handler, view) =>
            {
                if (view is Microsoft.Maui.Controls.Label label)
                {
                    handler.PlatformView.SetTextSize(Android.Util.ComplexUnitType.Dip, Convert.ToSingle(label.FontSize));
                }
            });
            Microsoft.Maui.Controls.Handlers.Compatibility.CellRenderer.Mapper.AppendToMapping("ViewCellBackGround", (handler, view) =>
            {
                if (view is TPViewCell cell)
                {
                    var droidCell = handler.PlatformView;
                    if (cell.SelectedColor != Microsoft.Maui.Controls.KnownColor.Default)
                    {
                        var sld = new Android.Graphics.Drawables.StateListDrawable();
                        //Pressed state
                        sld.AddState(new[] { Android.Resource.Attribute.StatePressed }, new
                       Android.Graphics.Drawables.ColorDrawable(cell.SelectedColor.ToPlatform()));
                        //Default state
                        sld.AddState(new int[] { }, new Android.Graphics.Drawables.ColorDrawable(cell.BackgroundColor.ToPlatform()));
                        droidCell.SetBackground(sld);
                    }
                    else
                    {
                        droidCell.SetBackgroundColor(cell.BackgroundColor.ToPlatform());
                    }
                }
            });
            AndroidBarCodeReader.Instance.Configure();
#endif
#if DEBUG
            builder.Logging.AddDebug();
#endif

            return builder.Build();
        }
    }
}
