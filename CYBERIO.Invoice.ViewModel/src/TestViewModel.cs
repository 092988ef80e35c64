/*
 * Wraps image bytes as an ImageSource whose factory makes a new MemoryStream each time the image
 * is loaded.
 */
using System.IO;

namespace CYBERIO.Invoice.ViewModel
{
    public class TestViewModel: BaseViewModel
    {
        public ImageSource Img {get;set;} 

        public TestViewModel(byte[] item)
        {
            
            Img = ImageSource.FromStream(
                () => new MemoryStream(item));
        }
    }
}
