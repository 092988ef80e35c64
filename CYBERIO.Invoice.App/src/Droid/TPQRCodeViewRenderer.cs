/*
 * Hosts a QRFrameLayout inside TPQRCodeView. On the first element change it asks for camera
 * permissions through PermissionsHandler and reports the result to the view. It then creates a
 * full-size frame and applies the view's initial IsScanning, IsAnalyzing and IsTorchOn state.
 * Later changes to ScanRectangle, IsTorchOn, IsScanning and IsAnalyzing are forwarded to the
 * frame, and each touch asks the frame to focus at that point.
 */
using System;
using Android.App;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using CYBERIO.Invoice.App;
using CYBERIO.Invoice.App.Droid;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Microsoft.Maui.Controls.Platform;

[assembly: ExportRenderer(typeof(TPQRCodeView), typeof(TPQRCodeViewRenderer))]
namespace CYBERIO.Invoice.App.Droid
{
    /// <summary>
    /// Preserve keeps all members when the linker trims the app.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class TPQRCodeViewRenderer : ViewRenderer<TPQRCodeView, QRFrameLayout>
    {
        protected TPQRCodeView formsView;
        protected QRFrameLayout qrFrame;

        public TPQRCodeViewRenderer(Android.Content.Context context) : base(context)
        { }

        public static void Init()
        {
            var now = System.DateTime.Now;
        }

        /// <summary>
        /// As an async void override, this method returns to the caller at the await; the frame is
        /// created only after the permission request finishes.
        /// </summary>
        async protected override void OnElementChanged(ElementChangedEventArgs<TPQRCodeView> e)
        {
            base.OnElementChanged(e);
            formsView = Element;
            if (qrFrame == null)
            {
                // The permission request runs only when the context is an Activity.
                if (this.Context as Android.App.Activity is Android.App.Activity activity)
                {
                    var result = await PermissionsHandler.RequestPermissionsAsync(activity);
                    formsView.CameraPermissionsResult(result);
                }

                qrFrame = new QRFrameLayout(this.Context as Android.App.Activity);
                qrFrame.LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);

                SetNativeControl(qrFrame);

                // The initial state is applied in order: scanning starts first, then analysis is
                // paused if needed, then the torch is turned on.
                if (formsView.IsScanning)
                {
                    qrFrame.StartScanning(formsView.RaiseScanResultArray, formsView.BeforeRaiseResult,
                        formsView.ScanRectangle, formsView.ShowScanBorderColor.ToAndroid(),
                        formsView.ScreenShot, formsView.ScanBarcode);
                }

                if (!formsView.IsAnalyzing)
                {
                    qrFrame.PauseAnalysis();
                }

                if (formsView.IsTorchOn)
                {
                    qrFrame.Torch(true);
                }
            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Until the frame exists, including while permission is being awaited, property
            // changes are ignored.
            if (qrFrame == null)
            {
                return;
            }

            // The case labels are property-name strings and must match TPQRCodeView's property
            // names exactly.
            switch (e.PropertyName)
            {
                case "ScanRectangle":
                    qrFrame.ChangeScanRectangle(formsView.ScanRectangle);
                    break;
                case "IsTorchOn":
                    qrFrame.Torch(this.formsView.IsTorchOn);
                    break;
                case "IsScanning":
                    if (formsView.IsScanning)
                    {
                        qrFrame.StartScanning(formsView.RaiseScanResultArray, formsView.BeforeRaiseResult, formsView.ScanRectangle, formsView.ShowScanBorderColor.ToAndroid(), formsView.ScreenShot, formsView.ScanBarcode);
                    }
                    else
                    {
                        qrFrame.StopScanning();
                    }
                    break;
                case "IsAnalyzing":
                    if (formsView.IsAnalyzing)
                    {
                        qrFrame.ResumeAnalysis();
                    }
                    else
                    {
                        qrFrame.PauseAnalysis();
                    }
                    break;
            }
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            // The coordinates are relative to this view and are truncated to whole pixels for
            // AutoFocus.
            var x = e.GetX();
            var y = e.GetY();

            if (qrFrame != null)
            {
                qrFrame.AutoFocus((int)x, (int)y);
            }

            // The base handler still gets the event after autofocus is requested.
            return base.OnTouchEvent(e);
        }

    }
}
