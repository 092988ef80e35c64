/*
 * Lets a view model await a picture delivered as a Stream.
 */
using System.IO;
using System.Threading.Tasks;

namespace CYBERIO.Invoice.ViewModel
{
    public interface IPicturePicker
    {
        Task<Stream> GetImageStreamAsync();
    }
}
