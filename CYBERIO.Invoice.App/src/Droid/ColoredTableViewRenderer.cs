/*
 * Swaps in a table model renderer that restyles rows whose cell is exactly a TextCell. These rows
 * get the ColoredTableView's GroupHeaderColor on their text and divider, and bold, left-aligned 16
 * dp text with no padding. The styling is applied each time GetView returns a row, so recycled
 * views are restyled too.
 */
using Android.Content;
using Android.Widget;
using CYBERIO.Invoice.App.Droid;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Handlers.Compatibility;
using Microsoft.Maui.Platform;
using Color = Android.Graphics.Color;
using Exception = System.Exception;
using ListView = Android.Widget.ListView;
using View = Android.Views.View;
using ViewGroup = Android.Views.ViewGroup;

[assembly: ExportRenderer(typeof(ColoredTableView), typeof(ColoredTableViewRenderer))]
namespace CYBERIO.Invoice.App.Droid
{
    public class ColoredTableViewRenderer : Microsoft.Maui.Controls.Handlers.Compatibility.TableViewRenderer
    {
        public ColoredTableViewRenderer(Context context) : base(context)
        {
        }
        protected override TableViewModelRenderer GetModelRenderer(ListView listView, TableView view)
        {
            return new CustomHeaderTableViewModelRenderer(Context, listView, view);
        }
        private class CustomHeaderTableViewModelRenderer : TableViewModelRenderer
        {
            /// <summary>
            /// Null when the TableView is not a ColoredTableView; the color lookups below then
            /// throw and are caught.
            /// </summary>
            private readonly ColoredTableView _coloredTableView;
            public CustomHeaderTableViewModelRenderer(Context context, ListView listView, TableView view) : base(context, listView, view)
            {
                _coloredTableView = view as ColoredTableView;
            }

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                var view = base.GetView(position, convertView, parent);
                // Exact type comparison, so subclasses of TextCell keep the base styling.
                if (GetCellForPosition(position).GetType() == typeof(TextCell))
                {
                    // If the row layout is nested differently or the table lacks a
                    // ColoredTableView, a cast yields null; the exception is swallowed and the row
                    // is returned as the base made it.
                    try
                    {
                        // Walks the fixed nesting of the base row: first child of the outer
                        // layout, then its second child, then that layout's first child is the
                        // text. The outer layout's second child is the divider line.
                        var text = (((view as LinearLayout).GetChildAt(0) as LinearLayout).GetChildAt(1) as LinearLayout).GetChildAt(0) as TextView;
                        var divider = (view as LinearLayout).GetChildAt(1);

                        text.SetTextColor(_coloredTableView.GroupHeaderColor.ToPlatform());
                        text.TextAlignment = Android.Views.TextAlignment.Center;
                        text.Gravity = Android.Views.GravityFlags.Left;
                        text.SetPadding(0, 0, 0, 0);
                        text.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
                        text.SetTextSize(Android.Util.ComplexUnitType.Dip, 16f);
                        divider.SetBackgroundColor(_coloredTableView.GroupHeaderColor.ToPlatform());
                    }
                    catch (Exception)
                    {
                    }
                }

                return view;
            }
        }
    }
}
