/*
 * Maps barcode formats from two scanning libraries, ZXing and Google Play Services Vision, onto
 * the app's own InvAppBarcodeFormat enum. The ZXing path relies on matching numeric values, while
 * the Vision path translates each known format by name.
 */
using Android.Gms.Vision.Barcodes;

namespace CYBERIO.Invoice.App.Droid;

public class ConvertBarcodeFormater
{
    /// <summary>
    /// Casts by underlying integer value, so the result is right only while InvAppBarcodeFormat
    /// numbers its members exactly as ZXing's BarcodeFormat does; no range check is made.
    /// </summary>
    public static InvAppBarcodeFormat Convert(ZXing.BarcodeFormat barcodeFormat)
    {
        return (InvAppBarcodeFormat)barcodeFormat;
    }

    public static InvAppBarcodeFormat Convert(BarcodeFormat barcodeFormat)
    {
        switch (barcodeFormat)
        {
            case Android.Gms.Vision.Barcodes.BarcodeFormat.Codabar:
                return InvAppBarcodeFormat.CODABAR;
            case Android.Gms.Vision.Barcodes.BarcodeFormat.Code128:
                return InvAppBarcodeFormat.CODE_128;
            case Android.Gms.Vision.Barcodes.BarcodeFormat.Code39:
                return InvAppBarcodeFormat.CODE_39;
            case Android.Gms.Vision.Barcodes.BarcodeFormat.Code93:
                return InvAppBarcodeFormat.CODE_93;
            case Android.Gms.Vision.Barcodes.BarcodeFormat.DataMatrix:
                return InvAppBarcodeFormat.DATA_MATRIX;
            case Android.Gms.Vision.Barcodes.BarcodeFormat.Ean13:
                return InvAppBarcodeFormat.EAN_13;
            case Android.Gms.Vision.Barcodes.BarcodeFormat.Ean8:
                return InvAppBarcodeFormat.EAN_8;
            case Android.Gms.Vision.Barcodes.BarcodeFormat.Itf:
                return InvAppBarcodeFormat.ITF;
            case Android.Gms.Vision.Barcodes.BarcodeFormat.Pdf417:
                return InvAppBarcodeFormat.PDF_417;
            case Android.Gms.Vision.Barcodes.BarcodeFormat.QrCode:
                return InvAppBarcodeFormat.QR_CODE;
            case Android.Gms.Vision.Barcodes.BarcodeFormat.UpcA:
                return InvAppBarcodeFormat.UPC_A;
            case Android.Gms.Vision.Barcodes.BarcodeFormat.UpcE:
                return InvAppBarcodeFormat.UPC_E;
            // Any format not listed above falls back to CODE_39 instead of throwing, so an
            // unmatched format looks the same as a real Code 39 result.
            default:
                return InvAppBarcodeFormat.CODE_39;
        }
    }
}
