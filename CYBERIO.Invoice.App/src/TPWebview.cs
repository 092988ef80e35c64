namespace CYBERIO.Invoice.App;

/// <summary>WebView (Android's renderer sets its web settings).</summary>
public class TPWebview : WebView
{
}
