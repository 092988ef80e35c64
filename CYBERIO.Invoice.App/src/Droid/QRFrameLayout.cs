/*
 * Hosts the camera scanning view with a transparent drawing overlay stacked above it, and forwards
 * each control call (scan start and stop, analysis pause and resume, focus, torch, scan rectangle)
 * to the inner QRSurfaceView. Only the single-context constructor builds the two children and
 * links them; the other constructors leave QRSurfaceView unassigned. Touches on the overlay become
 * tap-to-focus requests at the touched point.
 */
using Android.Content;
using Android.Views;
using Microsoft.Maui.Graphics;

namespace CYBERIO.Invoice.App.Droid;

public class QRFrameLayout : Android.Widget.FrameLayout
{
    #region Public Properties

    public QRSurfaceView QRSurfaceView { get; private set; }

    #endregion Public Properties

    #region Constructors

    public QRFrameLayout(Context context)
        : base(context)
    {
        QRSurfaceView = new QRSurfaceView(Context);
        var scanRectView = new DrawSurfaceView(context);
        QRSurfaceView.DrawView = scanRectView;
        QRSurfaceView.SetDrawView();

        // Index 0 puts the preview at the bottom of the stack and index 1 puts the overlay above
        // it, both filling the whole layout.
        AddView(QRSurfaceView, 0, new ViewGroup.LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent));
        AddView(scanRectView, 1, new ViewGroup.LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent));
        // Two surface views are layered by their windows rather than by child order, so the
        // overlay must be raised explicitly to stay above the preview.
        scanRectView.SetZOrderOnTop(true);
        // The overlay is topmost and receives the touches; its coordinates match the preview's
        // because both fill the layout.
        scanRectView.Touch += (sender, e) =>
        {
            var x = e.Event!.GetX();
            var y = e.Event.GetY();
            AutoFocus((int)x, (int)y);
        };

    }

    protected QRFrameLayout(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
        : base(javaReference, transfer)
    {
    }

    public QRFrameLayout(Context context, Android.Util.IAttributeSet attrs)
        : base(context, attrs)
    {
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0002:Simplify Member Access", Justification = "<Pending>")]
    public QRFrameLayout(Context context, Android.Util.IAttributeSet attrs, int defStyleAttr)
        : base(context, attrs, defStyleAttr)
    {
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0002:Simplify Member Access", Justification = "<Pending>")]
    public QRFrameLayout(Context context, Android.Util.IAttributeSet attrs, int defStyleAttr, int defStyleRes)
        : base(context, attrs, defStyleAttr, defStyleRes)
    {
    }

    #endregion Constructors

    #region Public Methods

    public void AutoFocus(int x, int y)
    {
        QRSurfaceView.AutoFocus(x, y);
    }

    public void AutoFocus()
    {
        QRSurfaceView.AutoFocus();
    }


    public void PauseAnalysis()
    {
        QRSurfaceView.PauseAnalysis();
    }

    public void Torch(bool v)
    {
        QRSurfaceView.Torch(v);
    }

    public void StopScanning()
    {
        QRSurfaceView.StopScanning();
    }

    public void ResumeAnalysis()
    {
        QRSurfaceView.ResumeAnalysis();
    }

    internal void StartScanning(Action<QRItem> raiseScanResultArray, Func<QRItem, RaiseArg> beforeRaiseResult, Rect scanRectangle, Android.Graphics.Color color, bool screenShot, bool scanBarcode)
    {
        QRSurfaceView.StartScanning(raiseScanResultArray,
            beforeRaiseResult,
            scanRectangle,
            color,
            screenShot, scanBarcode);
    }

    #endregion Public Methods

    internal void ChangeScanRectangle(Rect scanRectangle)
    {
        QRSurfaceView.ChangeScanRectangle(scanRectangle);
    }
}
