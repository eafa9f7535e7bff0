// Stand-in for Silverlight's XAML parser, behind Application.LoadComponent: it reads the XAML that
// the build embedded in the component's assembly and builds it onto the component.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Linq;

namespace Silverlight
{
    internal static class XamlLoader
    {
        private const string ComponentMarker = ";component/";

        public static void Load(object component, Uri resourceLocator)
        {
            string location = resourceLocator.OriginalString.TrimStart('/');
            int marker = location.IndexOf(ComponentMarker, StringComparison.Ordinal);
            if (marker < 0)
                throw new ArgumentException("Not a component URI: " + resourceLocator, nameof(resourceLocator));
            Assembly assembly = Assembly.Load(location.Substring(0, marker));
            string resource = location.Substring(marker + ComponentMarker.Length);
            XElement root;
            using (Stream stream = assembly.GetManifestResourceStream(resource))
            {
                if (stream == null)
                    throw new ArgumentException("No XAML " + resource + " in " + assembly.GetName().Name, nameof(resourceLocator));
                root = XDocument.Load(stream).Root;
            }
            var scope = new Dictionary<string, object>();
            if (component is FrameworkElement element)
                element.nameScope = scope;
            Build(root, component, component, scope);
        }

        private static void Build(XElement element, object instance, object component, Dictionary<string, object> scope)
        {
            if (instance is FrameworkElement framework)
                framework.ownerScope = scope;
            foreach (XAttribute attribute in element.Attributes())
            {
                if (attribute.IsNamespaceDeclaration)
                    continue;
                if (attribute.Name.Namespace == XamlNames.XamlNamespace)
                {
                    if (attribute.Name.LocalName == "Name")
                    {
                        scope[attribute.Value] = instance;
                        if (instance is FrameworkElement named)
                            named.Name = attribute.Value;
                    }
                    continue;
                }
                // A value in braces is converted here as plain text; Silverlight reads it as a
                // markup extension such as a binding.
                SetMember(instance, attribute.Name.LocalName, attribute.Value, component);
            }
            foreach (XElement childElement in element.Elements())
            {
                // Only a Panel or a UserControl takes child elements here, and a property element
                // such as Canvas.Background is looked up as a type and fails. Silverlight's parser
                // also fills a ContentControl's Content and accepts property elements.
                object child = Activator.CreateInstance(ResolveType(childElement.Name));
                Build(childElement, child, component, scope);
                if (instance is Panel panel)
                    panel.Children.Add((UIElement)child);
                else if (instance is UserControl userControl)
                    userControl.Content = (UIElement)child;
                else
                    throw new InvalidOperationException(instance.GetType().Name + " cannot hold " + childElement.Name.LocalName);
            }
        }

        private static void SetMember(object instance, string name, string value, object component)
        {
            int dot = name.IndexOf('.');
            if (dot > 0)
            {
                // An attached property, such as Canvas.Left, is set through its owner's static SetLeft.
                Type owner = ResolveType(XName.Get(name.Substring(0, dot), XamlNames.PresentationNamespace));
                MethodInfo setter = owner.GetMethod("Set" + name.Substring(dot + 1), BindingFlags.Public | BindingFlags.Static)
                    ?? throw new InvalidOperationException("No attached property " + name);
                setter.Invoke(null, new[] { instance, Convert(value, setter.GetParameters()[1].ParameterType) });
                return;
            }
            EventInfo eventInfo = instance.GetType().GetEvent(name);
            if (eventInfo != null)
            {
                MethodInfo handler = FindMethod(component.GetType(), value)
                    ?? throw new InvalidOperationException(component.GetType().Name + " has no method " + value + " for " + name);
                eventInfo.AddEventHandler(instance, Delegate.CreateDelegate(eventInfo.EventHandlerType, component, handler));
                return;
            }
            PropertyInfo property = FindProperty(instance.GetType(), name)
                ?? throw new InvalidOperationException(instance.GetType().Name + " has no property " + name);
            property.SetValue(instance, Convert(value, property.PropertyType));
        }

        // The nearest public settable property of that name, so one that a subclass hides with
        // another type does not make the lookup ambiguous.
        private static PropertyInfo FindProperty(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                PropertyInfo property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (property != null && property.GetSetMethod() != null)
                    return property;
            }
            return null;
        }

        private static MethodInfo FindMethod(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (method != null)
                    return method;
            }
            return null;
        }

        private static object Convert(string value, Type type)
        {
            if (type == typeof(object) || type == typeof(string))
                return value;
            if (type.IsEnum)
                return Enum.Parse(type, value);
            // A brush is read only from #AARRGGBB or #RRGGBB, so a named colour such as White
            // fails here; Silverlight's parser accepts it.
            if (typeof(Brush).IsAssignableFrom(type))
            {
                // #AARRGGBB, or #RRGGBB for an opaque colour.
                uint argb = System.Convert.ToUInt32(value.Substring(1), 16);
                if (value.Length == 7)
                    argb |= 0xFF000000;
                return new SolidColorBrush(Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb));
            }
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        private static Type ResolveType(XName name)
        {
            string[] typeNames = XamlNames.TypeNames(name.NamespaceName, name.LocalName, out string assemblyName);
            Assembly assembly = assemblyName == null ? typeof(UIElement).Assembly
                : assemblyName.Length > 0 ? Assembly.Load(assemblyName) : null;
            foreach (string typeName in typeNames)
            {
                Type type = assembly?.GetType(typeName);
                if (type != null)
                    return type;
            }
            throw new InvalidOperationException("Unknown XAML element " + name);
        }
    }
}
