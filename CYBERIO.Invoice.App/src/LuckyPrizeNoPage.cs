/*
 * Builds in code a two-column grid with one prize per row (title on the left, bound numbers on the
 * right) inside a bordered frame, followed by a claim-period label. All prize values bind to the
 * BindingContext.
 */
using CYBERIO.Invoice.ViewModel;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace CYBERIO.Invoice.App;

public partial class LuckyPrizeNoPage : ContentView
{
    // Despite the Page suffix, this is a ContentView embedded in another page, with a hand-built
    // layout.
	/// <summary>
	/// Every value comes from bindings, so BindingContext must carry the prize properties.
	/// </summary>
	public LuckyPrizeNoPage()
	{
		InitializeComponent();
	}

	/// <summary>
	/// Grid rows 0 through 8 hold one prize each; optional numbers hide through converter bindings,
	/// and the last row hides through ShowSpcialSix.
	/// </summary>
	private void InitializeComponent()
	{
		var lightColor = Color.FromArgb("#EEFAF8");

		var titleStyle = new Style(typeof(Label))
		{
			Setters = {
				new Setter { Property = Label.FontSizeProperty, Value = 15d },
				new Setter { Property = Label.TextColorProperty, Value = Color.FromArgb("#004D40") },
				new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center },
				new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand }
			}
		};

		var numStyle = new Style(typeof(Label))
		{
			Setters = {
				new Setter { Property = Label.FontSizeProperty, Value = 23d },
				new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold },
				new Setter { Property = View.MarginProperty, Value = new Thickness(0, 9, 0, 5) },
				new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center }
			}
		};

		var detailStyle = new Style(typeof(Label))
		{
			Setters = {
				new Setter { Property = Label.FontSizeProperty, Value = 14d },
				new Setter { Property = Label.TextColorProperty, Value = Color.FromArgb("#616161") },
				new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.White },
				new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Fill },
				new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Fill },
				new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center }
			}
		};

		var resources = new ResourceDictionary();
		resources.Add("pTitle", titleStyle);
		resources.Add("pNum", numStyle);
		resources.Add("sufDetail", detailStyle);

		static Span TextSpan(string text, Color textColor = null)
		{
			var span = new Span { Text = text };
			if (textColor != null)
				span.TextColor = textColor;
			return span;
		}

		static Span BoundSpan(string path, Color textColor = null)
		{
			var span = new Span();
			span.SetBinding(Span.TextProperty, path);
			if (textColor != null)
				span.TextColor = textColor;
			return span;
		}

		static Binding VisibleBinding(string path) => new Binding(path, converter: new PrizeNoConverter());

		TPStackLayout TitleCell(string title, int row)
		{
			var cell = new TPStackLayout();
			cell.SetValue(TPStackLayout.FillBackgroundColorProperty, lightColor);
			Grid.SetColumn(cell, 0);
			Grid.SetRow(cell, row);
			cell.Children.Add(new Label { Text = title, Style = titleStyle });
			return cell;
		}

		Label TailPrizeLabel(string digitsPath, string detail, string amountPath)
		{
			return new Label
			{
				Style = detailStyle,
				FormattedText = new FormattedString
				{
					Spans = {
						TextSpan("末", Colors.Red),
						BoundSpan(digitsPath, Colors.Red),
						TextSpan("碼", Colors.Red),
						TextSpan(detail),
						BoundSpan(amountPath)
					}
				}
			};
		}

		var grid = new Grid
		{
			RowSpacing = 1,
			ColumnSpacing = 1,
			Resources = resources,
			ColumnDefinitions =
			{
				new ColumnDefinition {
					Width = new GridLength(60)  //寬度
				},
				new ColumnDefinition {
					Width = GridLength.Star  //寬度
				}
			}
		};
		for (int i = 0; i < 9; i++)
		{
			grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });  //高度
		}

		#region 超特獎
		{
			var titleCell = TitleCell(Wordings.SuperPrize, 0);
			titleCell.SetValue(TPStackLayout.AndroidBorderRadiusProperty, new Thickness(5, 0, 0, 0));
			grid.Children.Add(titleCell);

			var valueCell = new TPStackLayout();
			Grid.SetRow(valueCell, 0);
			Grid.SetColumn(valueCell, 1);
			valueCell.SetValue(TPStackLayout.FillBackgroundColorProperty, Colors.White);
			valueCell.SetValue(TPStackLayout.AndroidBorderRadiusProperty, new Thickness(0, 5, 0, 0));

			var numLabel = new Label { Style = numStyle };
			numLabel.SetBinding(Label.TextProperty, "Super");
			valueCell.Children.Add(numLabel);

			valueCell.Children.Add(new TPLabel
			{
				Style = detailStyle,
				FormattedText = new FormattedString
				{
					Spans = {
						BoundSpan("SuperDigits"),
						TextSpan(Wordings.PrizeDetail),
						BoundSpan("SuperAmountText")
					}
				}
			});
			grid.Children.Add(valueCell);
		}
		#endregion

		#region 特別獎
		{
			grid.Children.Add(TitleCell(Wordings.SpcPrize, 1));

			var valueCell = new TPStackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
			Grid.SetRow(valueCell, 1);
			Grid.SetColumn(valueCell, 1);
			valueCell.SetValue(TPStackLayout.FillBackgroundColorProperty, Colors.White);

			var num1 = new Label { Style = numStyle };
			num1.SetBinding(Label.TextProperty, "SpecialNum1");
			valueCell.Children.Add(num1);

			var num2 = new Label { Style = numStyle, Margin = new Thickness(0, 5, 0, 0) };
			num2.SetBinding(Label.TextProperty, "SpecialNum2");
			num2.SetBinding(VisualElement.IsVisibleProperty, VisibleBinding("SpecialNum2"));
			valueCell.Children.Add(num2);

			var num3 = new Label { Style = numStyle, Margin = new Thickness(0, 5, 0, 0) };
			num3.SetBinding(Label.TextProperty, "SpecialNum3");
			num3.SetBinding(VisualElement.IsVisibleProperty, VisibleBinding("SpecialNum3"));
			valueCell.Children.Add(num3);

			valueCell.Children.Add(new TPLabel
			{
				Style = detailStyle,
				FormattedText = new FormattedString
				{
					Spans = {
						BoundSpan("SpecialDigits"),
						TextSpan(Wordings.PrizeDetail),
						BoundSpan("SpecialAmountText")
					}
				}
			});
			grid.Children.Add(valueCell);
		}
		#endregion

		#region 頭獎
		{
			grid.Children.Add(TitleCell(Wordings.TopPrize, 2));

			var valueCell = new TPStackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
			Grid.SetRow(valueCell, 2);
			Grid.SetColumn(valueCell, 1);
			valueCell.SetValue(TPStackLayout.FillBackgroundColorProperty, Colors.White);

			var spanResources = new ResourceDictionary();
			spanResources.Add(new Style(typeof(Span))
			{
				Setters = {
					new Setter { Property = Span.FontAttributesProperty, Value = FontAttributes.Bold }
				}
			});
			valueCell.Resources = spanResources;

			for (int i = 1; i <= 10; i++)
			{
				var path = "TopNum" + i;
				var topLabel = new Label
				{
					Style = numStyle,
					FormattedText = new FormattedString
					{
						Spans = {
							BoundSpan(path),
							BoundSpan(path + "Last3", Colors.Red)
						}
					}
				};
				if (i > 1)
					topLabel.Margin = new Thickness(0, 0, 0, 5);
				topLabel.SetBinding(VisualElement.IsVisibleProperty, VisibleBinding(path));
				valueCell.Children.Add(topLabel);
			}

			valueCell.Children.Add(new Label
			{
				Style = detailStyle,
				FormattedText = new FormattedString
				{
					Spans = {
						BoundSpan("TopDigits"),
						TextSpan(Wordings.PrizeDetail),
						BoundSpan("TopAmountText")
					}
				}
			});
			grid.Children.Add(valueCell);
		}
		#endregion

		#region 二獎
		{
			grid.Children.Add(TitleCell(Wordings.SecondPrize, 3));

			var secondLabel = TailPrizeLabel("SecondDigits", Wordings.PrizeDetail2, "SecondAmountText");
			Grid.SetRow(secondLabel, 3);
			Grid.SetColumn(secondLabel, 1);
			secondLabel.FontSize = 14;
			grid.Children.Add(secondLabel);
		}
		#endregion

		#region 三獎
		{
			grid.Children.Add(TitleCell(Wordings.ThirdPrize, 4));

			var thirdLabel = TailPrizeLabel("ThirdDigits", Wordings.PrizeDetail2, "ThirdAmountText");
			Grid.SetRow(thirdLabel, 4);
			Grid.SetColumn(thirdLabel, 1);
			grid.Children.Add(thirdLabel);
		}
		#endregion

		#region 四獎
		{
			grid.Children.Add(TitleCell(Wordings.FourthPrize, 5));

			var fourthLabel = TailPrizeLabel("FourthDigits", Wordings.PrizeDetail2, "FourthAmountText");
			Grid.SetRow(fourthLabel, 5);
			Grid.SetColumn(fourthLabel, 1);
			grid.Children.Add(fourthLabel);
		}
		#endregion

		#region 五獎
		{
			grid.Children.Add(TitleCell(Wordings.FifthPrize, 6));

			var fifthLabel = TailPrizeLabel("FifthDigits", Wordings.PrizeDetail2, "FifthAmountText");
			Grid.SetRow(fifthLabel, 6);
			Grid.SetColumn(fifthLabel, 1);
			grid.Children.Add(fifthLabel);
		}
		#endregion

		#region 六獎
		{
			grid.Children.Add(TitleCell(Wordings.SixthPrize, 7));

			var sixthLabel = TailPrizeLabel("SixthDigits", Wordings.PrizeDetail2, "SixthAmountText");
			Grid.SetRow(sixthLabel, 7);
			Grid.SetColumn(sixthLabel, 1);
			grid.Children.Add(sixthLabel);
		}
		#endregion

		#region 增開六獎
		{
			var titleCell = TitleCell(Wordings.MorePrize, 8);
			titleCell.SetBinding(VisualElement.IsVisibleProperty, "ShowSpcialSix");
			titleCell.SetValue(TPStackLayout.AndroidBorderRadiusProperty, new Thickness(0, 0, 0, 5));
			grid.Children.Add(titleCell);

			var valueCell = new TPStackLayout();
			valueCell.SetBinding(VisualElement.IsVisibleProperty, "ShowSpcialSix");
			Grid.SetRow(valueCell, 8);
			Grid.SetColumn(valueCell, 1);
			valueCell.SetValue(TPStackLayout.FillBackgroundColorProperty, Colors.White);
			valueCell.SetValue(TPStackLayout.AndroidBorderRadiusProperty, new Thickness(0, 0, 5, 0));

			var sixth1 = new Label { Style = numStyle, TextColor = Colors.Red, Margin = new Thickness(0, 5, 0, 5) };
			sixth1.SetBinding(Label.TextProperty, "SpcialSixth1");
			sixth1.SetBinding(VisualElement.IsVisibleProperty, VisibleBinding("SpcialSixth1"));
			valueCell.Children.Add(sixth1);

			var sixth2 = new Label { Style = numStyle, TextColor = Colors.Red, Margin = new Thickness(0, 5, 0, 5) };
			sixth2.SetBinding(Label.TextProperty, "SpcialSixth2");
			sixth2.SetBinding(VisualElement.IsVisibleProperty, VisibleBinding("SpcialSixth2"));
			valueCell.Children.Add(sixth2);

			var sixthDetail = TailPrizeLabel("SpcialSixthDigits", Wordings.PrizeDetail3, "SpcialSixthAmountText");
			sixthDetail.HorizontalOptions = LayoutOptions.CenterAndExpand;
			valueCell.Children.Add(sixthDetail);

			grid.Children.Add(valueCell);
		}
		#endregion

		var frame = new TPStackLayout { Margin = new Thickness(18, 0, 18, 3) };
		frame.SetValue(TPStackLayout.BorderRadiusProperty, 5f);
		frame.SetValue(TPStackLayout.BorderWidthProperty, 1);
		frame.SetValue(TPStackLayout.BorderColorProperty, Color.FromArgb("#18BC9C"));
		frame.SetValue(TPStackLayout.FillBackgroundColorProperty, Color.FromArgb("#76D7C4"));
		frame.Children.Add(grid);

		#region 領獎期間
		var prizeTimeLabel = new Label
		{
			HorizontalOptions = LayoutOptions.EndAndExpand,
			Margin = new Thickness(0, 0, 30, 5),
			FormattedText = new FormattedString
			{
				Spans = {
					new Span {
						Text = Wordings.GetPrizeTimeTitle,
						TextColor = Color.FromArgb("#E60000"),
						FontAttributes = FontAttributes.Bold
					}
				}
			}
		};
		var beginSpan = BoundSpan("PrizeTimeBegin", Color.FromArgb("#616161"));
		beginSpan.FontAttributes = FontAttributes.Bold;
		prizeTimeLabel.FormattedText.Spans.Add(beginSpan);
		var endSpan = BoundSpan("PrizeTimeEnd", Colors.Red);
		endSpan.FontAttributes = FontAttributes.Bold;
		prizeTimeLabel.FormattedText.Spans.Add(endSpan);
		#endregion

		var root = new StackLayout();
		root.Children.Add(frame);
		root.Children.Add(prizeTimeLabel);
		Content = root;
	}
}
