/*
 * Describes a face by four vertex indices, its cube position and its background color.
 */
using System.Windows.Media;

namespace Elements.Core
{
    public class FaceSurface
    {
        public int VertexA;
        public int VertexB;
        public int VertexC;
        public int VertexD;
        public FaceLocation Location;
        public Color BackgroundColor;
    }
}
