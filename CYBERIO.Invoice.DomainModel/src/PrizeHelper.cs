/*
 * Produces display text for prize amounts, either from a PrizeData or from a one-letter prize
 * code.
 */
namespace CYBERIO.Invoice
{
	public static class PrizeHelper
	{
		public static string GetPrizeAmountC(this PrizeData prizeData)
		{
			if (prizeData == null) { return ""; }
			// A blank PrizeAmountC returns an empty string even for Main or Special prizes,
			// because this check runs before the type overrides.
			if (string.IsNullOrWhiteSpace(prizeData?.PrizeAmountC)) { return ""; }

			if (prizeData.PrizeType == PrizeTypes.Main)
			{//處理 1030326 改版
				return "1千萬元";
			}

			if (prizeData.PrizeType == PrizeTypes.Special)
			{//處理 1030326 改版
				return "2百萬元";
			}

			return prizeData?.PrizeAmountC;
		}

		/// <summary>
		/// 接收 prizeType 的 GetPrizeAmountC() 方法
		/// 在 UI 顯示的地方需要特別處理金額問題
		/// </summary>
		/// <param name="prizeType"></param>
		/// <returns></returns>
		public static string GetPrizeAmountC(string prizeType)
		{
			if (string.IsNullOrWhiteSpace(prizeType)) { return null; }

			switch (prizeType)
			{
				case "0":
					return "2百萬元";
				case "A":
					return "1千萬元";
				case "B":
					return "2千元";
				case "C":
					return "100萬元";
				case "D":
					return "5百元";
				case "E":
					return "8百元";
			}
			// Blank or unmatched codes return null, while the PrizeData overload returns empty
			// strings.
			return null;
		}

	}
}
