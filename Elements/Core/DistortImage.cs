using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Elements.Core
{
    /// <summary>
    /// Draws a picture warped into any four-corner shape by splitting it into a grid of quads and
    /// filling two triangles per quad with a transformed image brush.
    /// </summary>
    public class DistortImage
    {
        /// <summary>
        /// Width of source image, in pixels
        /// </summary>
        private int _SourceWidth;

        /// <summary>
        /// Height of source image, in pixels
        /// </summary>
        private int _SourceHeight;

        /// <summary>
        /// A value type reused and overwritten for every triangle; each MatrixTransform receives
        /// its own copy.
        /// </summary>
        private Matrix translateMatrix;



        /// <summary>
        /// Cached copy of minimum X location used by source image
        /// </summary>
        private double _XMin;

        /// <summary>
        /// Cached copy of maximum X location used by source image
        /// </summary>
        private double _XMax;

        /// <summary>
        /// Cached copy of minimum Y location used by source image
        /// </summary>
        private double _YMin;

        /// <summary>
        /// Cached copy of maximum Y location used by source image
        /// </summary>
        private double _YMax;

        private int _SegmentCount;

        private double _HorizontalSegmentLength;
        private double _VerticalSegmentLength;
        
        /// <summary>
        /// Collection of warp points
        /// </summary>
        public List<UVPoint> Points;

        /// <summary>
        /// Collection of warp quads (each defined by four corners from the warp list)
        /// </summary>
        public List<QuadPoint> Quads;

        /// <summary>
        /// Target canvasto contain the warped image
        /// </summary>
        private Panel _targetCanvas;

        /// <summary>
        /// Gets or sets URI containing pivot texture
        /// </summary>
        private Uri _textureUri;
        private bool _useTextureMapping;
        BitmapImage TextureBitmap;

        public Uri TextureUri
        {
            get
            {
                return this._textureUri;
            }
            set
            {
                this._textureUri = value;
            }
        }

        /// <summary>
        /// Gets or sets whether or not image warping is performed using texture coordinates
        /// instead of the simpler bitmap fill method (using an affine transform to control its
        /// positions and warping.
        /// </summary>
        public bool UseTextureMapping
        {
            get
            {
                return this._useTextureMapping;
            }
            set
            {
                this._useTextureMapping = value;
            }
        }

        private double Width = 0;
        private double Height = 0;

        public double polygonOverlap;

        /// <summary>
        /// SourceWidth and SourceHeight must be positive, or segment lengths and the matrix scale
        /// become infinite or NaN.
        /// </summary>
        public DistortImage(int SourceWidth, int SourceHeight, int HorizontalSegments, double polygonOverlap, Panel targetCanvas, double Width, double Height, Uri TextureUri, bool UseTextureMapping, BitmapImage theBitmap)
        {
            this.Width = Width;
            this.Height = Height;
            this.polygonOverlap = polygonOverlap;
            this.TextureBitmap = theBitmap;
            this.UseTextureMapping = UseTextureMapping;
            
            Points = new List<UVPoint>();
            Quads = new List<QuadPoint>();

            this.TextureUri = TextureUri;
            this._SegmentCount = HorizontalSegments;

            this._SourceWidth = SourceWidth;
            this._SourceHeight = SourceHeight;

            this._targetCanvas = targetCanvas;

            CalculateSegments();
        }


        /// <summary>
        /// Replaces each quad's points with mapped copies, so the screen positions always come from
        /// the unchanged image positions, then draws all triangles.
        /// </summary>
        public void setTransform(double X0, double Y0, double X1, double Y1, double X2, double Y2, double X3, double Y3, bool useTmap)
        {
            int i = Quads.Count;
            while (i-- > 0)
            {
                Quads[i].P1 = transformPoint(Quads[i].P1, X0, Y0, X1, Y1, X2, Y2, X3, Y3);
                Quads[i].P2 = transformPoint(Quads[i].P2, X0, Y0, X1, Y1, X2, Y2, X3, Y3);
                Quads[i].P3 = transformPoint(Quads[i].P3, X0, Y0, X1, Y1, X2, Y2, X3, Y3);
                Quads[i].P4 = transformPoint(Quads[i].P4, X0, Y0, X1, Y1, X2, Y2, X3, Y3);
            }
            RenderTransform(useTmap);
        }

        /// <summary>
        /// Builds quads column by column; with 2 segments on a 300 by 300 image the quads start at
        /// (0,0), (0,150), (150,0) and (150,150).
        /// </summary>
        private void CalculateSegments()
        {
            double i, j;
            _XMin = _YMin = 0;
            _XMax = _SourceWidth;
            _YMax = _SourceHeight;
            // Zero segments give infinite lengths, but the loops then run zero times and no quads
            // are added.
            _HorizontalSegmentLength = (double)(_SourceWidth) / _SegmentCount;
            _VerticalSegmentLength = (double)(_SourceHeight) / _SegmentCount;

            for (i = 0; i < _SegmentCount; i++)
            {
                for (j = 0; j < _SegmentCount; j++)
                {
                    UVPoint P1 = makeUV((i) * _HorizontalSegmentLength,
                                        (j) * _VerticalSegmentLength);
                    UVPoint P2 = makeUV((i + 1) * _HorizontalSegmentLength,
                                        (j) * _VerticalSegmentLength);
                    UVPoint P3 = makeUV((i) * _HorizontalSegmentLength,
                                        (j + 1) * _VerticalSegmentLength);
                    UVPoint P4 = makeUV((i + 1) * _HorizontalSegmentLength,
                                        (j + 1) * _VerticalSegmentLength);

                    Quads.Add(new QuadPoint(P1, P2, P3, P4));

                }
            }
        }

        private UVPoint makeUV(double p1, double p2)
        {
            // Screen position starts equal to the image position until setTransform maps it.
            return new UVPoint(p1, p2, p1, p2);
        }

        /// <summary>
        /// Each quad is drawn as triangle P1, P2, P4 and triangle P1, P4, P3; x3,y3 here hold P4
        /// and x4,y4 hold P3.
        /// </summary>
        private void RenderTransform(bool useTmap)
        {
            UVPoint P1, P2, P3, P4;
            QuadPoint QP;

            double x1 = 0;
            double x2 = 0;
            double x3 = 0;
            double x4 = 0;
            double y1 = 0;
            double y2 = 0;
            double y3 = 0;
            double y4 = 0;

            int count = 0;


            for (count = 0; count < Quads.Count; ++count)
            {
                QP = Quads[count];
                P1 = QP.P1;
                P2 = QP.P2;
                P3 = QP.P3;
                P4 = QP.P4;

                x1 = P1.SX;
                y1 = P1.SY;
                x2 = P2.SX;
                y2 = P2.SY;

                x3 = P4.SX;
                y3 = P4.SY;

                x4 = P3.SX;
                y4 = P3.SY;

                double corrx = 0;
                double corry = 0;



                // Quads were added column by column, so count divided by segments is the column
                // and the remainder is the row; quad 3 with 2 segments gives 1 and 1.
                corrx = Math.Floor(count / ((double)_SegmentCount));
                corry = count % ((double)_SegmentCount);

                // A triangle is skipped unless some corner lies below and right of the supported
                // size and some corner lies above and left of -150 on both axes.
                if (((x1 < Width && y1 < Height)
                        || (x3 < Width && y3 < Height)
                        || (x2 < Width && y2 < Height))
                    && ((x1 > -150 && y1 > -150)
                        || (x3 > -150 && y3 > -150)
                        || (x2 > -150 && y2 > -150)))
                {
                    //triangle 1

                    double ttfx;
                    double ttfy;

                    // Moves the brush back by whole cells so this cell's part of the picture lands
                    // in the triangle.
                    ttfx = (x1 + (x1 - x2) * corrx + (x2 - x3) * corry);
                    ttfy = (y1 + (y1 - y2) * corrx + (y2 - y3) * corry);

                    // Adds the gap between x1 and the smallest x of the triangle.
                    if (x1 <= x2 && x1 <= x3)
                    {
                        
                    }
                    else if (x2 <= x1 && x2 <= x3)
                    {
                        ttfx += x1 - x2;
                    }
                    else
                    {
                        ttfx += x1 - x3;
                    }


                    if (y1 <= y2 && y1 <= y3)
                    {
                        
                    }
                    else if (y2 <= y1 && y2 <= y3)
                    {
                        ttfy += y1 - y2;
                    }
                    else
                    {
                        ttfy += y1 - y3;
                    }

                    translateMatrix.OffsetX = ttfx - x1;
                    translateMatrix.OffsetY = ttfy - y1;

                    // Columns are the screen steps along the image's x and y edges, divided by the
                    // cell's width and height.
                    translateMatrix.M11 = (x2 - x1) / _HorizontalSegmentLength;
                    translateMatrix.M12 = (y2 - y1) / _HorizontalSegmentLength;
                    translateMatrix.M21 = (x3 - x2) / _VerticalSegmentLength;
                    translateMatrix.M22 = (y3 - y2) / _VerticalSegmentLength;

                    

                    PointCollection tp1 = new PointCollection();

                    tp1.Add(new Point(x1, y1));

                    
                    tp1.Add(new Point(x2, y2));
                    tp1.Add(new Point(x3, y3));
                    Polygon finalPolygon;
                    finalPolygon = new Polygon();
                    finalPolygon.Points = tp1;

                    //--- Transformation part start -----

                    TransformGroup TG = new TransformGroup();
                    MatrixTransform MT = new MatrixTransform();
                    MT.Matrix = translateMatrix;
                    TG.Children.Add(MT);


                    if (useTmap)
                    {
                        // A new BitmapImage is created for every triangle from the same URI.
                        BitmapImage MyBitMap = new BitmapImage(TextureUri);
                        ImageBrush ib = new ImageBrush();
                        ib.ImageSource = MyBitMap;
                        // No stretch and top-left alignment keep the brush in image pixels, so the
                        // matrix alone places the picture.
                        ib.Stretch = System.Windows.Media.Stretch.None;
                        ib.AlignmentX = AlignmentX.Left;
                        ib.AlignmentY = AlignmentY.Top;
                        ib.Transform = TG;
                        finalPolygon.Fill = ib;
                    }
                    else
                    {
                        finalPolygon.Fill = new System.Windows.Media.SolidColorBrush(
                                                        System.Windows.Media.Color.FromArgb(255, 255, 250, 200));
                    }

                    _targetCanvas.Children.Add(finalPolygon);
                    
                }


                if (((x1 < Width && y1 < Height)
                        || (x3 < Width && y3 < Height)
                        || (x4 < Width && y4 < Height))
                    && ((x1 > -150 && y1 > -150)
                        || (x3 > -150 && y3 > -150)
                        || (x4 > -150 && y4 > -150)))
                {
                    //triangle 2

                    double ttfx;
                    double ttfy;
                    ttfx = x1 + (x4 - x3) * corrx + (x1 - x4) * corry;
                    ttfy = y1 + (y4 - y3) * corrx + (y1 - y4) * corry;

                    if (x1 <= x4 && x1 <= x3)
                    {
                        
                    }
                    else if (x4 <= x1 && x4 <= x3)
                    {
                        ttfx += x1 - x4;
                    }
                    else
                    {
                        ttfx += x1 - x3;
                    }
                    if (y1 <= y4 && y1 <= y3)
                    {
                        
                    }
                    else if (y4 <= y1 && y4 <= y3)
                    {
                        ttfy += y1 - y4;
                    }
                    else
                    {
                        ttfy += y1 - y3;
                    }
                    translateMatrix.OffsetX = ttfx - x1;
                    translateMatrix.OffsetY = ttfy - y1;

                    translateMatrix.M11 = (x3 - x4) / _HorizontalSegmentLength;
                    translateMatrix.M12 = (y3 - y4) / _HorizontalSegmentLength;
                    translateMatrix.M21 = (x4 - x1) / _VerticalSegmentLength;
                    translateMatrix.M22 = (y4 - y1) / _VerticalSegmentLength;

                    

                    // Moves each corner of the second triangle polygonOverlap pixels away from its
                    // centroid, enlarging it slightly to hide seams; the first triangle is not
                    // enlarged.
                    double avgx = (x1 + x3 + x4) / 3;
                    double avgy = (y1 + y3 + y4) / 3;

                    double tdist = Math.Atan2(avgy - y1, avgx - x1);
                    double dist = polygonOverlap;

                    x1 -= Math.Cos(tdist) * dist;
                    y1 -= Math.Sin(tdist) * dist;
                    tdist = Math.Atan2(avgy - y4, avgx - x4);
                    x4 -= Math.Cos(tdist) * dist;
                    y4 -= Math.Sin(tdist) * dist;
                    tdist = Math.Atan2(avgy - y3, avgx - x3);
                    x3 -= Math.Cos(tdist) * dist;
                    y3 -= Math.Sin(tdist) * dist;

                    PointCollection tp2 = new PointCollection();

                    tp2.Add(new Point(x1, y1));
                    
                    tp2.Add(new Point(x4, y4));
                    tp2.Add(new Point(x3, y3));
                    Polygon finalPolygon;
                    finalPolygon = new Polygon();
                    finalPolygon.Points = tp2;

                    //--- Transformation part start -----

                    TransformGroup TG = new TransformGroup();
                    MatrixTransform MT = new MatrixTransform();
                    MT.Matrix = translateMatrix;
                    TG.Children.Add(MT);



                    if (useTmap)
                    {

                        BitmapImage MyBitMap = new BitmapImage(TextureUri);
                        ImageBrush ib = new ImageBrush();
                        ib.ImageSource = MyBitMap;
                        ib.Stretch = System.Windows.Media.Stretch.None;
                        ib.AlignmentX = AlignmentX.Left;
                        ib.AlignmentY = AlignmentY.Top;
                        ib.Transform = TG;
                        finalPolygon.Fill = ib;

                    }
                    else
                    {
                        finalPolygon.Fill = new System.Windows.Media.SolidColorBrush(
                                                System.Windows.Media.Color.FromArgb(255, 255, 200, 200));
                    }
                    _targetCanvas.Children.Add(finalPolygon);


                }


            }

        }


        /// <summary>
        /// Maps the image coordinates of a point into the space defined by the corners
        /// x0,y0,x1,y1,x2,y2, and x3,y3 (where these corners correspond to the Top Left,
        /// Top Right, Bottom Right and Bottom Left corners of the source image, respectively)
        /// </summary>
        /// <param name="UVPoint">Point whose image coordinates are mapped.</param>
        /// <param name="X0">X coordinate for first initial corner (top left corner).</param>
        /// <param name="Y0">Y coordinate for first initial corner (top left corner).</param>
        /// <param name="X1">X coordinate for second initial corner (top right corner).</param>
        /// <param name="Y1">Y coordinate for second initial corner (top right corner).</param>
        /// <param name="X2">X coordinate for third initial corner (bottom right corner).</param>
        /// <param name="Y2">Y coordinate for third initial corner (bottom right corner).</param>
        /// <param name="X3">X coordinate for fourth initial corner (bottom left corner).</param>
        /// <param name="Y3">Y coordinate for fourth initial corner (bottom left corner).</param>
        /// <returns>New UVPoint holding the image coordinates and the mapped screen coordinates.</returns>
        private UVPoint transformPoint(UVPoint UVPoint,
                                           double X0,
                                           double Y0,
                                           double X1,
                                           double Y1,
                                           double X2,
                                           double Y2,
                                           double X3,
                                           double Y3)
        {
            UVPoint newPoint = new UVPoint(UVPoint.X, UVPoint.Y, UVPoint.SX, UVPoint.SY);

            // calculate the delta coordinates for each side, e.g. bottom end
            // points minus top end points.
            double width = _SourceWidth;
            double height = _SourceHeight;
            double dX = X3 - X0;
            double dY = Y3 - Y0;
            double dS = X2 - X1;
            double dT = Y2 - Y1;

            // Fractions run 0 to 1 across the image; zero width or height gives NaN.
            double I1 = (UVPoint.X - _XMin)/ width;
            double I2 = (UVPoint.Y - _YMin) / height;

            double dU1 = X0 + I2 * dX;
            double dV1 = Y0 + I2 * dY;

            newPoint.SX = dU1 + I1 * ((X1 + I2 * dS) - dU1);
            newPoint.SY = dV1 + I1 * ((Y1 + I2 * dT) - dV1);

            // return the mapped point
            return newPoint;
        }
    }
}
