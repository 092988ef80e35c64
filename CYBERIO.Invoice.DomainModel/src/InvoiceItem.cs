using System;
using System.Collections.Generic;

namespace CYBERIO.Invoice
{
	/// <summary>
	/// DonateMark defaults to "0" and Details to an empty list.
	/// </summary>
	public class InvoiceItem
	{
		/// <summary>
		/// 遠端累積資料
		/// </summary>
		public bool RemoteFlag { get; set; }

		/// <summary>
		/// APP端QRCode條碼載具號碼
		/// </summary>
		public string MobileBarcode { get; set; }

		/// <summary>
		/// 發票號碼與期別的組合(InvNum+InvPeriod)
		/// </summary>
		public virtual string InvNumPeriod
		{
			// Example: InvNum "AB12345678" with InvPeriod "P" gives "AB12345678P". A null part
			// adds nothing.
			get { return InvNum + InvPeriod; }
			set { }
		}

		/// <summary>
		/// 發票狀態
		/// </summary>
		public InvoiceStatus InvStatus { get; set; }

		/// <summary>
		/// 發票號碼
		/// </summary>
		public virtual string InvNum { get; set; }

		/// <summary>
		/// 開獎遮罩號碼
		/// </summary>
		public string MaskInvNum { get; set; }

		/// <summary>
		/// 發票日期
		/// </summary>
		public DateTime InvDate { get; set; }

		/// <summary>
		/// 消費金額
		/// </summary>
		public decimal? Amount { get; set; }

		/// <summary>
		/// 賣方名稱
		/// </summary>
		public string SellerName { get; set; }

		/// <summary>
		/// 發票期別
		/// </summary>
		public virtual string InvPeriod { get; set; }

		/// <summary>
		/// 賣方統編
		/// </summary>
		public string SellerBan { get; set; }

		/// <summary>
		/// 賣方地址
		/// </summary>
		public string SellerAddress { get; set; }

		/// <summary>
		/// 幣別
		/// </summary>
		public string Currency { get; set; }

		/// <summary>
		/// 中獎發票資料
		/// </summary>
		public string AwardStatus { get; set; }

		/// <summary>
		/// 買方統一編號
		/// </summary>
		public string BuyerBan { get; set; }

		/// <summary>
		/// 卡片型態
		/// </summary>
		public string CardType { get; set; }

		/// <summary>
		/// 卡號
		/// </summary>
		public string CardNo { get; set; }

		/// <summary>
		/// 發票捐贈
		/// </summary>
		public bool InvDonatable { get; set; }

		/// <summary>
		/// 捐贈註記
		/// </summary>
		public string DonateMark { get; set; } = "0";

		/// <summary>
		/// 載具狀態
		/// </summary>
		public CarrierStatus CarrierStatus { get; set; }

		/// <summary>
		/// 中獎獎項與獎金資料
		/// </summary>
		public virtual PrizeData PrizeData { get; set; }

		private string prizeAmountC;
		/// <summary>
		/// 中獎獎金 (UI顯示使用): PrizeHelper 依 PrizeData 的獎金; 本機快取的發票不存 PrizeData, 讀回存下的值
		/// </summary>
		public string PrizeAmountC { get => PrizeData != null ? PrizeData.GetPrizeAmountC() : prizeAmountC; set => prizeAmountC = value; }

		private int prizeAmount;
		/// <summary>
		/// 中獎金額 (list sorting): PrizeData 的獎金; 本機快取的發票不存 PrizeData, 讀回存下的值
		/// </summary>
		public int PrizeAmount { get => PrizeData != null ? PrizeData.PrizeAmount : prizeAmount; set => prizeAmount = value; }

		/// <summary>
		/// 隨機碼
		/// </summary>
		public string RandomNumber { get; set; }

		/// <summary>
		/// 已對獎
		/// </summary>
		public bool PrizeChecked { get; set; }

		/// <summary>
		/// 載具名稱
		/// </summary>
		public string CarrierName { get; set; }

		/// <summary>
		/// 掃描加入
		/// </summary>
		public bool IsScanInv { get; set; }

		/// <summary>
		/// 消費明細
		/// </summary>
		public virtual List<InvoiceDetail> Details { get; set; } = new List<InvoiceDetail>();

	}
}
