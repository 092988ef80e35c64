/*
 * Registers TPViewCellRenderer for TPViewCell; GetCellCore only passes its arguments to the base
 * ViewCellRenderer, so the cells render the standard way.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using CYBERIO.Invoice.App;
using CYBERIO.Invoice.App.Droid;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using XamarinView = Microsoft.Maui.Controls.View;

[assembly: ExportRenderer(typeof(TPViewCell), typeof(TPViewCellRenderer))]
namespace CYBERIO.Invoice.App.Droid
{
    public class TPViewCellRenderer : ViewCellRenderer
    {
        protected override Android.Views.View GetCellCore(Cell item, Android.Views.View convertView, ViewGroup parent, Context context)
        {
            // The base call builds or recycles the cell view unchanged.
            return base.GetCellCore(item, convertView, parent, context);
        }
    }
}
