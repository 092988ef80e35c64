namespace CYBERIO.Invoice
{
	/// <summary>
	/// Each format is a distinct bit, so values can be combined with |. Handwriting is 0, so
	/// HasFlag(Handwriting) is true for every value.
	/// </summary>
	public enum InvAppBarcodeFormat
	{
		Handwriting = 0,

		/// <summary>
		/// Aztec 2D barcode format.
		/// </summary>
		AZTEC = 1 << 0, // 1

		/// <summary>
		/// CODABAR 1D format.
		/// </summary>
		CODABAR = 1 << 1, // 2

		/// <summary>
		/// Code 39 1D format.
		/// </summary>
		CODE_39 = 1 << 2, // 4

		/// <summary>
		/// Code 93 1D format.
		/// </summary>
		CODE_93 = 1 << 3, // 8

		/// <summary>
		/// Code 128 1D format.
		/// </summary>
		CODE_128 = 1 << 4, // 16

		/// <summary>
		/// Data Matrix 2D barcode format.
		/// </summary>
		DATA_MATRIX = 1 << 5, // 32

		/// <summary>
		/// EAN-8 1D format.
		/// </summary>
		EAN_8 = 1 << 6, // 64

		/// <summary>
		/// EAN-13 1D format.
		/// </summary>
		EAN_13 = 1 << 7, // 128

		/// <summary>
		/// ITF (Interleaved Two of Five) 1D format.
		/// </summary>
		ITF = 1 << 8, // 256

		/// <summary>
		/// MaxiCode 2D barcode format.
		/// </summary>
		MAXICODE = 1 << 9, // 512

		/// <summary>
		/// PDF417 format.
		/// </summary>
		PDF_417 = 1 << 10, // 1024

		/// <summary>
		/// QR Code 2D barcode format.
		/// </summary>
		QR_CODE = 1 << 11, // 2048

		/// <summary>
		/// RSS 14
		/// </summary>
		RSS_14 = 1 << 12, // 4096

		/// <summary>
		/// RSS EXPANDED
		/// </summary>
		RSS_EXPANDED = 1 << 13, // 8192

		/// <summary>
		/// UPC-A 1D format.
		/// </summary>
		UPC_A = 1 << 14, // 16384

		/// <summary>
		/// UPC-E 1D format.
		/// </summary>
		UPC_E = 1 << 15, // 32768

		/// <summary>
		/// 61918 is CODABAR, CODE_39, CODE_93, CODE_128, EAN_8, EAN_13, ITF, RSS_14, RSS_EXPANDED,
		/// UPC_A and UPC_E combined. AZTEC, DATA_MATRIX, MAXICODE, PDF_417, QR_CODE and every flag
		/// from 65536 up are left out.
		/// </summary>
		All_1D = 61918,

		/// <summary>
		/// UPC/EAN extension format. Not a stand-alone format.
		/// </summary>
		UPC_EAN_EXTENSION = 1 << 16, // 65536

		/// <summary>
		/// MSI
		/// </summary>
		MSI = 1 << 17, // 131072

		PLESSEY = 1 << 18, // 262144

		/// <summary>
		/// IMB
		/// </summary>
		IMB = 1 << 19  // 524288
	}
}
