// Stand-in for Silverlight's System.Windows.Controls and System.Windows.Shapes: controls, panels
// and shapes that hold their values and children; nothing is measured or drawn.
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
        public bool IsEnabled { get; set; } = true;
        public Brush Background { get; set; }
    }

    public class UserControl : Control
    {
        public UIElement Content { get; set; }
    }

    public class ContentControl : Control
    {
        public object Content { get; set; }
    }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;

        internal void OnClick() { Click?.Invoke(this, new RoutedEventArgs()); }
    }

    public class Slider : Control
    {
        private double value;

        public event RoutedPropertyChangedEventHandler<double> ValueChanged;

        public double Value
        {
            get { return value; }
            // Any double is stored and reported without clamping to a Minimum and Maximum, whereas
            // Silverlight's Slider keeps Value within its range.
            set
            {
                double old = this.value;
                this.value = value;
                if (old != value)
                    ValueChanged?.Invoke(this, new RoutedPropertyChangedEventArgs<double>(old, value));
            }
        }
    }

    public sealed class UIElementCollection : Collection<UIElement>
    {
    }

    public abstract class Panel : FrameworkElement
    {
        public UIElementCollection Children { get; } = new UIElementCollection();
        public Brush Background { get; set; }
    }

    public class Canvas : Panel
    {
        public static double GetLeft(UIElement element) { return element.canvasLeft; }
        public static void SetLeft(UIElement element, double length) { element.canvasLeft = length; }
        public static double GetTop(UIElement element) { return element.canvasTop; }
        public static void SetTop(UIElement element, double length) { element.canvasTop = length; }
    }
}

namespace System.Windows.Shapes
{
    public abstract class Shape : FrameworkElement
    {
        public Brush Fill { get; set; }
    }

    public sealed class Polygon : Shape
    {
        public PointCollection Points { get; set; } = new PointCollection();
    }

    public sealed class Ellipse : Shape
    {
    }
}
