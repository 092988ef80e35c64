/*
 * Replaces the picker's popup for TPMiniPicker with an AlertDialog that hosts an inflated
 * ListView. Tapping the native control, or calling TPMiniPicker.Click from shared code, runs
 * Control_Click, which snapshots the items, builds the dialog and shows it. Choosing a row in
 * ListView_ItemClick writes the text to the control, sets Element.SelectedIndex and dismisses the
 * dialog. MyAdapter fills the rows and highlights the currently selected one.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using CYBERIO.Invoice.App;
using CYBERIO.Invoice.App.Droid;
using Java.Util;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Compatibility.Platform.Android.AppCompat;
using Microsoft.Maui.Controls.Platform;
using Microsoft.Maui.Graphics.Platform;
using Microsoft.Maui.Platform;

[assembly: ExportRenderer(typeof(TPMiniPicker),
    typeof(TPMiniPickerRenderer))]
namespace CYBERIO.Invoice.App.Droid
{
    public class TPMiniPickerRenderer : PickerRenderer
    {
        /// <summary>
        /// The constructor's context is kept for the dialog builder and the layout inflater.
        /// </summary>
        Context context;
        AlertDialog listDialog;
        /// <summary>
        /// A snapshot taken when the dialog opens, so the position in ListView_ItemClick indexes
        /// the same array the adapter showed.
        /// </summary>
        string[] items;
        public TPMiniPickerRenderer(Context context) : base(context)
        {
            this.context = context;
        }
        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);
            if (Control != null)
            {
                Control.Click += Control_Click;
            }

            if (Element != null)
            {
                var miniPicker = Element as TPMiniPicker;
                if (miniPicker != null)
                    miniPicker.Click = () =>
                    {
                        Control_Click(null, null);
                    };
            }

        }
        private void Control_Click(object sender, EventArgs e)
        {
            var formsElement = Element;

			this.items = formsElement.Items.ToArray();

			var builder = new AlertDialog.Builder(context);
            builder.SetTitle(formsElement.Title ?? string.Empty);
            // The negative button only clears focus and closes the dialog, so the selection stays
            // unchanged.
            builder.SetNegativeButton("確定", (s, a) => { Control?.ClearFocus(); builder = null; });

            // The inflated layout must contain a ListView with the id myList, or the lookup below
            // returns null.
            var customListView = LayoutInflater.From(context).Inflate(Resource.Layout.scrolllistview, null);
            var listView = customListView.FindViewById<Android.Widget.ListView>(Resource.Id.myList);
            // A SelectedIndex of -1 matches no position, so no row is highlighted.
            var listAdapter = new MyAdapter(this.items, formsElement.SelectedIndex);
            listView.Adapter = listAdapter;
            listView.ItemClick += ListView_ItemClick;

            builder.SetView(customListView);
            listDialog = builder.Create();

            listDialog.Show();
            // GetButton returns the button only after Show has created it, which is why the tint
            // is applied after Show.
            listDialog.GetButton((int)DialogButtonType.Negative)?.SetTextColor(Android.Graphics.Color.Rgb(255, 64, 129));

        }

        private void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // The text is set directly so the control updates right away; setting SelectedIndex
            // below then updates the element.
            if (Control != null && items != null)
            {
                ((Android.Widget.TextView)Control).Text = items[e.Position];
            }


            if (Element != null)
            {
                Element.SelectedIndex = e.Position;
            }

            if (listDialog != null)
            {
                // Dismissing and clearing the field means the next click builds a fresh dialog.
                listDialog.Dismiss();
                listDialog = null;
            }
        }

		/// <summary>
		/// A list adapter over a string array; one row, found by selectedIndex, is drawn bold in
		/// the highlight color.
		/// </summary>
		private class MyAdapter:BaseAdapter
		{
			string[] items;
			int selectedIndex;
			ColorStateList colorList;
			/// <summary>
			/// With this constructor selectedIndex stays 0, so the first row is highlighted.
			/// </summary>
			public MyAdapter(string[] items)
			{
				this.items = items;
			}
			public MyAdapter(string[] items, int selectedIndex) : this(items)
			{
				this.selectedIndex = selectedIndex;
			}

			public override int Count
			{
				get
				{
					return items.Length;
				}
			}

			public override Java.Lang.Object GetItem(int position)
			{
				// The string is returned through the implicit conversion to Java.Lang.Object.
				return items[position];
			}
			public override long GetItemId(int position)
			{
				return position;
			}

			public override Android.Views.View GetView(int position, Android.Views.View convertView, ViewGroup parent)
			{
				// A row is inflated only when no recycled view is given; the default text colors
				// are taken from a fresh row so unselected rows can be restored to them.
				if (convertView == null)
				{
					convertView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.listitem_option, null);
					colorList = convertView.FindViewById<Android.Widget.TextView>(Resource.Id.option_title).TextColors;
				}

				var textView = convertView.FindViewById<Android.Widget.TextView>(Resource.Id.option_title);
				textView.Text = items[position];

				// Both branches set the color and typeface because a recycled view keeps the
				// styling of the row it showed before.
				if (position == selectedIndex)
				{
					textView.SetTextColor(Microsoft.Maui.Graphics.Color.FromHex("#18bc9c").ToPlatform());
					textView.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
				}
				else
				{
					textView.SetTextColor(colorList);
					textView.SetTypeface(null, Android.Graphics.TypefaceStyle.Normal);
				}


				return convertView;
			}
		}
    }
}
