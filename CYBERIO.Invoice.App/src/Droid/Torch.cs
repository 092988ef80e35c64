/*
 * Switches the camera flash into continuous light through a CameraController's legacy camera
 * parameters. IsSupported checks the device feature, the camera's flash modes and the torch
 * permission. TurnOn, TurnOff and Toggle all go through Enable, which does nothing when the torch
 * is unsupported or already in the requested state.
 */
using Android.Content;
using Android.Content.PM;
using Android.Hardware;

namespace CYBERIO.Invoice.App.Droid;

public class Torch
{
    private readonly CameraController _cameraController;
    private readonly Context _context;
    private bool? _hasTorch = null;

    public Torch(CameraController cameraController, Context context)
    {
        _cameraController = cameraController;
        _context = context;
    }

    public bool IsSupported
    {
        get
        {
            // A result is cached only after a usable flash mode was found; the earlier false
            // returns are not cached, so a camera attached later is checked again.
            if (_hasTorch != null) return _hasTorch.Value;

            if (!_context.PackageManager!.HasSystemFeature(PackageManager.FeatureCameraFlash))
                return false;
            if (_cameraController.Camera == null)
                return false;

            var supportedTorchModes = _cameraController.Camera.GetParameters()!.SupportedFlashModes;
            // Either Torch or On mode counts as support, and the permission result then becomes
            // the cached answer.
            if (supportedTorchModes != null && (supportedTorchModes.Contains(Camera.Parameters.FlashModeTorch) || supportedTorchModes.Contains(Camera.Parameters.FlashModeOn)))
            {
                _hasTorch = PermissionsHandler.CheckTorchPermissions(_context);
            }

            return _hasTorch != null && _hasTorch.Value;
        }
    }

    public bool IsEnabled { get; private set; }

    public void TurnOn()
    {
        Enable(true);
    }

    public void TurnOff()
    {
        Enable(false);
    }

    public void Toggle()
    {
        Enable(!IsEnabled);
    }

    private void Enable(bool state)
    {
        if (!IsSupported || IsEnabled == state)
            return;
        if (_cameraController.Camera == null) return;

        var cameraParams = _cameraController.Camera.GetParameters()!;
        var supportedFlashModes = cameraParams!.SupportedFlashModes;
        var flashMode = string.Empty;

        if (state)
        {
            // Torch keeps the light on continuously; On, which fires during picture taking, is
            // only the fallback.
            if (supportedFlashModes!.Contains(Camera.Parameters.FlashModeTorch))
                flashMode = Camera.Parameters.FlashModeTorch;
            else if (supportedFlashModes.Contains(Camera.Parameters.FlashModeOn))
                flashMode = Camera.Parameters.FlashModeOn;
        }
        else
        {
            if (supportedFlashModes != null && supportedFlashModes.Contains(Camera.Parameters.FlashModeOff))
                flashMode = Camera.Parameters.FlashModeOff;
        }

        // If no matching mode exists, the parameters stay untouched and IsEnabled keeps its old
        // value, so a later call tries again.
        if (!string.IsNullOrEmpty(flashMode))
        {
            cameraParams.FlashMode = flashMode;
            _cameraController.Camera.SetParameters(cameraParams);
            IsEnabled = state;
        }
    }
}
