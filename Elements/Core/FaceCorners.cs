/*
 * Holds one face's four screen corners and a show flag, starting at the origin and hidden.
 */
using System.Windows;

namespace Elements.Core
{
    public class FaceCorners
    {
        public Point LeftTopCorner = new Point(0, 0);
        public Point RightTopCorner = new Point(0, 0);
        public Point RightBottomCorner = new Point(0, 0);
        public Point LeftBottomCorner = new Point(0, 0);
        public bool IsVisible = false;
    }
}
