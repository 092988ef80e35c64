namespace CYBERIO.Invoice
{
    /// <summary>
    /// The installed app's version and OS, sent with every request.
    /// </summary>
    public interface IAppService
    {
        string GetVersionNumber();
        string GetOS();
    }
}
