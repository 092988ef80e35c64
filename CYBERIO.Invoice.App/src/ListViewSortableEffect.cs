/*
 * Empty routing effect, created with no effect name and no settings.
 */
using CYBERIO.Invoice.RemoteAccess;
namespace CYBERIO.Invoice.App
{
    public class ListViewSortableEffect : RoutingEffect
    {
        public ListViewSortableEffect( )
        {
        }
    }
}
