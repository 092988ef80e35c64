/*
 * Exposes one read-only flag telling view models whether a connection is currently available.
 */
namespace CYBERIO.Invoice.ViewModel
{
    public interface IConnection
    {
        bool IsConnected { get; }
    }
}
