/*
 * Routing effect whose platform implementation is looked up by its effect name.
 */
using Microsoft.Maui.Controls;

namespace CYBERIO.Invoice.App
{
    public class SafeAreaPaddingEffect : RoutingEffect
    {
        public SafeAreaPaddingEffect() : base("CYBERIO.SafeAreaPaddingEffect")
        {
        }
    }
}
