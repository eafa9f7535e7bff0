// Part of the Silverlight stand-in, compiled into both the XAML loader and the markup-compile
// generator, so that the two map a XAML element to the same CLR type names.
namespace Silverlight
{
    internal static class XamlNames
    {
        public const string PresentationNamespace = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        public const string XamlNamespace = "http://schemas.microsoft.com/winfx/2006/xaml";

        private static readonly string[] PresentationClrNamespaces =
        {
            "System.Windows", "System.Windows.Controls", "System.Windows.Shapes", "System.Windows.Media", "System.Windows.Media.Imaging",
        };

        /// <summary>
        /// The CLR type names that an element may stand for, in the order to try them, and the
        /// assembly that holds them: null for Silverlight's own, the one that a
        /// clr-namespace:Namespace;assembly=Assembly names, or empty where it names none.
        /// </summary>
        public static string[] TypeNames(string xmlNamespace, string localName, out string assemblyName)
        {
            assemblyName = null;
            if (xmlNamespace == PresentationNamespace)
                return System.Array.ConvertAll(PresentationClrNamespaces, clrNamespace => clrNamespace + "." + localName);
            if (!xmlNamespace.StartsWith("clr-namespace:", System.StringComparison.Ordinal))
                return new string[0];
            string[] parts = xmlNamespace.Substring("clr-namespace:".Length).Split(';');
            assemblyName = parts.Length > 1 ? parts[1].Substring(parts[1].IndexOf('=') + 1) : "";
            return new[] { parts[0] + "." + localName };
        }
    }
}
