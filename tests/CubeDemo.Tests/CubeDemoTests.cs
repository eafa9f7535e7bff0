using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Elements;
using Silverlight;
using Xunit;

namespace CubeDemo.Tests
{
    public class CubeDemoTests
    {
        /// <summary>
        /// Kept in a fixed order so AssertShown can compare all three opacities as one sequence.
        /// </summary>
        private static readonly string[] PackageCanvases = { "Syvinix_Canvas", "TV_Box_Canvas", "Serials_Canvas" };

        private readonly Page page;

        public CubeDemoTests()
        {
            var application = new App();
            Plugin.RaiseStartup(application);
            page = (Page)application.RootVisual;
            Plugin.RaiseLoaded(page);
        }

        /// <summary>
        /// A name missing from the page gives null, so a test using it fails on a null reference
        /// rather than with a lookup message.
        /// </summary>
        private T Named<T>(string name) { return (T)page.FindName(name); }

        private void AssertShown(string canvas, string cubeName, string pictures, Color faces, Color background)
        {
            // For Syvinix_Canvas the expected sequence is 1, 0, 0: only the canvas on show is
            // opaque, and the actual sequence reads each canvas's Opacity in the same order.
            Assert.Equal(PackageCanvases.Select(name => name == canvas ? 1.0 : 0.0), PackageCanvases.Select(name => Named<Canvas>(name).Opacity));
            var cube = Named<Cube>(cubeName);
            Assert.Equal(background, ((SolidColorBrush)cube.CanvasBackground).Color);
            Assert.Equal(background, ((SolidColorBrush)Named<Ellipse>("back_ellipse").Fill).Color);
            CubeSurface surface = Visuals.SurfaceOf(cube);
            Assert.All(Visuals.Below<Polygon>(surface), side => Assert.Equal(faces, ((SolidColorBrush)side.Fill).Color));
            Face[] shown = Visuals.Below<Face>(cube).ToArray();
            // Only the faces that the surface marks visible are expected as Face elements under
            // the cube.
            Assert.Equal(surface.FacesLocations.Count(side => side.IsVisible), shown.Length);
            // Each row's prefix is either a folder or a folder plus the start of a file name.
            Assert.All(shown, face => Assert.All(Visuals.Below<Polygon>(face), triangle => Assert.StartsWith(pictures, Visuals.PictureOf(triangle))));
            // Without this check, a page with no triangles would pass the two checks above,
            // because Assert.All holds on an empty set.
            Assert.NotEmpty(shown.SelectMany(face => Visuals.Below<Polygon>(face)));
        }

        [Fact]
        public void StartShowsTheSyvinixPackage()
        {
            // The background 255,178,181,214 is the same colour as 0xFFB2B5D6 in the theory rows
            // below.
            AssertShown("Syvinix_Canvas", "syvinix_cube", "/images/Syvinix/", Color.FromArgb(255, 255, 255, 255), Color.FromArgb(255, 178, 181, 214));
        }

        [Theory]
        [InlineData("sample2_btn", "sample1_btn", "Syvinix_Canvas", "syvinix_cube", "/images/Syvinix/K-", 0xFFFFFFFF, 0xFFB2B5D6)]
        [InlineData("sample1_btn", "sample2_btn", "TV_Box_Canvas", "tv_box_cube", "/images/TV_Box/B-", 0xFFE6CEA0, 0xFFC3A5DC)]
        [InlineData("sample1_btn", "sample3_btn", "Serials_Canvas", "serials_cube", "/images/Serials/S_", 0xFF000000, 0xFFF9B2A1)]
        public void EachPackageButtonShowsItsOwnBox(string before, string button, string canvas, string cube, string pictures, uint faces, uint background)
        {
            // Another package is pressed first, so each row tests a change of package; the
            // sample1_btn row therefore checks switching back to Syvinix, not the state at start.
            Plugin.Click(Named<Button>(before));
            Plugin.Click(Named<Button>(button));

            AssertShown(canvas, cube, pictures, Argb(faces), Argb(background));
        }

        /// <summary>
        /// Splits 0xAARRGGBB from the top byte down: 0xFFE6CEA0 gives A 255, R 230, G 206, B 160.
        /// </summary>
        private static Color Argb(uint argb) { return Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb); }

        [Fact]
        public void SlidersTurnTheTvBox()
        {
            // The page starts on the Syvinix package, yet the test expects the TV box cube to be
            // the one these sliders turn.
            Plugin.Slide(Named<Slider>("xSlider"), 5);
            Plugin.Slide(Named<Slider>("ySlider"), 5);

            var cube = Named<Cube>("tv_box_cube");
            Assert.Equal(350, cube.AngleX);
            Assert.Equal(40, cube.AngleY);
        }

        [Theory]
        [InlineData("left_btn", 357, 0)]
        [InlineData("right_btn", 3, 0)]
        [InlineData("up_btn", 0, 357)]
        [InlineData("down_btn", 0, 3)]
        public void ArrowButtonSpinsTheSerialsBoxOnceWithTheArrowsDisabled(string arrow, int angleX, int angleY)
        {
            string[] arrows = { "left_btn", "right_btn", "up_btn", "down_btn" };

            // All four arrows must be disabled as soon as one is pressed, before any timer runs;
            // RunTimers then ticks until every started timer has stopped, after which the arrows
            // must be enabled again. left_btn leaves AngleX at 357, three degrees back from 0, and
            // right_btn leaves it at 3.
            Plugin.Click(Named<Button>(arrow));
            Assert.All(arrows, name => Assert.False(Named<Button>(name).IsEnabled));
            Plugin.RunTimers();

            var cube = Named<Cube>("serials_cube");
            Assert.Equal(angleX, cube.AngleX);
            Assert.Equal(angleY, cube.AngleY);
            Assert.All(arrows, name => Assert.True(Named<Button>(name).IsEnabled));
        }

        [Fact]
        public void DragTurnsTheSyvinixBoxByItsPixelsWhileThePressLasts()
        {
            var cube = Named<Cube>("syvinix_cube");

            // While the button is held, the pointer moves from 100,100 to 140,105, that is 40
            // pixels right and 5 down. The expected AngleX of 320 is 40 below 360 and AngleY is 5,
            // one degree per pixel. The move to 200,200 comes after the release and must change
            // nothing.
            Plugin.MouseDown(cube, new Point(100, 100));
            Plugin.MouseMove(cube, new Point(130, 110));
            Plugin.MouseMove(cube, new Point(140, 105));
            Plugin.MouseUp(cube, new Point(140, 105));
            Plugin.MouseMove(cube, new Point(200, 200));

            Assert.Equal(320, cube.AngleX);
            Assert.Equal(5, cube.AngleY);
        }

        [Fact]
        public void ExceptionFromAHandlerIsReportedToThePageAndHandled()
        {
            var button = Named<Button>("sample1_btn");
            // This handler is added after the page's own, so it runs last, and its exception
            // reaches Application.UnhandledException through Plugin.
            button.Click += (o, e) => throw new InvalidOperationException("broken \"box\"");
            var script = new StringWriter();
            TextWriter error = Console.Error;
            // HtmlWindow.Eval writes its script to standard error, so this writer captures the
            // script the page sends. The finally puts the real writer back even when Click throws.
            Console.SetError(script);
            try
            {
                Plugin.Click(button);
            }
            finally
            {
                Console.SetError(error);
            }

            // The message's double quotes must come back as single quotes so the script's string
            // literal stays closed. The test also needs Click not to throw, and Plugin rethrows
            // unless a handler sets Handled.
            Assert.StartsWith("throw new Error(\"Unhandled Error in Silverlight 2 Application broken 'box'", script.ToString());
        }
    }
}
