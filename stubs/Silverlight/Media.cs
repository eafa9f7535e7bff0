// Stand-in for Silverlight's System.Windows.Media and System.Windows.Media.Imaging: brushes,
// colours and transforms as plain values; no picture is decoded or painted.
using System.Collections.ObjectModel;

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }

        public override string ToString() { return $"#{A:X2}{R:X2}{G:X2}{B:X2}"; }
    }

    public struct Matrix
    {
        public double M11 { get; set; }
        public double M12 { get; set; }
        public double M21 { get; set; }
        public double M22 { get; set; }
        public double OffsetX { get; set; }
        public double OffsetY { get; set; }

        public override string ToString()
        {
            return FormattableString.Invariant($"{M11:0.###},{M12:0.###},{M21:0.###},{M22:0.###},{OffsetX:0.###},{OffsetY:0.###}");
        }
    }

    public abstract class Transform
    {
    }

    public sealed class MatrixTransform : Transform
    {
        public Matrix Matrix { get; set; }
    }

    public sealed class TransformCollection : Collection<Transform>
    {
    }

    public sealed class TransformGroup : Transform
    {
        public TransformCollection Children { get; } = new TransformCollection();
    }

    public sealed class PointCollection : Collection<Point>
    {
    }

    public enum Stretch { None, Fill, Uniform, UniformToFill }

    public enum AlignmentX { Left, Center, Right }

    public enum AlignmentY { Top, Center, Bottom }

    public abstract class Brush
    {
        public Transform Transform { get; set; }
    }

    public sealed class SolidColorBrush : Brush
    {
        public SolidColorBrush() { }
        public SolidColorBrush(Color color) { Color = color; }
        public Color Color { get; set; }
    }

    public sealed class ImageBrush : Brush
    {
        public ImageSource ImageSource { get; set; }
        public Stretch Stretch { get; set; } = Stretch.Fill;
        public AlignmentX AlignmentX { get; set; } = AlignmentX.Center;
        public AlignmentY AlignmentY { get; set; } = AlignmentY.Center;
    }

    public abstract class ImageSource
    {
    }
}

namespace System.Windows.Media.Imaging
{
    public sealed class BitmapImage : ImageSource
    {
        public BitmapImage() { }
        public BitmapImage(Uri uriSource) { UriSource = uriSource; }
        public Uri UriSource { get; set; }
    }
}
