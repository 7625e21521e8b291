/*
 * Routing effect resolved through the effect id "Gradient.GradientButton".
 */
using Xamarin.Forms;

namespace CRMApp.CustomControls
{
    public class GradientButton : RoutingEffect
    {
        public GradientButton() : base("Gradient.GradientButton")
        {
        }
    }
}
