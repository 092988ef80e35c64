using System;
using System.Collections.Generic;

namespace CYBERIO.Invoice.Extensions
{
	public static class ModelConvert
	{
		/// <summary>
		/// Copies an InvoiceItem field by field into the older shape. invItem and its Details must
		/// not be null, since both are read without checks.
		/// </summary>
		public static OldVerInvoiceItem ConvertToOldVerInvoiceItem(InvoiceItem invItem)
		{
			var oldInvItem = new OldVerInvoiceItem();
			oldInvItem.RemoteFlag = invItem.RemoteFlag;
			oldInvItem.MobileBarcode = invItem.MobileBarcode;
			// The empty setter ignores this value, and InvNumPeriod always reads back as InvNum +
			// InvPeriod.
			oldInvItem.InvNumPeriod = invItem.InvNumPeriod;
			oldInvItem.InvStatus = invItem.InvStatus;
			oldInvItem.InvNum = invItem.InvNum;
			oldInvItem.MaskInvNum = invItem.MaskInvNum;
			oldInvItem.InvDate = invItem.InvDate;
			oldInvItem.Amount = invItem.Amount;
			oldInvItem.SellerName = invItem.SellerName;
			oldInvItem.InvPeriod = invItem.InvPeriod;
			oldInvItem.SellerBan = invItem.SellerBan;
			oldInvItem.SellerAddress = invItem.SellerAddress;
			oldInvItem.Currency = invItem.Currency;
			// Details are rebuilt as new objects, so changes to the copy do not reach invItem's
			// list.
			oldInvItem.Details = ConvetDetail(invItem.Details);
			oldInvItem.AwardStatus = invItem.AwardStatus;
			oldInvItem.BuyerBan = invItem.BuyerBan;
			oldInvItem.CardType = invItem.CardType;
			oldInvItem.CardNo = invItem.CardNo;
			oldInvItem.InvDonatable = invItem.InvDonatable;
			oldInvItem.DonateMark = invItem.DonateMark;
			oldInvItem.CarrierStatus = invItem.CarrierStatus;
			// PrizeData is a class, so both items share the same PrizeData instance.
			oldInvItem.PrizeData = invItem.PrizeData;
			oldInvItem.RandomNumber = invItem.RandomNumber;

			return oldInvItem;
		}


		static List<OldInvoiceDetail> ConvetDetail(List<InvoiceDetail> details)
		{
			var detailList = new List<OldInvoiceDetail>();

			foreach (var item in details)
			{
				OldInvoiceDetail itemDetail = new OldInvoiceDetail();
				int realNumber = 1;

				itemDetail.MobileBarcode = item.MobileBarcode;
				itemDetail.Id = item.Id;
				itemDetail.InvNumPeriod = item.InvNumPeriod;
				itemDetail.Period = item.Period;

				itemDetail.RrowNum = item.RrowNum;
				itemDetail.Description = item.Description;
				// Writes back into the source item: a null Quantity on the InvoiceDetail becomes 1
				// there too.
				item.Quantity = item.Quantity ?? 1;
				// Only text that parses as a whole int survives. "3" stays 3, while "2.5" fails
				// int.TryParse and becomes 1.
				itemDetail.Quantity = (int.TryParse(item.Quantity.ToString(), out realNumber)) ? realNumber : 1;//應數量會有小數點
				itemDetail.UnitPrice = item.UnitPrice;
				itemDetail.Amount = item.Amount;

				detailList.Add(itemDetail);
			}
			return detailList;
		}
	}
	/// <summary>
	/// DonateMark defaults to "0" and Details to an empty list, which the converter replaces.
	/// </summary>
	public class OldVerInvoiceItem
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

		/// <summary>
		/// 隨機碼
		/// </summary>
		public string RandomNumber { get; set; }

		/// <summary>
		/// 消費明細
		/// </summary>
		public virtual List<OldInvoiceDetail> Details { get; set; } = new List<OldInvoiceDetail>();

	}

	/// <summary>
	/// Quantity is a non-null int here, and ConvetDetail fills in 1 when the source cannot be read
	/// as one.
	/// </summary>
	public class OldInvoiceDetail
	{
		private string _id;
		/// <summary>
		/// APP端QRCode條碼載具號碼
		/// </summary>
		public string MobileBarcode { get; set; }
		/// <summary>
		/// Key:字軌+號碼+品項
		/// </summary>
		public virtual string Id
		{
			get
			{
				// The key is always InvNumPeriod + RrowNum, so assigning Id does not change what
				// is read back.
				return InvNumPeriod + RrowNum;
			}
			set
			{
				_id = value;
			}
		}
		/// <summary>
		/// 字軌+號碼+期別
		/// </summary>
		public string InvNumPeriod { get; set; }
		/// <summary>
		/// 期別
		/// </summary>
		public string Period { get; set; }
		/// <summary>
		/// 明細流水號
		/// </summary>
		public string RrowNum { get; set; }
		/// <summary>
		/// 明細描述
		/// </summary>
		public string Description { get; set; }
		/// <summary>
		/// 銷售數量
		/// </summary>
		public int Quantity { get; set; }
		/// <summary>
		/// 單價
		/// </summary>
		public decimal? UnitPrice { get; set; }
		/// <summary>
		/// 小計
		/// </summary>
		public decimal? Amount { get; set; }
	}
}
