/*
 * MAUI page deriving from BasePage whose constructor only loads its XAML layout.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using CYBERIO.Invoice.ViewModel;

namespace CYBERIO.Invoice.App;

/// <summary>
/// 通知メッセージを一覧表示するページ
/// </summary>
public partial class NotifyListPage : BasePage
{
    public NotifyListPage()
	{
		// Named XAML elements stay unset until this runs.
		InitializeComponent();
	}
}
