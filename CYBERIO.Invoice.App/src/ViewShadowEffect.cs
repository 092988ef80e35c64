/*
 * Routing effect carrying shadow settings as plain, non-bindable properties: Radius, Color,
 * DistanceX and DistanceY; it passes no effect name to the base.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Handlers;

namespace CYBERIO.Invoice.App
{
    public class ViewShadowEffect : RoutingEffect
    {
        public float Radius { get; set; }
        public Color Color { get; set; }
        public float DistanceX { get; set; }
        public float DistanceY { get; set; }
    }
}
