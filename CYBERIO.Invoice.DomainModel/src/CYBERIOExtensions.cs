using System;
using System.Globalization;
using System.Net.Http;

namespace CYBERIO.Invoice
{
	/// <summary>
	/// 民國年日期、期別與字串的擴充方法。民國年 = 西元年 - 1911 (113 = 2024)。
	/// </summary>
	public static class CYBERIOExtensions
	{
		/// <summary>
		/// 2024/02 -> "11302"
		/// </summary>
		public static string DateTimeToYYYMM(this DateTime date)
		{
			return $"{date.GetTwYear()}{date.Month:00}";
		}

		/// <summary>
		/// "11302" -> 2024/02/01; null when the text is no period.
		/// </summary>
		public static DateTime? YYYMMToDateTime(this string period)
		{
			return ParseTw(period, 2, false);
		}

		/// <summary>
		/// "1130105" -> 2024/01/05; null when the text is no date.
		/// </summary>
		public static DateTime? YYYMMToDateTimeDay(this string date)
		{
			return ParseTw(date, 4, true);
		}

		private static DateTime? ParseTw(string text, int tail, bool withDay)
		{
			if (string.IsNullOrWhiteSpace(text) || text.Length <= tail
				|| !int.TryParse(text.Substring(0, text.Length - tail), out var year)
				|| !int.TryParse(text.Substring(text.Length - tail, 2), out var month)
				|| !int.TryParse(withDay ? text.Substring(text.Length - 2) : "1", out var day))
			{
				return null;
			}
			try
			{
				return new DateTime(year + 1911, month, day);
			}
			catch (ArgumentOutOfRangeException)
			{
				return null;
			}
		}

		/// <summary>
		/// 2024 -> "113"
		/// </summary>
		public static string GetTwYear(this DateTime date)
		{
			return (date.Year - 1911).ToString();
		}

		/// <summary>
		/// 2024/01/05 -> "113/01/05"
		/// </summary>
		public static string GetTwDate(this DateTime date)
		{
			return $"{date.GetTwYear()}/{date.Month:00}/{date.Day:00}";
		}

		/// <summary>
		/// "11302" -> "113年01-02月"
		/// </summary>
		public static string YYYMMToChPeriod(this string period)
		{
			var date = period.YYYMMToDateTime();
			if (date == null)
			{
				return period;
			}
			return $"{date.Value.GetTwYear()}年{date.Value.AddMonths(-1).Month:00}-{date.Value.Month:00}月";
		}

		/// <summary>
		/// Keeps the first <paramref name="head"/> and last <paramref name="tail"/> characters and masks the rest with '*'.
		/// </summary>
		public static string MaskString(this string text, int head, int tail)
		{
			if (string.IsNullOrEmpty(text) || text.Length <= head + tail)
			{
				return text;
			}
			return text.Substring(0, head) + new string('*', text.Length - head - tail) + text.Substring(text.Length - tail);
		}

		/// <summary>
		/// Substring that stops at the end of the text instead of throwing.
		/// </summary>
		public static string SafeSubstring(this string text, int start, int length)
		{
			if (text == null || start >= text.Length)
			{
				return string.Empty;
			}
			return text.Substring(start, Math.Min(length, text.Length - start));
		}

		/// <summary>
		/// "AB-12345678" -> "AB12345678"
		/// </summary>
		public static string ReplaceDash(this string text)
		{
			return text?.Replace("-", string.Empty);
		}

		/// <summary>
		/// 獎項的代碼 (PrizeHelper.GetPrizeAmountC(string) 讀的代碼)
		/// </summary>
		public static string PrizeTypeConvert(this PrizeTypes prizeType)
		{
			switch (prizeType)
			{
				case PrizeTypes.Main:
				case PrizeTypes.Super:
					return "A";
				case PrizeTypes.Special:
					return "0";
				case PrizeTypes.Cloud2K:
					return "B";
				case PrizeTypes.Cloud1M:
					return "C";
				case PrizeTypes.Cloud500:
					return "D";
				default:
					return ((int)prizeType).ToString();
			}
		}

		/// <summary>
		/// True when the address answers a HEAD request with a success status.
		/// </summary>
		public static bool isURLExist(string url)
		{
			try
			{
				using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
				using var response = client.Send(new HttpRequestMessage(HttpMethod.Head, url));
				return response.IsSuccessStatusCode;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}
}
