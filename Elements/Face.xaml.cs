/*
 * Draws one image warped onto any four corner points inside its own canvas. The constructor stores
 * the canvas size, image size, image URI and location, then builds a DistortImage that copies
 * those values, so that step must come last. Later property changes reach the warp only through
 * another CreateDistortImage call. MakeDistortion clears the canvas and hands the corners to that
 * DistortImage, which adds textured triangles to the canvas.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Elements.Core;

namespace Elements
{
    public partial class Face : UserControl
    {
        #region Properties
        public double CanvasWidth
        {
            get { return FaceCanvas.Width; }
            set
            {
                // Zero, negative or NaN values are skipped, leaving both the canvas width and the
                // width passed to DistortImage unchanged.
                if (value > 0)
                {
                    FaceCanvas.Width = value;
                    _supportedWidth = value;
                }
            }
        }
        public double CanvasHeight
        {
            get { return FaceCanvas.Height; }
            set
            {
                if (value > 0)
                {
                    FaceCanvas.Height = value;
                    _supportedHeight = value;
                }
            }
        }
        /// <summary>
        /// A null value makes the Uri constructor throw; the getter fails until a value has been
        /// set.
        /// </summary>
        public string ImageURL { set { _imageUri = new Uri(value, UriKind.RelativeOrAbsolute); } get { return _imageUri.OriginalString; } }
        public int ImageWidth { get { return _originalImageWidth; } set { _originalImageWidth = value; } }
        public int ImageHeight { get { return _originalImageHeight; } set { _originalImageHeight = value; } }
        public FaceLocation Location { get { return _location; } set { _location = value; } }
        #endregion Properties

        #region Private fields
        private int _originalImageWidth = 0;
        private int _originalImageHeight = 0;
        private double _supportedWidth = 0;
        private double _supportedHeight = 0;
        private Uri _imageUri;
        private BitmapImage _faceBitmap;

        /// <summary>
        /// Two segments give a 2 by 2 grid of four cells, each drawn as up to two triangles; a 300
        /// pixel image gives 150 pixel cells.
        /// </summary>
        private int _segments = 2;
        /// <summary>
        /// Becomes DistortImage's polygon overlap, a distance in screen pixels.
        /// </summary>
        private double _overlap = 1.0085;
        private DistortImage _distortImage;

        public FaceLocation _location;
        #endregion Private fields

        public Face(double canvasWidth, double canvasHeight, int imageWidth, int imageHeight, string imageURL, FaceLocation location)
        {
            InitializeComponent();
            CanvasWidth = canvasWidth;
            CanvasHeight = canvasHeight;
            ImageWidth = imageWidth;
            ImageHeight = imageHeight;
            ImageURL = imageURL;
            Location = location;
            CreateDistortImage();
        }

        #region Face public Methods
        public void CreateDistortImage()
        {
            _distortImage = new DistortImage(_originalImageWidth,
                                                    _originalImageHeight,
                                                    _segments,
                                                    _overlap,
                                                    FaceCanvas,
                                                    _supportedWidth,
                                                    _supportedHeight,
                                                    _imageUri,
                                                    true,
                                                    _faceBitmap);

        }
        public void MakeDistortion(Point LeftTopCorner, Point RightTopCorner, Point RightBottomCorner, Point LeftBottomCorner)
        {
            // Clearing first removes an earlier call's triangles, since DistortImage only adds
            // children; the final true selects the textured brush for each triangle.
            FaceCanvas.Children.Clear();

            _distortImage.setTransform(LeftTopCorner.X, LeftTopCorner.Y, RightTopCorner.X, RightTopCorner.Y, RightBottomCorner.X, RightBottomCorner.Y, LeftBottomCorner.X, LeftBottomCorner.Y,true);
        }
        #endregion Face Methods
    }
}
