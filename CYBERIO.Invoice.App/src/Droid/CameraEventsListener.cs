/*
 * Forwards each legacy Android camera preview frame to .NET subscribers through an event, and
 * ignores autofocus results.
 */
using Android.Hardware;

namespace CYBERIO.Invoice.App.Droid;

public class CameraEventsListener : Java.Lang.Object, Camera.IPreviewCallback, Camera.IAutoFocusCallback
{
    #region Events

    public event EventHandler<byte[]>? OnPreviewFrameReady;

    #endregion Events

    #region IAutoFocusCallback Interface

    public void OnAutoFocus(bool success, Camera? camera)
    {
    }

    #endregion IAutoFocusCallback Interface

    #region IPreviewCallback Interface

    public void OnPreviewFrame(byte[]? data, Camera? camera)
    {
        OnPreviewFrameReady?.Invoke(this, data!);

        // The buffer goes back to the camera's queue after subscribers run, so a handler must copy
        // any frame data it keeps.
        camera!.AddCallbackBuffer(data);
    }

    #endregion IPreviewCallback Interface
}
