/*
 * Holds the state of a camera scanner as bindable properties and relays what the platform side
 * reports back to the page as commands. Flags such as IsScanning, IsAnalyzing, IsTorchOn and
 * ScanBarcode are set through bindings and only stored here. Each of the three report methods
 * looks up its command at call time and does nothing when none is bound. No CanExecute check is
 * made before a command runs.
 */
using System.Windows.Input;
using CYBERIO.Invoice.ViewModel;

namespace CYBERIO.Invoice.App;

/// <summary>
/// 掃描器: the camera view the platform side drives (TPQRCodeViewRenderer on Android). The scan state is bindable;
/// the platform side hands its results in through CameraPermissionsResult, BeforeRaiseResult and RaiseScanResultArray,
/// which run the page's commands.
/// </summary>
public class TPQRCodeView : View
{
    public static readonly BindableProperty IsScanningProperty = BindableProperty.Create(nameof(IsScanning), typeof(bool), typeof(TPQRCodeView), false);
    /// <summary>
    /// Unlike the other flags, IsAnalyzing defaults to true.
    /// </summary>
    public static readonly BindableProperty IsAnalyzingProperty = BindableProperty.Create(nameof(IsAnalyzing), typeof(bool), typeof(TPQRCodeView), true);
    public static readonly BindableProperty IsTorchOnProperty = BindableProperty.Create(nameof(IsTorchOn), typeof(bool), typeof(TPQRCodeView), false);
    public static readonly BindableProperty ScreenShotProperty = BindableProperty.Create(nameof(ScreenShot), typeof(bool), typeof(TPQRCodeView), false);
    public static readonly BindableProperty ScanBarcodeProperty = BindableProperty.Create(nameof(ScanBarcode), typeof(bool), typeof(TPQRCodeView), false);
    /// <summary>
    /// Defaults to Transparent rather than null, so readers of this property always get a Color
    /// object until someone sets null.
    /// </summary>
    public static readonly BindableProperty ShowScanBorderColorProperty = BindableProperty.Create(nameof(ShowScanBorderColor), typeof(Color), typeof(TPQRCodeView), Colors.Transparent);
    /// <summary>
    /// ScanRectangle reads this view's Bounds, which are in its parent's coordinates, and falls
    /// back to Rect.Zero while this is null.
    /// </summary>
    public static readonly BindableProperty ScanRectViewProperty = BindableProperty.Create(nameof(ScanRectView), typeof(View), typeof(TPQRCodeView), null);
    public static readonly BindableProperty ScanRectViewNameProperty = BindableProperty.Create(nameof(ScanRectViewName), typeof(string), typeof(TPQRCodeView), null);
    public static readonly BindableProperty ScanResultArrayCommandProperty = BindableProperty.Create(nameof(ScanResultArrayCommand), typeof(ICommand), typeof(TPQRCodeView), null);
    public static readonly BindableProperty BeforeRaiseResultCommandProperty = BindableProperty.Create(nameof(BeforeRaiseResultCommand), typeof(ICommand), typeof(TPQRCodeView), null);
    public static readonly BindableProperty CameraPermissionsCommandProperty = BindableProperty.Create(nameof(CameraPermissionsCommand), typeof(ICommand), typeof(TPQRCodeView), null);

    public bool IsScanning { get => (bool)GetValue(IsScanningProperty); set => SetValue(IsScanningProperty, value); }
    public bool IsAnalyzing { get => (bool)GetValue(IsAnalyzingProperty); set => SetValue(IsAnalyzingProperty, value); }
    public bool IsTorchOn { get => (bool)GetValue(IsTorchOnProperty); set => SetValue(IsTorchOnProperty, value); }
    public bool ScreenShot { get => (bool)GetValue(ScreenShotProperty); set => SetValue(ScreenShotProperty, value); }
    public bool ScanBarcode { get => (bool)GetValue(ScanBarcodeProperty); set => SetValue(ScanBarcodeProperty, value); }
    public Color ShowScanBorderColor { get => (Color)GetValue(ShowScanBorderColorProperty); set => SetValue(ShowScanBorderColorProperty, value); }
    public View ScanRectView { get => (View)GetValue(ScanRectViewProperty); set => SetValue(ScanRectViewProperty, value); }
    public string ScanRectViewName { get => (string)GetValue(ScanRectViewNameProperty); set => SetValue(ScanRectViewNameProperty, value); }
    public ICommand ScanResultArrayCommand { get => (ICommand)GetValue(ScanResultArrayCommandProperty); set => SetValue(ScanResultArrayCommandProperty, value); }
    public ICommand BeforeRaiseResultCommand { get => (ICommand)GetValue(BeforeRaiseResultCommandProperty); set => SetValue(BeforeRaiseResultCommandProperty, value); }
    public ICommand CameraPermissionsCommand { get => (ICommand)GetValue(CameraPermissionsCommandProperty); set => SetValue(CameraPermissionsCommandProperty, value); }

    /// <summary>The scan frame (ScanRectView's bounds) the scanner reads within.</summary>
    public Rect ScanRectangle => ScanRectView?.Bounds ?? Rect.Zero;

    /// <summary>
    /// The grant flag itself is the command parameter, so a bound command receives a boxed bool.
    /// </summary>
    public void CameraPermissionsResult(bool granted) => CameraPermissionsCommand?.Execute(granted);

    /// <summary>Lets the page decide, before a result is raised, whether the scanner stays shown and the result is added.</summary>
    public BeforeRaiseArg BeforeRaiseResult(object data)
    {
        // Both flags start true, so the returned answer is to keep showing the scanner and add the
        // result unless the command changes them.
        var arg = new BeforeRaiseArg { Data = data, ShowScan = true, AddResult = true };
        // The command gets this same object and answers by setting its fields. Only changes made
        // before Execute returns are seen, because arg is returned right after.
        BeforeRaiseResultCommand?.Execute(arg);
        return arg;
    }

    /// <summary>
    /// The QRScanData goes to the command unchanged; with no command bound, it is dropped.
    /// </summary>
    public void RaiseScanResultArray(QRScanData data) => ScanResultArrayCommand?.Execute(data);
}
