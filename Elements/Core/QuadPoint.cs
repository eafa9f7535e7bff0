/*
 * Carries the grid data that DistortImage warps. Each UVPoint pairs a fixed image coordinate (X,
 * Y) with a screen coordinate (SX, SY), and a QuadPoint groups four of them as one grid cell.
 * DistortImage fills P1 to P4 as top-left, top-right, bottom-left and bottom-right. It then
 * replaces each with a new mapped UVPoint and reads only the screen values when drawing.
 */
namespace Elements.Core
{
    public class QuadPoint
    {
        private UVPoint _p1;
        private UVPoint _p2;
        private UVPoint _p3;
        private UVPoint _p4;

        public UVPoint P1 { get { return _p1; } set { _p1 = value; } }
        public UVPoint P2 { get { return _p2; } set { _p2 = value; } }
        public UVPoint P3 { get { return _p3; } set { _p3 = value; } }
        public UVPoint P4 { get { return _p4; } set { _p4 = value; } }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="P1">P1</param>
        /// <param name="P2">P2</param>
        /// <param name="P3">P3</param>
        /// <param name="P4">P4</param>
        public QuadPoint(UVPoint P1, UVPoint P2, UVPoint P3, UVPoint P4)
        {
            this.P1 = P1;
            this.P2 = P2;
            this.P3 = P3;
            this.P4 = P4;
        }
    }

    /// <summary>
    /// The public fields back the properties, so writing either form changes the same value.
    /// </summary>
    public class UVPoint
    {
        /// <summary>
        /// U image coordinate
        /// </summary>
        public double _x;

        /// <summary>
        /// V image coordinate
        /// </summary>
        public double _y;

        /// <summary>
        /// Screen coordinate
        /// </summary>
        public double _sx;

        /// <summary>
        /// Screen coordinate
        /// </summary>
        public double _sy;

        public double X { get { return _x; } set { _x = value; } }
        public double Y { get { return _y; } set { _y = value; } }
        public double SX { get { return _sx; } set { _sx = value; } }
        public double SY { get { return _sy; } set { _sy = value; } }

        /// <summary>
        /// Takes image and screen coordinates separately; DistortImage starts them equal.
        /// </summary>
        public UVPoint(double X, double Y, double SX, double SY)
        {
            this.X=X;
            this.Y = Y;
            this.SX = SX;
            this.SY = SY;
        }
    }
}
