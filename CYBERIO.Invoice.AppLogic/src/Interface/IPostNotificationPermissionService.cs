/*
 * Checks permission to post notifications, asking for it if needed, and reports the result
 * asynchronously.
 */
using System.Threading.Tasks;

namespace CYBERIO.Invoice.Interface
{
    public interface IPostNotificationPermissionService
    {
        Task<bool> CheckAndRequestPermissions();
    }
}
