/*
 * Builds a page that shows three package cubes and lets the user turn them. The constructor sets
 * up the Syvinix cube. Page_Loaded attaches handlers: the two sliders set tv_box_cube's angles,
 * and each of the three sample buttons configures one cube, tints back_ellipse to match and makes
 * only that cube's canvas opaque. Four Start methods share one DispatcherTimer field and the
 * static step counter; each disables the direction buttons, and its Tick handler turns
 * serials_cube by 3 per tick and re-enables the buttons when step reaches 120. Mouse handlers drag
 * syvinix_cube using a capture flag and the last position, shared between down, move and up.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace CubeDemo
{
    public partial class Page : UserControl
    {        
        /// <summary>
        /// Each Start method replaces this field, and the Tick handlers stop whichever timer is
        /// stored here, so only the latest timer can be stopped.
        /// </summary>
        private DispatcherTimer Timer;
        /// <summary>
        /// Static, so it is shared by every Page instance; it counts the ticks of the current run
        /// from 1 up to 120.
        /// </summary>
        private static int step = 0;
        private bool isMouseCaptured;
        /// <summary>
        /// Last pointer position in plug-in coordinates; each move measures its delta from here.
        /// </summary>
        private Point mousePosition;
        public Page()
        {
            this.Loaded += this.Page_Loaded;

            // Required to initialize variables
            InitializeComponent(); 
            // Syvinix is the package shown at startup, so this repeats the sample1 button setup;
            // change both together.
            syvinix_cube.SetCubeDimensions(240, 114, 182);
            // Uses the same ARGB values as the back_ellipse fill below, keeping the two matched;
            // each sample button keeps this pairing too.
            syvinix_cube.CanvasBackground = new SolidColorBrush(Color.FromArgb(255, 178, 181, 214));
            syvinix_cube.SetFacesBackColor(Color.FromArgb(255,255,255,255));
            syvinix_cube.SetFacesImages("/images/Syvinix/K-Front.jpg", "/images/Syvinix/K-Back.jpg", "/images/Syvinix/K-Left.jpg", "/images/Syvinix/K-Right.jpg", "/images/Syvinix/K-Bottom.jpg", "/images/Syvinix/K-Top.jpg", 200, 95, 152);
            back_ellipse.Fill = new SolidColorBrush(Color.FromArgb(255, 178, 181, 214));
        }

        
        private void Page_Loaded(object sender, RoutedEventArgs args)
        {
            #region xSlider Changed event

            xSlider.ValueChanged += (o, e) =>
            {
                // The value is cast to int before multiplying, so the fraction is dropped first:
                // 10 gives 10, and 7.9 gives 7*4-30 = -2.
                tv_box_cube.AngleX = (int)xSlider.Value * 4 - 30;
            };

            #endregion

            #region ySlider Changed event

            ySlider.ValueChanged += (o, e) =>
            {
                // Same mapping with an offset of +20, so a value of 5 gives 40.
                tv_box_cube.AngleY = (int)ySlider.Value * 4 + 20;
            };

            #endregion

            #region Syvinix button Click event

            // Restores the Syvinix setup from the constructor, so this cube can be shown again
            // after another sample.
            sample1_btn.Click += (o, e) =>
            {
                syvinix_cube.SetCubeDimensions(240, 114, 182);
                syvinix_cube.CanvasBackground = new SolidColorBrush(Color.FromArgb(255, 178, 181, 214));
                syvinix_cube.SetFacesBackColor(Color.FromArgb(255, 255, 255, 255));
                syvinix_cube.SetFacesImages("/images/Syvinix/K-Front.jpg", "/images/Syvinix/K-Back.jpg", "/images/Syvinix/K-Left.jpg", "/images/Syvinix/K-Right.jpg", "/images/Syvinix/K-Bottom.jpg", "/images/Syvinix/K-Top.jpg", 200, 95, 152);
                back_ellipse.Fill = new SolidColorBrush(Color.FromArgb(255, 178, 181, 214));           
                // Exactly one of the three canvases ends up opaque; the others stay in the tree at
                // opacity 0.
                TV_Box_Canvas.Opacity = 0;
                Serials_Canvas.Opacity = 0;
                Syvinix_Canvas.Opacity = 1;
            };

            #endregion

            #region TV box button Click event

            // Only tv_box_cube is reconfigured; the other cubes keep their settings while their
            // canvases are hidden.
            sample2_btn.Click += (o, e) =>
            {
                tv_box_cube.SetCubeDimensions(390, 44, 259);
                tv_box_cube.CanvasBackground = new SolidColorBrush(Color.FromArgb(255, 195, 165, 220));
                tv_box_cube.SetFacesBackColor(Color.FromArgb(255, 230, 206, 160));
                tv_box_cube.SetFacesImages("/images/TV_Box/B-Front.jpg", "/images/TV_Box/B-Back.jpg", "/images/TV_Box/B-Left.jpg", "/images/TV_Box/B-Right.jpg", "/images/TV_Box/B-Bottom.jpg", "/images/TV_Box/B-Top.jpg", 300, 34, 199);
                back_ellipse.Fill = new SolidColorBrush(Color.FromArgb(255, 195, 165, 220));

                TV_Box_Canvas.Opacity = 1;
                Serials_Canvas.Opacity = 0;
                Syvinix_Canvas.Opacity = 0;
            };

            #endregion

            #region Serials button Click event

            sample3_btn.Click += (o, e) =>
            {
                serials_cube.SetCubeDimensions(200, 270, 68);
                serials_cube.CanvasBackground = new SolidColorBrush(Color.FromArgb(255, 249, 178, 161));
                // Passes six colours here instead of the single colour the other two cubes use.
                serials_cube.SetFacesBackColor(Color.FromArgb(255, 0, 0, 0), Color.FromArgb(255, 65, 91, 140), Color.FromArgb(255, 47, 25, 17), Color.FromArgb(255, 34, 19, 14), Color.FromArgb(255, 59, 34, 30), Color.FromArgb(255, 86, 42, 31));
                // Here the last three numbers equal the cube dimensions, unlike in the other two
                // samples.
                serials_cube.SetFacesImages("/images/Serials/S_Front.jpg", "/images/Serials/S_Back.jpg", "/images/Serials/S_Left.jpg", "/images/Serials/S_Right.jpg", "/images/Serials/S_Bottom.jpg", "/images/Serials/S_Top.jpg", 200, 270, 68);
                back_ellipse.Fill = new SolidColorBrush(Color.FromArgb(255, 249, 178, 161));

                TV_Box_Canvas.Opacity = 0;
                Serials_Canvas.Opacity = 1;
                Syvinix_Canvas.Opacity = 0;
            };

            #endregion
        }

        #region Buttons Functions

        /// <summary>
        /// Resets step to 1 and starts a 70 ms timer driving Left_Tick; the other three Start
        /// methods differ only in the Tick handler they attach.
        /// </summary>
        public void StartLeftTimer(object sender, RoutedEventArgs e)
        {
            step = 1;
            // While these four buttons are disabled they cannot start another run, which would
            // reset the shared step and replace Timer.
            left_btn.IsEnabled = false;
            right_btn.IsEnabled = false;
            up_btn.IsEnabled = false;
            down_btn.IsEnabled = false;
            Timer = new DispatcherTimer();
            // A tick every 70 ms; with step starting at 1 and the run stopping at 120, there are
            // 119 ticks of 3 degrees, about 357 degrees in roughly 8.3 seconds.
            Timer.Interval = new TimeSpan(0, 0, 0, 0, 70);
            // A fresh timer is created for each run, so this handler is attached only once per
            // timer.
            Timer.Tick += new EventHandler(Left_Tick);
            Timer.Start();
        }

        public void StartRightTimer(object sender, RoutedEventArgs e)
        {
            step = 1;
            left_btn.IsEnabled = false;
            right_btn.IsEnabled = false;
            up_btn.IsEnabled = false;
            down_btn.IsEnabled = false;
            Timer = new DispatcherTimer();
            Timer.Interval = new TimeSpan(0, 0, 0, 0, 70);
            Timer.Tick += new EventHandler(Right_Tick);
            Timer.Start();
        }

        public void StartUpTimer(object sender, RoutedEventArgs e)
        {
            step = 1;
            left_btn.IsEnabled = false;
            right_btn.IsEnabled = false;
            up_btn.IsEnabled = false;
            down_btn.IsEnabled = false;
            Timer = new DispatcherTimer();
            Timer.Interval = new TimeSpan(0, 0, 0, 0, 70);
            Timer.Tick += new EventHandler(Up_Tick);
            Timer.Start();
        }

        public void StartDownTimer(object sender, RoutedEventArgs e)
        {
            step = 1;
            left_btn.IsEnabled = false;
            right_btn.IsEnabled = false;
            up_btn.IsEnabled = false;
            down_btn.IsEnabled = false;
            Timer = new DispatcherTimer();
            Timer.Interval = new TimeSpan(0, 0, 0, 0, 70);
            Timer.Tick += new EventHandler(Down_Tick);
            Timer.Start();
        }

        public void Left_Tick(object sender, EventArgs e)
        {
            // Incrementing before the check means the tick that makes step reach 120 still
            // applies its rotation.
            step++;
            // AngleX grows by 3 each tick; Right_Tick mirrors this with -3.
            serials_cube.AngleX = serials_cube.AngleX + 3;
            // Using >= rather than == still ends the run if step is ever already past 120.
            if (step >= 120)
            {
                Timer.Stop();
                left_btn.IsEnabled = true;
                right_btn.IsEnabled = true;
                up_btn.IsEnabled = true;
                down_btn.IsEnabled = true;
            }
        }

        public void Right_Tick(object sender, EventArgs e)
        {
            step++;
            serials_cube.AngleX = serials_cube.AngleX - 3;
            if (step >= 120)
            {
                Timer.Stop();
                left_btn.IsEnabled = true;
                right_btn.IsEnabled = true;
                up_btn.IsEnabled = true;
                down_btn.IsEnabled = true;
            }
        }

        public void Up_Tick(object sender, EventArgs e)
        {
            step++;
            // Up and Down change AngleY instead of AngleX, in opposite directions.
            serials_cube.AngleY = serials_cube.AngleY + 3;
            if (step >= 120)
            {
                Timer.Stop();
                left_btn.IsEnabled = true;
                right_btn.IsEnabled = true;
                up_btn.IsEnabled = true;
                down_btn.IsEnabled = true;
            }
        }

        public void Down_Tick(object sender, EventArgs e)
        {
            step++;
            serials_cube.AngleY = serials_cube.AngleY - 3;
            if (step >= 120)
            {
                Timer.Stop();
                left_btn.IsEnabled = true;
                right_btn.IsEnabled = true;
                up_btn.IsEnabled = true;
                down_btn.IsEnabled = true;
            }
        }
        #endregion

        #region drag cube functions

        private void HandleMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Positions are taken relative to the whole plug-in (null), and the mouse is captured,
            // so the cube keeps turning, and takes the release, after the pointer leaves it.
            mousePosition = e.GetPosition(null);
            isMouseCaptured = true;
            ((UIElement)sender).CaptureMouse();
        }

        private void HandleMouseUp(object sender, MouseButtonEventArgs e)
        {
            isMouseCaptured = false;
            ((UIElement)sender).ReleaseMouseCapture();
            // This zeroed value is never read: moves do nothing while isMouseCaptured is false,
            // and the next mouse down overwrites mousePosition first.
            mousePosition.X = mousePosition.Y = 0;
        }

        private void HandleMouseMove(object sender, MouseEventArgs e)
        {
            if (isMouseCaptured)
            {
               
                // Deltas are taken from the last move, not from the press, so each move adds only
                // the new motion. Example: going from (100,50) to (112,47) gives dx 12 and dy -3,
                // so AngleX drops by 12 and AngleY drops by 3.
                double dy = e.GetPosition(null).Y - mousePosition.Y;
                double dx = e.GetPosition(null).X - mousePosition.X;
                // Horizontal motion changes AngleX and vertical motion changes AngleY. The int
                // casts drop each delta's fraction, and since the stored position below is not
                // rounded, sub-pixel motion is lost.
                syvinix_cube.AngleX -=(int) dx;
                syvinix_cube.AngleY +=(int) dy;
                this.mousePosition = e.GetPosition(null);
            }

        }
        #endregion
    }
}
