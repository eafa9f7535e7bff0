/*
 * Tests the cube drawing code by building surfaces, faces and cubes directly and inspecting the
 * visual tree they produce. The Visuals helpers walk that tree to find the polygons, faces and
 * surface under an element, and read back the picture a polygon is filled with. The tests check
 * visibility and corner positions per angle, angle wrapping, the minimum canvas size, the triangle
 * warp of a face, which faces a rotated cube shows, and that cube state stays separate between
 * instances.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Elements;
using Elements.Core;
using Silverlight;
using Xunit;

// The page's step counter, the started timers, the mouse capture and Application.Current are
// static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CubeDemo.Tests
{
    internal static class Visuals
    {
        /// <summary>
        /// Walks the tree depth first through Plugin.Children and collects every descendant of type
        /// T, each parent before its own children. The element passed in is not included.
        /// </summary>
        public static List<T> Below<T>(UIElement element) where T : UIElement
        {
            var found = new List<T>();
            foreach (UIElement child in Plugin.Children(element))
            {
                if (child is T match)
                    found.Add(match);
                found.AddRange(Below<T>(child));
            }
            return found;
        }

        /// <summary>
        /// Single throws unless exactly one CubeSurface sits anywhere under the cube.
        /// </summary>
        public static CubeSurface SurfaceOf(Cube cube) { return Below<CubeSurface>(cube).Single(); }

        /// <summary>
        /// The cast chain throws if the fill is not an ImageBrush holding a BitmapImage.
        /// </summary>
        public static string PictureOf(Polygon polygon) { return ((BitmapImage)((ImageBrush)polygon.Fill).ImageSource).UriSource.OriginalString; }
    }

    public class ElementsTests
    {
        private static CubeSurface Surface400()
        {
            var surface = new CubeSurface();
            surface.CanvasWidth = 400;
            surface.CanvasHeight = 400;
            // This angle is set after both sizes so that the drawn state the tests inspect is
            // built for the 400 by 400 canvas.
            surface.angleX = 0;
            return surface;
        }

        [Fact]
        public void SurfaceAtAngleZeroDrawsItsFrontFaceAloneWhereThePerspectivePutsIt()
        {
            CubeSurface surface = Surface400();

            Assert.Single(Visuals.Below<Polygon>(surface));
            FaceCorners front = surface.FacesLocations[(int)FaceLocation.Front];
            Assert.Equal(new[] { true, false, false, false, false, false }, surface.FacesLocations.Select(face => face.IsVisible));
            // These corners put a 150-wide square in the middle of the 400 canvas: (400 - 150) / 2
            // = 125 and 125 + 150 = 275.
            Assert.Equal(new Point(125, 125), front.LeftTopCorner);
            Assert.Equal(new Point(275, 125), front.RightTopCorner);
            Assert.Equal(new Point(275, 275), front.RightBottomCorner);
            Assert.Equal(new Point(125, 275), front.LeftBottomCorner);
        }

        [Fact]
        public void SurfaceDrawsTheAngleJustSet()
        {
            CubeSurface surface = Surface400();

            // Only the angle changes here, so the switch from the front face to the right face
            // comes from this assignment alone.
            surface.angleX = 90;

            Assert.True(surface.FacesLocations[(int)FaceLocation.Right].IsVisible);
            Assert.False(surface.FacesLocations[(int)FaceLocation.Front].IsVisible);
        }

        [Fact]
        public void SurfaceAnglesWrapIntoOneTurn()
        {
            var surface = new CubeSurface();

            surface.angleX = -30;
            surface.angleY = 725;
            surface.angleZ = 360;

            // Each angle is taken modulo one turn into 0 to 359: -30 becomes 330, 725 - 720 = 5,
            // and 360 becomes 0.
            Assert.Equal(new[] { 330, 5, 0 }, new[] { surface.angleX, surface.angleY, surface.angleZ });
        }

        [Fact]
        public void SurfaceCanvasIsNeverSmallerThanTheBox()
        {
            var surface = new CubeSurface();

            surface.CanvasWidth = 100;
            surface.CanvasHeight = 50;

            // Both sizes are raised to 150, so neither a smaller width nor a smaller height is
            // kept.
            Assert.Equal(150, surface.CanvasWidth);
            Assert.Equal(150, surface.CanvasHeight);
        }

        [Fact]
        public void FaceWarpsItsPictureIntoEightTrianglesAndDrawsNoneOutsideItsCanvas()
        {
            var face = new Face(400, 400, 300, 300, "/images/test.jpg", FaceLocation.Front);

            face.MakeDistortion(new Point(100, 100), new Point(300, 120), new Point(280, 300), new Point(110, 280));
            List<Polygon> triangles = Visuals.Below<Polygon>(face);
            Assert.Equal(8, triangles.Count);
            Assert.All(triangles, triangle => Assert.Equal("/images/test.jpg", Visuals.PictureOf(triangle)));

            // All four corners now lie outside the 400 by 400 canvas, so this second call must
            // leave no triangles at all.
            face.MakeDistortion(new Point(500, 500), new Point(700, 500), new Point(700, 700), new Point(500, 700));
            Assert.Empty(Visuals.Below<Polygon>(face));
        }

        [Fact]
        public void FaceMapsAPictureOntoARectangleOfItsOwnSizePixelForPixel()
        {
            var face = new Face(400, 400, 300, 150, "/images/test.jpg", FaceLocation.Front);

            face.MakeDistortion(new Point(0, 0), new Point(300, 0), new Point(300, 150), new Point(0, 150));

            Assert.All(Visuals.Below<Polygon>(face), triangle =>
            {
                // The first child of the fill's transform group holds the matrix. Its scale of 1
                // on both axes means the 300 by 150 picture lands on the 300 by 150 rectangle
                // without stretching.
                Matrix matrix = ((MatrixTransform)((TransformGroup)triangle.Fill.Transform).Children[0]).Matrix;
                Assert.Equal(new[] { 1.0, 1.0 }, new[] { matrix.M11, matrix.M22 });
            });
        }

        [Fact]
        public void CubeShowsAFaceForEachVisibleSide()
        {
            var cube = new Cube();
            cube.CanvasWidth = 600;
            cube.CanvasHeight = 560;
            cube.SetCubeDimensions(240, 114, 182);
            cube.SetFacesImages("f.jpg", "b.jpg", "l.jpg", "r.jpg", "bo.jpg", "t.jpg", 200, 95, 152);

            cube.RotateCube(30, 20, 0);

            CubeSurface surface = Visuals.SurfaceOf(cube);
            // Casting indexes 0 to 5 to FaceLocation assumes the enum values match the positions
            // in FacesLocations, as the front-face lookups do.
            var visible = Enumerable.Range(0, 6).Where(side => surface.FacesLocations[side].IsVisible).Select(side => (FaceLocation)side);
            Assert.Equal(3, visible.Count());
            Assert.Equal(visible.OrderBy(side => side), Visuals.Below<Face>(cube).Select(face => face.Location).OrderBy(side => side));
        }

        [Fact]
        public void CubeKeepsItsOwnSizeBesideAnotherCube()
        {
            var cube = new Cube();
            cube.SetCubeDimensions(240, 114, 182);
            cube.RotateCube(30, 20, 0);
            CubeSurface surface = Visuals.SurfaceOf(cube);
            Point corner = surface.FacesLocations[(int)FaceLocation.Front].LeftTopCorner;

            // A second cube with other dimensions must not change the first one. Rotating again
            // redraws the first cube so the corner can be compared.
            new Cube().SetCubeDimensions(100, 100, 100);
            cube.RotateCube(30, 20, 0);

            Assert.Equal(corner, surface.FacesLocations[(int)FaceLocation.Front].LeftTopCorner);
        }

        [Fact]
        public void CubeGivesBackTheCanvasBackgroundAndOpacitySet()
        {
            var cube = new Cube();
            var brush = new SolidColorBrush(Color.FromArgb(255, 1, 2, 3));

            cube.CanvasBackground = brush;
            cube.CanvasOpacity = 0.5;

            // Same checks that the very brush object comes back, not an equal copy.
            Assert.Same(brush, cube.CanvasBackground);
            Assert.Equal(0.5, cube.CanvasOpacity);
        }
    }
}
