/*
 * Contract for reading version information and starting an update that reports a bool result.
 */
using System.Threading.Tasks;

namespace CYBERIO.Invoice.ViewModel
{
    public interface IAppVersion : IAppService
    {
        VersionInfo GetVersionInfo();

        Task<bool> RunUpdate();
    }
}
