namespace CYBERIO.Invoice.App;

/// <summary>CarouselView that tells when it is ready (OnInit) and when an Android swipe starts or ends (AndroidScroll: true at the end).</summary>
public class TPCarouselView : CarouselView
{
    public event EventHandler OnInit;

    public event Action<object, bool> AndroidScroll;

    public TPCarouselView()
    {
        Loaded += (sender, e) => OnInit?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Raised by the platform side when a swipe starts (false) or ends (true).</summary>
    public void RaiseAndroidScroll(bool end) => AndroidScroll?.Invoke(this, end);
}
