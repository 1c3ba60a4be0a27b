/*
 * Holds a colour as hue, saturation and value doubles, with float views scaled to the 0..1 range.
 */
namespace UnityEngine.UI.Extensions.ColorPicker
{
    public struct HsvColor
    {
        public double H;
        public double S;
        public double V;

        public float NormalizedH
        {
            // Hue is kept in degrees, so the normalized view divides by 360. An H of 180 reads as
            // 0.5, and setting 0.25 stores 90.
            get { return (float)H / 360f; }
            set { H = value * 360d; }
        }
        public float NormalizedS
        {
            get { return (float)S; }
            set { S = value; }
        }
        public float NormalizedV
        {
            get { return (float)V; }
            set { V = value; }
        }

        public HsvColor(double h, double s, double v)
        {
            H = h;
            S = s;
            V = v;
        }

        public override string ToString()
        {
            return "{" + H.ToString("f2") + "," + S.ToString("f2") + "," + V.ToString("f2") + "}";
        }
    }
}
