// Stand-in for Silverlight's System.Windows types: the application object, elements and their
// event arguments. It stores values and raises events; it lays out and draws nothing.
using System;
using System.Collections.Generic;

namespace System.Windows
{
    public struct Point
    {
        public Point(double x, double y) { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
        public override string ToString() { return FormattableString.Invariant($"{X},{Y}"); }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedPropertyChangedEventArgs<T> : RoutedEventArgs
    {
        public RoutedPropertyChangedEventArgs(T oldValue, T newValue) { OldValue = oldValue; NewValue = newValue; }
        public T OldValue { get; private set; }
        public T NewValue { get; private set; }
    }

    public delegate void RoutedPropertyChangedEventHandler<T>(object sender, RoutedPropertyChangedEventArgs<T> e);

    public sealed class StartupEventArgs : EventArgs
    {
    }

    public delegate void StartupEventHandler(object sender, StartupEventArgs e);

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex, bool handled) { ExceptionObject = ex; Handled = handled; }
        public Exception ExceptionObject { get; set; }
        public bool Handled { get; set; }
    }

    public abstract class UIElement
    {
        internal double canvasLeft, canvasTop;

        public double Opacity { get; set; } = 1;
        public event Input.MouseButtonEventHandler MouseLeftButtonDown;
        public event Input.MouseButtonEventHandler MouseLeftButtonUp;
        public event Input.MouseEventHandler MouseMove;

        internal void OnMouseLeftButtonDown(Input.MouseButtonEventArgs e) { MouseLeftButtonDown?.Invoke(this, e); }
        internal void OnMouseLeftButtonUp(Input.MouseButtonEventArgs e) { MouseLeftButtonUp?.Invoke(this, e); }
        internal void OnMouseMove(Input.MouseEventArgs e) { MouseMove?.Invoke(this, e); }

        /// <summary>
        /// The element that has captured the mouse; moves and releases go to it wherever the pointer is.
        /// </summary>
        internal static UIElement mouseCaptured;

        public bool CaptureMouse()
        {
            mouseCaptured = this;
            return true;
        }

        public void ReleaseMouseCapture()
        {
            if (mouseCaptured == this)
                mouseCaptured = null;
        }
    }

    public abstract class FrameworkElement : UIElement
    {
        // The names of the XAML this element is the root of, and of the XAML it was built in.
        internal Dictionary<string, object> nameScope, ownerScope;

        public double Width { get; set; } = double.NaN;
        public double Height { get; set; } = double.NaN;
        public string Name { get; set; }
        public event RoutedEventHandler Loaded;

        public object FindName(string name)
        {
            object found = null;
            (nameScope ?? ownerScope)?.TryGetValue(name, out found);
            return found;
        }

        internal void OnLoaded() { Loaded?.Invoke(this, new RoutedEventArgs()); }
    }

    public class Application
    {
        public Application() { Current = this; }

        public static Application Current { get; private set; }
        public UIElement RootVisual { get; set; }
        public event StartupEventHandler Startup;
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        /// <summary>
        /// Builds the XAML that the build embedded under resourceLocator
        /// ("/Assembly;component/File.xaml") onto component.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            Silverlight.XamlLoader.Load(component, resourceLocator);
        }

        internal void OnStartup() { Startup?.Invoke(this, new StartupEventArgs()); }
        internal void OnExit() { Exit?.Invoke(this, EventArgs.Empty); }
        internal void OnUnhandledException(ApplicationUnhandledExceptionEventArgs e) { UnhandledException?.Invoke(this, e); }
    }
}

namespace System.Windows.Input
{
    public class MouseEventArgs : RoutedEventArgs
    {
        private readonly Point position;

        internal MouseEventArgs(Point position) { this.position = position; }

        /// <summary>
        /// The pointer's position in the plug-in; nothing is laid out, so relativeTo is not used.
        /// </summary>
        public Point GetPosition(UIElement relativeTo) { return position; }
    }

    public sealed class MouseButtonEventArgs : MouseEventArgs
    {
        internal MouseButtonEventArgs(Point position) : base(position) { }
    }

    public delegate void MouseEventHandler(object sender, MouseEventArgs e);

    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);
}

namespace System.Windows.Threading
{
    public class DispatcherTimer
    {
        // Timers between Start and Stop, ticked by the plug-in against its own clock.
        internal static readonly List<DispatcherTimer> Started = new List<DispatcherTimer>();
        internal TimeSpan due;

        public TimeSpan Interval { get; set; }
        public bool IsEnabled { get { return Started.Contains(this); } }
        public event EventHandler Tick;

        public void Start()
        {
            if (!IsEnabled)
            {
                due = Silverlight.Plugin.Clock + Interval;
                Started.Add(this);
            }
        }

        public void Stop() { Started.Remove(this); }

        internal void OnTick() { Tick?.Invoke(this, EventArgs.Empty); }
    }
}

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        public static HtmlWindow Window { get; } = new HtmlWindow();
    }

    public sealed class HtmlWindow
    {
        /// <summary>
        /// Stands in for the page's script engine: the script is written to standard error.
        /// </summary>
        public object Eval(string code)
        {
            Console.Error.WriteLine(code);
            return null;
        }
    }
}

namespace System.Windows.Ink
{
    /// <summary>Placeholder: the project only imports this namespace.</summary>
    public sealed class Stroke
    {
    }
}

namespace System.Windows.Media.Animation
{
    /// <summary>Placeholder: the project only imports this namespace.</summary>
    public sealed class Storyboard
    {
    }
}
