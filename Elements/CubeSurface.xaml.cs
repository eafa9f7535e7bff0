/*
 * Draws a rotatable box on a canvas with plain 2D polygons. CreateVertices places eight corners at
 * plus or minus the half-sizes, and CreateFaces joins them into six colored quads.
 * SetCubeByRotateAngles rotates every vertex, projects it with perspective onto the canvas, culls
 * faces turned away and redraws the rest. Every angle, size and color setter ends in that redraw,
 * so the canvas follows the last change. The constructor order matters, because vertices and
 * FacesLocations slots must exist before the first redraw, and FacesLocations is refreshed in
 * place on each redraw.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Elements.Core;

namespace Elements
{
    /// <summary>
    /// Interaction logic for CubeSurface.xaml
    /// </summary>
    public partial class CubeSurface : UserControl
    {
        /// <summary>
        /// Rotation in radians used by the projection; derived from the integer angles at the start
        /// of SetCubeByRotateAngles.
        /// </summary>
        private double _xRotation = 0.0;
        private double _yRotation = 0.0;
        private double _zRotation = 0.0;
        /// <summary>
        /// Whole degrees, kept in the range 0 to 359 by the angle setters.
        /// </summary>
        private int _angleX = 0;
        private int _angleY = 0;
        private int _angleZ = 0;
        /// <summary>
        /// Half-extents per axis: CreateVertices puts corners at minus and plus these values, so a
        /// size of 150 gives an edge 300 units long before projection.
        /// </summary>
        private double CubeXSize;
        private double CubeYSize;
        private double CubeZSize;
        /// <summary>
        /// One entry per FaceLocation, indexed by its enum value (Front 0 through Bottom 5); each
        /// redraw updates these same objects in place, hidden faces included.
        /// </summary>
        public List<FaceCorners> FacesLocations;

        /// <summary>
        /// Index bits pick each corner's signs: bit 0 gives +X, bit 1 +Y and bit 2 +Z, so index 5
        /// is (+X, -Y, +Z).
        /// </summary>
        private List<Vertex> _vertices;
        /// <summary>
        /// Six quads whose vertex fields are indices into _vertices; rebuilt when colors change
        /// because each face keeps the color it was created with.
        /// </summary>
        private List<FaceSurface> _faces;
        /// <summary>
        /// Per-face fill colors, read only when CreateFaces runs.
        /// </summary>
        private Color front_face_back_color;
        private Color back_face_back_color;
        private Color left_face_back_color;
        private Color right_face_back_color;
        private Color bottom_face_back_color;
        private Color top_face_back_color;

        public CubeSurface()
        {
            InitializeComponent();
            // All sizes are still zero here, so every vertex sits at the origin; the list must
            // exist because set_defaults redraws, and a redraw iterates _vertices.
            CreateVertices();
            // Must precede the first redraw, since SetFaceLocations writes into these six slots by
            // index.
            CreateFacesLocations();
            // Sets the default color, which builds _faces and redraws, then sets each size to 150,
            // and each of those rebuilds the vertices and redraws again.
            set_defaults();
            CreateFaces();
            SetCubeByRotateAngles();
        }

        /// <summary>
        /// The faces are rebuilt because each FaceSurface copies its color when created; the cube
        /// is then redrawn with the new colors.
        /// </summary>
        public void SetFacesBackColor(Color default_color)
        {
            front_face_back_color = default_color;
            back_face_back_color = default_color;
            left_face_back_color = default_color;
            right_face_back_color = default_color;
            bottom_face_back_color = default_color;
            top_face_back_color = default_color;
            CreateFaces();
            SetCubeByRotateAngles();
        }

        /// <summary>
        /// Parameter order is front, back, left, right, bottom, top; the faces are rebuilt and
        /// redrawn as in the one-color overload.
        /// </summary>
        public void SetFacesBackColor(Color front_color, Color back_color, Color left_color, Color right_color, Color bottom_color, Color top_color)
        {
            front_face_back_color = front_color;
            back_face_back_color = back_color;
            left_face_back_color = left_color;
            right_face_back_color = right_color;
            bottom_face_back_color = bottom_color;
            top_face_back_color = top_color;
            CreateFaces();
            SetCubeByRotateAngles();
        }

        /// <summary>
        /// The setter wraps any value into 0..359 before redrawing, e.g. -30 becomes 330 and 725
        /// becomes 5; in SetCubeByRotateAngles this angle drives _yRotation.
        /// </summary>
        public int angleX
        {
            get
            {
                return _angleX;
            }
            set
            {
                int angle = value;
                while (angle < 0)
                {
                    angle += 360;
                }
                while (angle >= 360)
                {
                    angle -= 360;
                }
                _angleX = angle;
                SetCubeByRotateAngles();
            }
        }

        /// <summary>
        /// Wrapped into 0..359 like angleX; this angle drives _xRotation.
        /// </summary>
        public int angleY
        {
            get
            {
                return _angleY;
            }
            set
            {
                int angle = value;
                while (angle < 0)
                {
                    angle += 360;
                }
                while (angle >= 360)
                {
                    angle -= 360;
                }
                _angleY = angle;
                SetCubeByRotateAngles();
            }
        }

        /// <summary>
        /// Wrapped into 0..359 the same way; drives _zRotation, the first rotation applied to each
        /// vertex.
        /// </summary>
        public int angleZ
        {
            get
            {
                return _angleZ;
            }
            set
            {
                int angle = value;
                while (angle < 0)
                {
                    angle += 360;
                }
                while (angle >= 360)
                {
                    angle -= 360;
                }
                _angleZ = angle;
                SetCubeByRotateAngles();
            }
        }

        /// <summary>
        /// Half-extent along X, not a layout width. Setting it rebuilds all eight vertices, because
        /// their coordinates are fixed when created, and redraws; it also feeds the projection's
        /// zoom term.
        /// </summary>
        public int Width
        {
            get
            {
                return (int)CubeXSize;
            }
            set
            {
                CubeXSize = value;
                CreateVertices();
                SetCubeByRotateAngles();
            }
        }

        /// <summary>
        /// Half-extent along Y; setting it rebuilds the vertices and redraws.
        /// </summary>
        public int Height
        {
            get
            {
                return (int)CubeYSize;
            }
            set
            {
                CubeYSize = value;
                CreateVertices();
                SetCubeByRotateAngles();
            }
        }

        /// <summary>
        /// Half-extent along Z; setting it rebuilds the vertices and redraws, but unlike Width it
        /// does not enter the zoom term.
        /// </summary>
        public int Depth
        {
            get
            {
                return (int)CubeZSize;
            }
            set
            {
                CubeZSize = value;
                CreateVertices();
                SetCubeByRotateAngles();
            }
        }

        /// <summary>
        /// Never set below Width, the X half-extent: with Width 150 a request of 100 gives 150. It
        /// does not redraw, so the new projection centre applies at the next SetCubeByRotateAngles.
        /// </summary>
        public double CanvasWidth
        {
            get
            {
                return this.spinningCubeCanvas.Width;
            }
            set
            {
                if (value >= this.Width)
                {
                    this.spinningCubeCanvas.Width = value;
                }
                else
                {
                    spinningCubeCanvas.Width = Width;
                }
            }
        }

        public double CanvasOpacity
        {
            get
            {
                return spinningCubeCanvas.Opacity;
            }
            set
            {
                spinningCubeCanvas.Opacity = value;
            }
        }

        /// <summary>
        /// Same floor rule as CanvasWidth, using the Y half-extent Height.
        /// </summary>
        public double CanvasHeight
        {
            get
            {
                return spinningCubeCanvas.Height;
            }
            set
            {
                if (value >= Height)
                {
                    spinningCubeCanvas.Height = value;
                }
                else
                {
                    spinningCubeCanvas.Height = Height;
                }
            }
        }

        public Brush CanvasBackground
        {
            get
            {
                return spinningCubeCanvas.Background;
            }
            set
            {
                spinningCubeCanvas.Background = value;
            }
        }

        /// <summary>
        /// The color call must come first because it creates _faces, which the redraws triggered by
        /// the size setters iterate.
        /// </summary>
        private void set_defaults()
        {
            SetFacesBackColor(Color.FromArgb(255, 12, 70, 99));
            Width = 150;
            Height = 150;
            Depth = 150;
        }

        /// <summary>
        /// Each face lists four vertex indices in order, and that order fixes the sign of the cross
        /// product used for culling, so swapping two indices flips when the face shows. Left uses
        /// the -X corners, Right +X, Top -Y, Bottom +Y, Front -Z and Back +Z.
        /// </summary>
        private void CreateFaces()
        {
            FaceSurface face1 = new FaceSurface();
            face1.VertexA = 3;
            face1.VertexB = 1;
            face1.VertexC = 0;
            face1.VertexD = 2;
            face1.Location = FaceLocation.Front;
            face1.BackgroundColor = front_face_back_color;
            FaceSurface face2 = new FaceSurface();
            face2.VertexA = 4;
            face2.VertexB = 5;
            face2.VertexC = 7;
            face2.VertexD = 6;
            face2.Location = FaceLocation.Back;
            face2.BackgroundColor = back_face_back_color;
            FaceSurface face3 = new FaceSurface();
            face3.VertexA = 0;
            face3.VertexB = 4;
            face3.VertexC = 6;
            face3.VertexD = 2;
            face3.Location = FaceLocation.Left;
            face3.BackgroundColor = left_face_back_color;
            FaceSurface face4 = new FaceSurface();
            face4.VertexA = 7;
            face4.VertexB = 5;
            face4.VertexC = 1;
            face4.VertexD = 3;
            face4.Location = FaceLocation.Right;
            face4.BackgroundColor = right_face_back_color;
            FaceSurface face5 = new FaceSurface();
            face5.VertexA = 5;
            face5.VertexB = 4;
            face5.VertexC = 0;
            face5.VertexD = 1;
            face5.Location = FaceLocation.Top;
            face5.BackgroundColor = top_face_back_color;
            FaceSurface face6 = new FaceSurface();
            face6.VertexA = 2;
            face6.VertexB = 6;
            face6.VertexC = 7;
            face6.VertexD = 3;
            face6.Location = FaceLocation.Bottom;
            face6.BackgroundColor = bottom_face_back_color;
            // List order sets the order polygons are added to the canvas; the FacesLocations slot
            // comes from each face's Location, not from this position.
            _faces = new List<FaceSurface>()
        {
            face1,
            face4,
            face2,
            face3,
            face5,
            face6,
        };
        }

        /// <summary>
        /// Creates the six FaceCorners objects once; redraws only overwrite their fields, so
        /// references a caller holds stay current.
        /// </summary>
        private void CreateFacesLocations()
        {
            FaceCorners face_corners_0 = new FaceCorners();
            FaceCorners face_corners_1 = new FaceCorners();
            FaceCorners face_corners_2 = new FaceCorners();
            FaceCorners face_corners_3 = new FaceCorners();
            FaceCorners face_corners_4 = new FaceCorners();
            FaceCorners face_corners_5 = new FaceCorners();
            FacesLocations = new List<FaceCorners>()
        {
            face_corners_0,
            face_corners_1,
            face_corners_2,
            face_corners_3,
            face_corners_4,
            face_corners_5,
        };
        }

        /// <summary>
        /// Copies one face's projected corners into its slot, naming them by screen position.
        /// Front, Right and Bottom map C, B, A, D to left-top, right-top, right-bottom and
        /// left-bottom, while Back, Left and Top map B, A, D, C because their vertex order runs the
        /// other way. For Front at zero angles C is (-75,-75) and A is (75,75) from the centre,
        /// matching top-left and bottom-right with screen Y growing downward.
        /// </summary>
        private void SetFaceLocations(FaceLocation location, Vertex vertexA, Vertex vertexB, Vertex vertexC, Vertex vertexD, Boolean isVisible)
        {
            switch (location)
            {
                case FaceLocation.Front:
                    FacesLocations[(int)location].LeftTopCorner.X = vertexC.TranslatedX;
                    FacesLocations[(int)location].LeftTopCorner.Y = vertexC.TranslatedY;
                    FacesLocations[(int)location].RightTopCorner.X = vertexB.TranslatedX;
                    FacesLocations[(int)location].RightTopCorner.Y = vertexB.TranslatedY;
                    FacesLocations[(int)location].RightBottomCorner.X = vertexA.TranslatedX;
                    FacesLocations[(int)location].RightBottomCorner.Y = vertexA.TranslatedY;
                    FacesLocations[(int)location].LeftBottomCorner.X = vertexD.TranslatedX;
                    FacesLocations[(int)location].LeftBottomCorner.Y = vertexD.TranslatedY;
                    // Visibility is stored for culled faces too, so their slot reports them as
                    // hidden.
                    FacesLocations[(int)location].IsVisible = isVisible;
                    break;
                case FaceLocation.Right:
                    FacesLocations[(int)location].LeftTopCorner.X = vertexC.TranslatedX;
                    FacesLocations[(int)location].LeftTopCorner.Y = vertexC.TranslatedY;
                    FacesLocations[(int)location].RightTopCorner.X = vertexB.TranslatedX;
                    FacesLocations[(int)location].RightTopCorner.Y = vertexB.TranslatedY;
                    FacesLocations[(int)location].RightBottomCorner.X = vertexA.TranslatedX;
                    FacesLocations[(int)location].RightBottomCorner.Y = vertexA.TranslatedY;
                    FacesLocations[(int)location].LeftBottomCorner.X = vertexD.TranslatedX;
                    FacesLocations[(int)location].LeftBottomCorner.Y = vertexD.TranslatedY;
                    FacesLocations[(int)location].IsVisible = isVisible;
                    break;
                case FaceLocation.Back:
                    FacesLocations[(int)location].LeftTopCorner.X = vertexB.TranslatedX;
                    FacesLocations[(int)location].LeftTopCorner.Y = vertexB.TranslatedY;
                    FacesLocations[(int)location].RightTopCorner.X = vertexA.TranslatedX;
                    FacesLocations[(int)location].RightTopCorner.Y = vertexA.TranslatedY;
                    FacesLocations[(int)location].RightBottomCorner.X = vertexD.TranslatedX;
                    FacesLocations[(int)location].RightBottomCorner.Y = vertexD.TranslatedY;
                    FacesLocations[(int)location].LeftBottomCorner.X = vertexC.TranslatedX;
                    FacesLocations[(int)location].LeftBottomCorner.Y = vertexC.TranslatedY;
                    FacesLocations[(int)location].IsVisible = isVisible;
                    break;
                case FaceLocation.Left:
                    FacesLocations[(int)location].LeftTopCorner.X = vertexB.TranslatedX;
                    FacesLocations[(int)location].LeftTopCorner.Y = vertexB.TranslatedY;
                    FacesLocations[(int)location].RightTopCorner.X = vertexA.TranslatedX;
                    FacesLocations[(int)location].RightTopCorner.Y = vertexA.TranslatedY;
                    FacesLocations[(int)location].RightBottomCorner.X = vertexD.TranslatedX;
                    FacesLocations[(int)location].RightBottomCorner.Y = vertexD.TranslatedY;
                    FacesLocations[(int)location].LeftBottomCorner.X = vertexC.TranslatedX;
                    FacesLocations[(int)location].LeftBottomCorner.Y = vertexC.TranslatedY;
                    FacesLocations[(int)location].IsVisible = isVisible;
                    break;
                case FaceLocation.Top:
                    FacesLocations[(int)location].LeftTopCorner.X = vertexB.TranslatedX;
                    FacesLocations[(int)location].LeftTopCorner.Y = vertexB.TranslatedY;
                    FacesLocations[(int)location].RightTopCorner.X = vertexA.TranslatedX;
                    FacesLocations[(int)location].RightTopCorner.Y = vertexA.TranslatedY;
                    FacesLocations[(int)location].RightBottomCorner.X = vertexD.TranslatedX;
                    FacesLocations[(int)location].RightBottomCorner.Y = vertexD.TranslatedY;
                    FacesLocations[(int)location].LeftBottomCorner.X = vertexC.TranslatedX;
                    FacesLocations[(int)location].LeftBottomCorner.Y = vertexC.TranslatedY;
                    FacesLocations[(int)location].IsVisible = isVisible;
                    break;
                case FaceLocation.Bottom:
                    FacesLocations[(int)location].LeftTopCorner.X = vertexC.TranslatedX;
                    FacesLocations[(int)location].LeftTopCorner.Y = vertexC.TranslatedY;
                    FacesLocations[(int)location].RightTopCorner.X = vertexB.TranslatedX;
                    FacesLocations[(int)location].RightTopCorner.Y = vertexB.TranslatedY;
                    FacesLocations[(int)location].RightBottomCorner.X = vertexA.TranslatedX;
                    FacesLocations[(int)location].RightBottomCorner.Y = vertexA.TranslatedY;
                    FacesLocations[(int)location].LeftBottomCorner.X = vertexD.TranslatedX;
                    FacesLocations[(int)location].LeftBottomCorner.Y = vertexD.TranslatedY;
                    FacesLocations[(int)location].IsVisible = isVisible;
                    break;
            }

        }

        /// <summary>
        /// Every state change ends here: it rotates, projects, culls and rebuilds the canvas
        /// children.
        /// </summary>
        private void SetCubeByRotateAngles()
        {
            double nx;
            double ny;
            double nz;

            // 0.0175 approximates pi/180 to turn degrees into radians; angleX drives _yRotation
            // and angleY drives _xRotation.
            _yRotation = this._angleX * 0.0175;
            _xRotation = this._angleY * 0.0175;
            _zRotation = this._angleZ * 0.0175;

            // A point at rotated depth z is scaled by offset/(z + zoom). With CubeXSize 150, zoom
            // is 710, so a corner at z = -150 is scaled by 280/560 = 0.5 and one at z = +150 by
            // 280/860, about 0.33; negative z draws larger.
            const double offset = 280;
            double zoom = offset * 2.0 + CubeXSize;

            // The projection centre is taken from the canvas size at redraw time, truncated to
            // whole units.
            int cX = (int)(spinningCubeCanvas.Width / 2.0);
            int cY = (int)(spinningCubeCanvas.Height / 2.0);

            foreach (Vertex vertex in _vertices)
            {
                // Rotation about Z. At angle 0 it gives nx = Y and ny = X, and the next two
                // rotations at angle 0 map these back, so all-zero angles leave each vertex
                // unchanged.
                nx = (vertex.X * Math.Sin(_zRotation)) + (vertex.Y * Math.Cos(_zRotation));
                ny = (vertex.X * Math.Cos(_zRotation)) - (vertex.Y * Math.Sin(_zRotation));
                // Rotation by _yRotation, mixing Z with ny.
                vertex.RotatedX = (vertex.Z * Math.Sin(_yRotation)) + (ny * Math.Cos(_yRotation));
                nz = (vertex.Z * Math.Cos(_yRotation)) - (ny * Math.Sin(_yRotation));
                // Rotation by _xRotation, mixing nx with nz.
                vertex.RotatedZ = (nx * Math.Sin(_xRotation)) + (nz * Math.Cos(_xRotation));
                vertex.RotatedY = (nx * Math.Cos(_xRotation)) - (nz * Math.Sin(_xRotation));
                // The int cast truncates toward zero before the centre is added: 150 * 280 / 860 =
                // 48.8 becomes 48.
                vertex.TranslatedX = (int)(vertex.RotatedX * offset / (vertex.RotatedZ + zoom)) + cX;
                vertex.TranslatedY = (int)(vertex.RotatedY * offset / (vertex.RotatedZ + zoom)) + cY;
            }

            // The canvas is rebuilt from scratch on each redraw, and only visible faces get a
            // polygon.
            spinningCubeCanvas.Children.Clear();

            foreach (FaceSurface face in _faces)
            {
                Vertex vertexA = _vertices[face.VertexA];
                Vertex vertexB = _vertices[face.VertexB];
                Vertex vertexC = _vertices[face.VertexC];
                Vertex vertexD = _vertices[face.VertexD];
                // Z component of the 2D cross product of B-A and C-A; a negative value means the
                // quad faces the viewer. At zero angles and centre 0, Front has A(75,75),
                // B(75,-75), C(-75,-75), so perp = 0*(-150) - (-150)*(-150) = -22500 and it shows.
                // Back has A(-48,-48), B(48,-48), C(48,48), so perp = 96*96 = 9216 and it is
                // culled.
                double perp = (vertexB.TranslatedX - vertexA.TranslatedX) * (vertexC.TranslatedY - vertexA.TranslatedY) - (vertexC.TranslatedX - vertexA.TranslatedX) * (vertexB.TranslatedY - vertexA.TranslatedY);
                Boolean show = perp < 0;
                // Runs before the visibility check, so hidden faces also get updated corners.
                SetFaceLocations(face.Location, vertexA, vertexB, vertexC, vertexD, show);
                if (!show)
                {
                    continue;
                }
                Polygon polygon = new Polygon();
                PointCollection points = new PointCollection();
                points.Add(new Point(vertexA.TranslatedX, vertexA.TranslatedY));
                points.Add(new Point(vertexB.TranslatedX, vertexB.TranslatedY));
                points.Add(new Point(vertexC.TranslatedX, vertexC.TranslatedY));
                points.Add(new Point(vertexD.TranslatedX, vertexD.TranslatedY));
                polygon.Points = points;
                // A new brush per visible face on every redraw, built from the color copied into
                // that face.
                polygon.Fill = new SolidColorBrush(face.BackgroundColor);

                spinningCubeCanvas.Children.Add(polygon);
            }
        }

        /// <summary>
        /// Replaces the whole vertex list; the faces keep working because they hold indices, not
        /// Vertex references.
        /// </summary>
        private void CreateVertices()
        {
            Vertex vertex1 = new Vertex();
            vertex1.X = -CubeXSize;
            vertex1.Y = -CubeYSize;
            vertex1.Z = -CubeZSize;
            vertex1.Location = VertexLocation.v1;
            Vertex vertex2 = new Vertex();
            vertex2.X = CubeXSize;
            vertex2.Y = -CubeYSize;
            vertex2.Z = -CubeZSize;
            vertex2.Location = VertexLocation.v2;
            Vertex vertex3 = new Vertex();
            vertex3.X = -CubeXSize;
            vertex3.Y = CubeYSize;
            vertex3.Z = -CubeZSize;
            vertex3.Location = VertexLocation.v3;
            Vertex vertex4 = new Vertex();
            vertex4.X = CubeXSize;
            vertex4.Y = CubeYSize;
            vertex4.Z = -CubeZSize;
            vertex4.Location = VertexLocation.v4;
            Vertex vertex5 = new Vertex();
            vertex5.X = -CubeXSize;
            vertex5.Y = -CubeYSize;
            vertex5.Z = CubeZSize;
            vertex5.Location = VertexLocation.v5;
            Vertex vertex6 = new Vertex();
            vertex6.X = CubeXSize;
            vertex6.Y = -CubeYSize;
            vertex6.Z = CubeZSize;
            vertex6.Location = VertexLocation.v6;
            Vertex vertex7 = new Vertex();
            vertex7.X = -CubeXSize;
            vertex7.Y = CubeYSize;
            vertex7.Z = CubeZSize;
            vertex7.Location = VertexLocation.v7;
            Vertex vertex8 = new Vertex();
            vertex8.X = CubeXSize;
            vertex8.Y = CubeYSize;
            vertex8.Z = CubeZSize;
            vertex8.Location = VertexLocation.v8;
            _vertices = new List<Vertex>()
        {
            vertex1,
            vertex2,
            vertex3,
            vertex4,
            vertex5,
            vertex6,
            vertex7,
            vertex8,
        };

        }
    }

}
