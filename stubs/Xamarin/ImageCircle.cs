// Stands in for ImageCircle.Forms.Plugin (not served as a package here): an Image drawn in a circle.
using Xamarin.Forms;

namespace ImageCircle.Forms.Plugin.Abstractions
{
    public class CircleImage : Image
    {
        public Color BorderColor { get; set; } = Color.White;
        public float BorderThickness { get; set; }
        public Color FillColor { get; set; } = Color.Transparent;
    }
}
