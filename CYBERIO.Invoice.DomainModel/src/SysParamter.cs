/*
 * Holds the list of MenuItem settings for dynamic function entries.
 */
using System.Collections.Generic;

namespace CYBERIO.Invoice
{
	public class SysParamter
	{
		/// <summary>
		/// 動態功能項目設定
		/// </summary>
		public List<MenuItem> MenuItems { get; set; }
	}
}
