// Stand-in for the Silverlight browser plug-in: it creates CubeDemo's App, raises Startup and the
// page's Loaded, delivers the input given on the command line, prints the screen as text and
// raises Exit. Input, in order:
//   click NAME            press the Button NAME
//   slide NAME VALUE      move the Slider NAME to VALUE
//   drag NAME X,Y X,Y     press the mouse over NAME at the first point, move to the second, release
// After each, the started timers run until they stop.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Silverlight;

namespace SilverlightHost
{
    public static class Program
    {
        private static readonly string ApplicationFolder = System.IO.Path.GetDirectoryName(typeof(CubeDemo.App).Assembly.Location);

        public static int Main(string[] args)
        {
            var application = new CubeDemo.App();
            Plugin.RaiseStartup(application);
            var root = (FrameworkElement)application.RootVisual;
            Plugin.RaiseLoaded(root);
            try
            {
                for (int at = 0; at < args.Length;)
                {
                    string verb = args[at++];
                    if (verb == "click")
                        Plugin.Click(Find<Button>(root, Argument(args, at++)));
                    else if (verb == "slide")
                        Plugin.Slide(Find<Slider>(root, Argument(args, at++)), double.Parse(Argument(args, at++), CultureInfo.InvariantCulture));
                    else if (verb == "drag")
                    {
                        UIElement element = Find<UIElement>(root, Argument(args, at++));
                        Point from = ParsePoint(Argument(args, at++)), to = ParsePoint(Argument(args, at++));
                        Plugin.MouseDown(element, from);
                        // A drag sends one move straight to its end point, whereas a browser's
                        // plug-in reports many moves along the way.
                        Plugin.MouseMove(element, to);
                        Plugin.MouseUp(element, to);
                    }
                    else
                        throw new FormatException("unknown input " + verb);
                    // Timers run to their end at once, on the plug-in's own clock, before the next
                    // input is read; in a browser they would tick in real time while input keeps
                    // arriving.
                    Plugin.RunTimers();
                }
            }
            catch (FormatException exception)
            {
                Console.Error.WriteLine(exception.Message);
                Console.Error.WriteLine("input: click NAME | slide NAME VALUE | drag NAME X,Y X,Y");
                return 2;
            }
            Print(root, 0);
            Plugin.RaiseExit(application);
            return 0;
        }

        private static string Argument(string[] args, int at)
        {
            if (at >= args.Length)
                throw new FormatException("an argument is missing after " + args[at - 1]);
            return args[at];
        }

        private static T Find<T>(FrameworkElement root, string name) where T : class
        {
            return root.FindName(name) as T ?? throw new FormatException("the page has no " + typeof(T).Name + " named " + name);
        }

        private static Point ParsePoint(string text)
        {
            string[] parts = text.Split(',');
            if (parts.Length != 2)
                throw new FormatException("not a point X,Y: " + text);
            return new Point(double.Parse(parts[0], CultureInfo.InvariantCulture), double.Parse(parts[1], CultureInfo.InvariantCulture));
        }

        // One element a line, indented under its parent.
        private static void Print(UIElement element, int depth)
        {
            var line = new StringBuilder(new string(' ', depth * 2)).Append(element.GetType().Name);
            if (element is FrameworkElement framework && framework.Name != null)
                line.Append(" #").Append(framework.Name);
            line.Append(Invariant($" opacity={element.Opacity} left={Canvas.GetLeft(element)} top={Canvas.GetTop(element)}"));
            if (element is Shape shape)
                line.Append(" fill=").Append(Describe(shape.Fill));
            if (element is Panel panel && panel.Background != null)
                line.Append(" background=").Append(Describe(panel.Background));
            if (element is Control control)
            {
                if (control.Background != null)
                    line.Append(" background=").Append(Describe(control.Background));
                if (!control.IsEnabled)
                    line.Append(" disabled");
            }
            if (element is Polygon polygon)
                line.Append(" points=").Append(string.Join(" ", polygon.Points.Select(point => Invariant($"{point.X:0.##},{point.Y:0.##}"))));
            Console.WriteLine(line);
            foreach (UIElement child in Plugin.Children(element))
                Print(child, depth + 1);
        }

        private static string Describe(Brush brush)
        {
            if (brush is SolidColorBrush solid)
                return solid.Color.ToString();
            if (brush is ImageBrush image && image.ImageSource is BitmapImage bitmap)
            {
                string uri = bitmap.UriSource.OriginalString;
                string file = System.IO.Path.Combine(ApplicationFolder, uri.TrimStart('/'));
                var matrices = (brush.Transform as TransformGroup)?.Children.OfType<MatrixTransform>().Select(transform => transform.Matrix.ToString());
                return uri + (File.Exists(file) ? "" : " missing") + " matrix=" + string.Join(";", matrices ?? Enumerable.Empty<string>());
            }
            return brush == null ? "none" : brush.GetType().Name;
        }

        private static string Invariant(FormattableString text) { return FormattableString.Invariant(text); }
    }
}
