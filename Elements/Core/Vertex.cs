/*
 * Holds model coordinates, rotated coordinates, integer translated coordinates and a location tag
 * for one point.
 */
namespace Elements.Core
{
    public class Vertex
    {
        public double X;
        public double Y;
        public double Z;
        public double RotatedX;
        public double RotatedY;
        public double RotatedZ;
        public int TranslatedX;
        public int TranslatedY;
        public VertexLocation Location;
    }
}
