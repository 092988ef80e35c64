namespace CYBERIO.Invoice
{
	/// <summary>
	/// 會員卡二維條碼產生的Model
	/// </summary>
	public class MemberCardAggregateSignatureModel
	{
		/// <summary>
		/// 卡片號碼如果是忠誠卡號就是卡片號碼，如果是條碼則會數字會是0
		/// </summary>
		public string cardConsolidateNo { get; set; }
		/// <summary>
		/// 卡片號碼，如果沒有卡號則送空
		/// </summary>
		public string cardNo { get; set; }
		/// <summary>
		/// 公司的統一編號
		/// </summary>
		public string companyBan { get; set; }
		/// <summary>
		/// 時間戳記
		/// </summary>
		public string timeStamp { get; set; }
		/// <summary>
		/// UUID編號
		/// </summary>
		public string uuid { get; set; }
		/// <summary>
		/// 會員卡API的 targetName
		/// </summary>
		public string action { get; set; } = "memberCarrier";
		/// <summary>
		/// App端是3J0002 
		/// </summary>
		public string cardType { get; set; } = "3J0002";
		/// <summary>
		/// App那邊用的都是 APP
		/// </summary>
		public string methodType { get; set; } = "APP";
		/// <summary>
		/// 先固定 1.0
		/// </summary>
		public string version { get; set; } = "1.0";
	}
	/// <summary>
	/// 會員卡二維條碼產生的Model
	/// </summary>
	public class MemberCardAggregateResp : MemberCardAggregateSignatureModel
	{
		/// <summary>
		/// 利用SignatureModel加密，在此欄位放入加密的簽章
		/// </summary>
		public string signature { get; set; }
		/// <summary>
		/// 會員卡URL
		/// </summary>
		public string memberCarrierUrl { get; set; }

		/// <summary>
		/// Keeps the base defaults for action, cardType, methodType and version, which is what a
		/// parameterless deserialization starts from.
		/// </summary>
		public MemberCardAggregateResp()
		{

		}
		/// <summary>
		/// Copies every signed field from the model. signature and memberCarrierUrl stay null for
		/// the caller to set. A null sign throws NullReferenceException.
		/// </summary>
		public MemberCardAggregateResp(MemberCardAggregateSignatureModel sign)
		{
			// These assignments overwrite the base defaults, so a model with a changed version or
			// action keeps its own values.
			version = sign.version;
			action = sign.action;
			methodType = sign.methodType;
			cardType = sign.cardType;
			cardNo = sign.cardNo;
			cardConsolidateNo = sign.cardConsolidateNo;
			companyBan = sign.companyBan;
			timeStamp = sign.timeStamp;
			uuid = sign.uuid;
		}
	}
}
