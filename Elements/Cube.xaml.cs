/*
 * Shows a box as six image-covered faces drawn in 2D. A CubeSurface child holds the angles, box
 * sizes, canvas settings and the corner points for each face; this control forwards values to it
 * and then rebuilds every face from its results. A rebuild clears the face layer, creates a new
 * Face per side with a square image size, warps it onto that side's four corners, and adds only
 * the sides marked visible. Canvas properties update the surface and the main canvas without a
 * rebuild, so a new canvas size reaches the faces only at the next rebuild.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Elements.Core;

namespace Elements
{
    public partial class Cube : UserControl
    {
        /// <summary>
        /// Created in the constructor and added to the surface canvas; every angle, size and canvas
        /// property reads and writes through it.
        /// </summary>
        private CubeSurface cs;
        
        //Faces of the cube
        private Face FaceFront, FaceBack, FaceLeft, FaceRight, FaceTop, FaceBottom;
        /// <summary>
        /// Image paths for the six faces, set to the same blank image by set_defaults and passed to
        /// each new Face as its image URL.
        /// </summary>
        private string _frontImage, _backImage, _leftImage, _rightImage, _bottomImage, _topImage;
        /// <summary>
        /// Source image sizes used only to pick each face's square image size; they start at zero,
        /// so faces built before SetFacesImages get zero image sizes.
        /// </summary>
        private int _actualWidth, _actualHeight, _actualDepth;

        /// <summary>
        /// Every angle or size setter rebuilds all six faces, so RotateCube or SetCubeDimensions
        /// triggers three full rebuilds, one per axis.
        /// </summary>
        public int AngleX
        {
            get { return cs.angleX; }
            set 
            { 
                cs.angleX = value;
                SetImagesToFaces();
            }
        }
        public int AngleY
        {
            get { return cs.angleY; }
            set
            {
                cs.angleY = value;
                SetImagesToFaces();
            }
        }
        public int AngleZ
        {
            get { return cs.angleZ; }
            set
            {
                cs.angleZ = value;
                SetImagesToFaces();
            }
        }
        /// <summary>
        /// This hides UserControl.Width for callers that go through Cube, and is private, so box
        /// width can only be set through SetCubeDimensions.
        /// </summary>
        private int Width
        {
            get { return cs.Width; }
            set
            {
                cs.Width = value;
                SetImagesToFaces();
            }
        }
        public int Height
        {
            get { return cs.Height; }
            set
            {
                cs.Height = value;
                SetImagesToFaces();
            }
        }
        public int Depth
        {
            get { return cs.Depth; }
            set
            {
                cs.Depth = value;
                SetImagesToFaces();
            }
        }
        public int ActualWidth
        {
            get { return _actualWidth; }
            set
            {
                _actualWidth = value;
                SetImagesToFaces();
            }
        }
        public int ActualHeight
        {
            get { return _actualHeight; }
            set
            {
                _actualHeight = value;
                SetImagesToFaces();
            }
        }
        public int ActualDepth
        {
            get { return _actualDepth; }
            set
            {
                _actualDepth = value;
                SetImagesToFaces();
            }
        }

        /// <summary>
        /// Faces take their canvas size from the main canvas, so this change shows only after the
        /// next rebuild.
        /// </summary>
        public double CanvasWidth
        {
            get { return cs.CanvasWidth; }
            set
            {
                cs.CanvasWidth = value;
                MainCubeCanvas.Width = value;
            }
        }
        public double CanvasHeight
        {
            get { return cs.CanvasHeight; }
            set
            {
                cs.CanvasHeight = value;
                MainCubeCanvas.Height = value;
            }
        }
        public Brush CanvasBackground
        {
            get { return cs.CanvasBackground; }
            set
            {
                cs.CanvasBackground = value;
                MainCubeCanvas.Background = value;
            }
        }
        public double CanvasOpacity
        {
            get { return cs.CanvasOpacity; }
            set
            {
                cs.CanvasOpacity = value;
                MainCubeCanvas.Opacity = value;
            }
        }

        /// <summary>
        /// Each image setter rebuilds all faces at once, so setting the six paths one by one causes
        /// six rebuilds.
        /// </summary>
        public string FrontImage { get { return _frontImage; } set { _frontImage = value; SetImagesToFaces(); } }
        public string BackImage { get { return _backImage; } set { _backImage = value; SetImagesToFaces(); } }
        public string LeftImage { get { return _leftImage; } set { _leftImage = value; SetImagesToFaces(); } }
        public string RightImage { get { return _rightImage; } set { _rightImage = value; SetImagesToFaces(); } }
        public string BottomImage { get { return _bottomImage; } set { _bottomImage = value; SetImagesToFaces(); } }
        public string TopImage { get { return _topImage; } set { _topImage = value; SetImagesToFaces(); } }

        public Cube()
        {
            // Must run first so the named canvases exist before the surface is added to one of
            // them.
            this.InitializeComponent();
            
            //Creates a Cube canvas
            cs = new CubeSurface();
            SurfaceCanvas.Children.Add(cs);
            
            // Writes the fields directly, so no rebuild happens during construction.
            set_defaults();
        }

        /// <summary>
        /// The first rebuild sees the new X angle with the old Y and Z angles; only the last one
        /// reflects all three.
        /// </summary>
        public void RotateCube(int x, int y, int z)
        {
            this.AngleX = x;
            this.AngleY = y;
            this.AngleZ = z;
        }

        /// <summary>
        /// Passes the color to the surface only; faces are not rebuilt here.
        /// </summary>
        public void SetFacesBackColor(Color default_color)
        {
            cs.SetFacesBackColor(default_color);
        }

        public void SetFacesBackColor(Color front_color, Color back_color, Color left_color, Color right_color, Color bottom_color, Color top_color)
        {
            cs.SetFacesBackColor(front_color, back_color, left_color, right_color, bottom_color, top_color);
        }

        /// <summary>
        /// The six image setters each rebuild using the previous image sizes; the sizes are then
        /// written to fields to skip three more rebuilds, and the final call builds with all new
        /// values.
        /// </summary>
        public void SetFacesImages(string frontImg, string backImg, string leftImg, string rightImg, string bottomImg, string topImg, int actualWidth, int actualHeight, int actualDepth)
        {
            this.FrontImage = frontImg;
            this.BackImage = backImg;
            this.LeftImage = leftImg;
            this.RightImage = rightImg;
            this.BottomImage = bottomImg;
            this.TopImage = topImg;

            this._actualWidth = actualWidth;
            this._actualHeight = actualHeight;
            this._actualDepth = actualDepth;

            this.SetImagesToFaces();
        }

        /// <summary>
        /// Only the last rebuild sees all three new sizes; the first has the new width with the old
        /// height and depth.
        /// </summary>
        public void SetCubeDimensions(int _width, int _height, int _depth)
        {
            this.Width = _width;
            this.Height = _height;
            this.Depth = _depth;
        }

        private void set_defaults()
        {
            _frontImage = "_blank.png";
            _backImage = "_blank.png";
            _leftImage = "_blank.png";
            _rightImage = "_blank.png";
            _bottomImage = "_blank.png";
            _topImage = "_blank.png";
        }

        private void SetImagesToFaces()
        {
            int w_h_maximum, w_d_maximum, h_d_maximum;
            // These take the larger of each pair, so every face image is square;
            // width 300 and height 200 give 300 by 300 for front and back.
            w_h_maximum = (ActualWidth <= ActualHeight) ? ActualHeight : ActualWidth;
            // Left and right use height against depth, and top and bottom use width against depth;
            // with width 300, height 200 and depth 100 that gives 200 for the sides and 300 for
            // top and bottom.
            w_d_maximum = (ActualWidth <= ActualDepth) ? ActualDepth : ActualWidth;
            h_d_maximum = (ActualHeight <= ActualDepth) ? ActualDepth : ActualHeight;

            // Removes the previous faces so a rebuild does not stack new faces on old ones.
            FacesCanvas.Children.Clear();

            // Front reads index 0, right 1, back 2, left 3, top 4 and bottom 5. Corners go in
            // left-top, right-top, right-bottom, left-bottom order, which DistortImage maps to the
            // image's top-left, top-right, bottom-right and bottom-left.
            FaceFront = new Face(MainCubeCanvas.Width, MainCubeCanvas.Height, w_h_maximum, w_h_maximum, FrontImage, FaceLocation.Front);
            FaceFront.MakeDistortion(cs.FacesLocations[0].LeftTopCorner, cs.FacesLocations[0].RightTopCorner, cs.FacesLocations[0].RightBottomCorner, cs.FacesLocations[0].LeftBottomCorner);
            // Every face is created and warped, but only visible ones are added; later additions
            // draw over earlier ones, in the order front, back, left, right, top, bottom.
            if (cs.FacesLocations[0].IsVisible)
                FacesCanvas.Children.Add(FaceFront);

            FaceBack = new Face(MainCubeCanvas.Width, MainCubeCanvas.Height, w_h_maximum, w_h_maximum, BackImage, FaceLocation.Back);
            FaceBack.MakeDistortion(cs.FacesLocations[2].LeftTopCorner, cs.FacesLocations[2].RightTopCorner, cs.FacesLocations[2].RightBottomCorner, cs.FacesLocations[2].LeftBottomCorner);
            if (cs.FacesLocations[2].IsVisible)
                FacesCanvas.Children.Add(FaceBack);

            FaceLeft = new Face(MainCubeCanvas.Width, MainCubeCanvas.Height, h_d_maximum, h_d_maximum, LeftImage, FaceLocation.Left);
            FaceLeft.MakeDistortion(cs.FacesLocations[3].LeftTopCorner, cs.FacesLocations[3].RightTopCorner, cs.FacesLocations[3].RightBottomCorner, cs.FacesLocations[3].LeftBottomCorner);
            if (cs.FacesLocations[3].IsVisible)
                FacesCanvas.Children.Add(FaceLeft);

            FaceRight = new Face(MainCubeCanvas.Width, MainCubeCanvas.Height, h_d_maximum, h_d_maximum, RightImage, FaceLocation.Right);
            FaceRight.MakeDistortion(cs.FacesLocations[1].LeftTopCorner, cs.FacesLocations[1].RightTopCorner, cs.FacesLocations[1].RightBottomCorner, cs.FacesLocations[1].LeftBottomCorner);
            if (cs.FacesLocations[1].IsVisible)
                FacesCanvas.Children.Add(FaceRight);

            FaceTop = new Face(MainCubeCanvas.Width, MainCubeCanvas.Height, w_d_maximum, w_d_maximum, TopImage, FaceLocation.Top);
            FaceTop.MakeDistortion(cs.FacesLocations[4].LeftTopCorner, cs.FacesLocations[4].RightTopCorner, cs.FacesLocations[4].RightBottomCorner, cs.FacesLocations[4].LeftBottomCorner);
            if (cs.FacesLocations[4].IsVisible)
                FacesCanvas.Children.Add(FaceTop);

            FaceBottom = new Face(MainCubeCanvas.Width, MainCubeCanvas.Height, w_d_maximum, w_d_maximum, BottomImage, FaceLocation.Bottom);
            FaceBottom.MakeDistortion(cs.FacesLocations[5].LeftTopCorner, cs.FacesLocations[5].RightTopCorner, cs.FacesLocations[5].RightBottomCorner, cs.FacesLocations[5].LeftBottomCorner);
            if (cs.FacesLocations[5].IsVisible)
                FacesCanvas.Children.Add(FaceBottom);
        }
    }
}
