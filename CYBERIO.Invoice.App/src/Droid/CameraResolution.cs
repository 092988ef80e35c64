/*
 * Mutable width and height pair for a camera resolution, with no validation.
 */
namespace CYBERIO.Invoice.App.Droid;

public class CameraResolution
{
    public int Width { get; set; }
    public int Height { get; set; }
}
