/*
 * Bundles one scan's decoded items, image bytes, crop area, award-pairing result, barcode format
 * and packed barcode bytes, with a TaskCompletionSource<bool> to signal when the scan is done.
 */
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace CYBERIO.Invoice
{
	public class QRScanData
	{
		public string[] Items { get; set; }
		public byte[] ImageData { get; set; }
		public CropRect Rect { get; set; }
		public bool TakeScreenShot { get; set; }
		public PairAwardResult PairAwardResult { get; set; }
		public TaskCompletionSource<bool> TaskCompletionSource { get; set; }
		public InvAppBarcodeFormat BarcodeFormat { get; set; }
		/// <summary>
		/// 條碼結果: 4269 字母固定放到barcode陣列最後 用一個byte 字母再轉一個byte 解析來接受
		/// </summary>
		public byte[] FastArray { get; set; }
	}
}
