// Stands in for Xamarin.Forms (not served as a package here): ResourceDictionary, Style, and the XAML loading
// that the XAML compiler would generate. A code-behind's InitializeComponent() reads the .xaml embedded in the
// app assembly (the one whose x:Class is the code-behind's type, else the one named after the type) and fills the
// dictionary: Color, x:Double, x:String, x:Int32, x:Boolean, OnPlatform, Style (TargetType, Setters, BasedOn),
// objects by type (converters by clr-namespace, FontImageSource), MergedDictionaries and Source resolved to the
// embedded .xaml of that file name. Embedded .xaml resources are found by their file name (LogicalName).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Xamarin.Forms.Xaml;

namespace Xamarin.Forms
{
    public class ResourceDictionary : IEnumerable<KeyValuePair<string, object>>
    {
        readonly Dictionary<string, object> inner = new Dictionary<string, object>();
        ResourceDictionary sourceInstance;
        Uri source;

        public ResourceDictionary()
        {
            MergedDictionaries = new Collection<ResourceDictionary>();
        }

        public ICollection<ResourceDictionary> MergedDictionaries { get; }

        /// <summary>A .xaml of the calling assembly by file name; its entries are found as if merged.</summary>
        public Uri Source
        {
            get { return source; }
            set
            {
                source = value;
                sourceInstance = value == null ? null : XamlLoader.LoadDictionary(GetType().Assembly, value.OriginalString);
            }
        }

        internal void SetSource(Uri uri, ResourceDictionary loaded)
        {
            source = uri;
            sourceInstance = loaded;
        }

        public int Count => inner.Count;
        public IEnumerable<string> Keys => inner.Keys;
        public IEnumerable<object> Values => inner.Values;

        public object this[string index]
        {
            get
            {
                if (TryGetValue(index, out var value))
                {
                    return value;
                }
                throw new KeyNotFoundException($"The resource '{index}' is not present in the dictionary.");
            }
            set { inner[index] = value; }
        }

        public void Add(string key, object value)
        {
            if (inner.ContainsKey(key))
            {
                throw new ArgumentException($"A resource with the key '{key}' is already present in the ResourceDictionary.");
            }
            inner.Add(key, value);
        }

        /// <summary>An implicit style, keyed by its target type's full name.</summary>
        public void Add(Style style)
        {
            inner[style.TargetType.FullName] = style;
        }

        public void Clear() => inner.Clear();
        public bool Remove(string key) => inner.Remove(key);
        public bool ContainsKey(string key) => inner.ContainsKey(key);

        /// <summary>Own entries first, then the Source dictionary, then merged dictionaries from the last one added.</summary>
        public bool TryGetValue(string key, out object value)
        {
            if (inner.TryGetValue(key, out value))
            {
                return true;
            }
            if (sourceInstance != null && sourceInstance.TryGetValue(key, out value))
            {
                return true;
            }
            foreach (var merged in MergedDictionaries.Reverse())
            {
                if (merged != null && merged.TryGetValue(key, out value))
                {
                    return true;
                }
            }
            value = null;
            return false;
        }

        /// <summary>What the XAML compiler generates for a code-behind: loads this type's embedded .xaml into it.</summary>
        protected void InitializeComponent()
        {
            XamlLoader.Load(this, GetType());
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => inner.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => inner.GetEnumerator();
    }

    public sealed class Setter
    {
        public BindableProperty Property { get; set; }
        public object Value { get; set; }
    }

    /// <summary>A reference to a resource looked up by key when used (XAML's DynamicResource).</summary>
    public sealed class DynamicResource
    {
        public DynamicResource(string key)
        {
            Key = key;
        }

        public string Key { get; }
    }

    public sealed class Style
    {
        public Style(Type targetType)
        {
            TargetType = targetType;
        }

        public Type TargetType { get; }
        public Style BasedOn { get; set; }
        public bool ApplyToDerivedTypes { get; set; }
        public IList<Setter> Setters { get; } = new List<Setter>();
    }

    static class XamlLoader
    {
        const string XamlNamespace = "http://schemas.microsoft.com/winfx/2009/xaml";
        static readonly XName Key = XName.Get("Key", XamlNamespace);
        static readonly XName ClassName = XName.Get("Class", XamlNamespace);
        static readonly XName TypeArguments = XName.Get("TypeArguments", XamlNamespace);

        static IEnumerable<string> XamlResources(Assembly assembly) =>
            assembly.GetManifestResourceNames().Where(name => name.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase));

        static XDocument Read(Assembly assembly, string resourceName)
        {
            using (var stream = assembly.GetManifestResourceStream(resourceName))
            {
                return XDocument.Load(stream);
            }
        }

        /// <summary>Fills <paramref name="target"/> from the .xaml whose x:Class is <paramref name="type"/> (else named after it).</summary>
        public static void Load(ResourceDictionary target, Type type)
        {
            var assembly = type.Assembly;
            foreach (var name in XamlResources(assembly))
            {
                var document = Read(assembly, name);
                if ((string)document.Root.Attribute(ClassName) == type.FullName)
                {
                    Fill(target, document.Root, assembly);
                    return;
                }
            }
            var byName = XamlResources(assembly).FirstOrDefault(name => FileName(name) == type.Name + ".xaml")
                ?? throw new XamlParseException($"No embedded .xaml for {type.FullName}");
            Fill(target, Read(assembly, byName).Root, assembly);
        }

        static string FileName(string path)
        {
            return path.Replace('\\', '/').Split('/').Last();
        }

        /// <summary>The dictionary of a .xaml given by path ("/Styles/Global.xaml"), matched by file name.</summary>
        public static ResourceDictionary LoadDictionary(Assembly assembly, string path)
        {
            var fileName = FileName(path);
            var name = XamlResources(assembly).FirstOrDefault(n => string.Equals(FileName(n), fileName, StringComparison.OrdinalIgnoreCase))
                ?? throw new XamlParseException($"No embedded .xaml named {fileName}");
            var root = Read(assembly, name).Root;
            var className = (string)root.Attribute(ClassName);
            var type = className == null ? null : assembly.GetType(className);
            if (type != null && typeof(ResourceDictionary).IsAssignableFrom(type))
            {
                return (ResourceDictionary)Activator.CreateInstance(type);
            }
            var dictionary = new ResourceDictionary();
            Fill(dictionary, root, assembly);
            return dictionary;
        }

        static void Fill(ResourceDictionary target, XElement root, Assembly assembly)
        {
            var sourceAttribute = (string)root.Attribute("Source");
            if (sourceAttribute != null)
            {
                target.SetSource(new Uri(sourceAttribute, UriKind.RelativeOrAbsolute), LoadDictionary(assembly, sourceAttribute));
            }
            foreach (var element in root.Elements())
            {
                if (element.Name.LocalName == "ResourceDictionary.MergedDictionaries")
                {
                    foreach (var merged in element.Elements())
                    {
                        var mergedSource = (string)merged.Attribute("Source");
                        if (mergedSource != null)
                        {
                            target.MergedDictionaries.Add(LoadDictionary(assembly, mergedSource));
                        }
                        else
                        {
                            var inline = new ResourceDictionary();
                            Fill(inline, merged, assembly);
                            target.MergedDictionaries.Add(inline);
                        }
                    }
                    continue;
                }
                var value = Create(element, target, assembly);
                if (value == null)
                {
                    continue;
                }
                var key = (string)element.Attribute(Key);
                if (key != null)
                {
                    target.Add(key, value);
                }
                else if (value is Style style)
                {
                    target.Add(style);
                }
            }
        }

        static object Create(XElement element, ResourceDictionary scope, Assembly assembly)
        {
            var text = element.Value.Trim();
            if (element.Name.NamespaceName == XamlNamespace)
            {
                return Primitive(element.Name.LocalName, text);
            }
            switch (element.Name.LocalName)
            {
                case "Color":
                    return Color.Parse(text);
                case "OnPlatform":
                    return OnPlatform(element, scope, assembly);
                case "Style":
                    return CreateStyle(element, scope);
            }
            var type = ResolveType(element, assembly)
                ?? throw new XamlParseException($"Type {element.Name.LocalName} not found in xmlns {element.Name.NamespaceName}");
            var instance = Activator.CreateInstance(type);
            foreach (var attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration && a.Name.Namespace != XamlNamespace))
            {
                var property = type.GetProperty(attribute.Name.LocalName);
                if (property == null)
                {
                    throw new XamlParseException($"No property {attribute.Name.LocalName} on {type.Name}");
                }
                property.SetValue(instance, ValueConversion.ConvertTo(Markup(attribute.Value, scope), property.PropertyType));
            }
            return instance;
        }

        static object Primitive(string typeName, string text)
        {
            switch (typeName)
            {
                case "Double":
                    return double.Parse(text, CultureInfo.InvariantCulture);
                case "Int32":
                    return int.Parse(text, CultureInfo.InvariantCulture);
                case "Boolean":
                    return bool.Parse(text);
                default:
                    return text;
            }
        }

        static object OnPlatform(XElement element, ResourceDictionary scope, Assembly assembly)
        {
            var platform = Device.RuntimePlatform;
            var typeName = ((string)element.Attribute(TypeArguments) ?? "x:String").Split(':').Last();
            object value = null;
            var attribute = element.Attribute(platform);
            if (attribute != null)
            {
                value = Markup(attribute.Value, scope);
            }
            var child = element.Elements().FirstOrDefault(e => e.Name.LocalName == "OnPlatform." + platform);
            if (child != null)
            {
                var inner = child.Elements().FirstOrDefault();
                value = inner == null ? child.Value : Create(inner, scope, assembly);
            }
            if (value is string literal)
            {
                switch (typeName)
                {
                    case "String":
                        return literal;
                    case "GridLength":
                        return new GridLength(double.Parse(literal, CultureInfo.InvariantCulture));
                    case "Color":
                        return Color.Parse(literal);
                    default:
                        return Primitive(typeName, literal);
                }
            }
            return value;
        }

        static Style CreateStyle(XElement element, ResourceDictionary scope)
        {
            var targetType = FormsType((string)element.Attribute("TargetType"));
            if (targetType == null)
            {
                // Shell styles: the app has no Shell, so there is nothing to style.
                return null;
            }
            var style = new Style(targetType)
            {
                ApplyToDerivedTypes = string.Equals((string)element.Attribute("ApplyToDerivedTypes"), "True", StringComparison.OrdinalIgnoreCase)
            };
            var basedOn = (string)element.Attribute("BasedOn");
            if (basedOn != null)
            {
                style.BasedOn = Markup(basedOn, scope) as Style;
            }
            foreach (var setter in element.Elements().Where(e => e.Name.LocalName == "Setter"))
            {
                var property = ResolveProperty(targetType, (string)setter.Attribute("Property"));
                if (property == null)
                {
                    continue;
                }
                var value = Markup((string)setter.Attribute("Value"), scope);
                style.Setters.Add(new Setter
                {
                    Property = property,
                    Value = value is DynamicResource ? value : ValueConversion.ConvertTo(FieldOf(property.ReturnType, value), property.ReturnType)
                });
            }
            return style;
        }

        /// <summary>Static members named in XAML, such as LayoutOptions "FillAndExpand".</summary>
        static object FieldOf(Type type, object value)
        {
            if (value is string name && !type.IsEnum && type != typeof(string) && type != typeof(Color))
            {
                var field = type.GetField(name, BindingFlags.Public | BindingFlags.Static);
                if (field != null)
                {
                    return field.GetValue(null);
                }
                if (type == typeof(double))
                {
                    return double.Parse(name, CultureInfo.InvariantCulture);
                }
            }
            return value;
        }

        static BindableProperty ResolveProperty(Type targetType, string name)
        {
            var owner = targetType;
            if (name.Contains("."))
            {
                owner = FormsType(name.Split('.')[0]);
                name = name.Split('.')[1];
            }
            var field = owner?.GetField(name + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
            return field?.GetValue(null) as BindableProperty;
        }

        static Type FormsType(string name)
        {
            return name == null ? null : typeof(Element).Assembly.GetType("Xamarin.Forms." + name);
        }

        static Type ResolveType(XElement element, Assembly assembly)
        {
            var ns = element.Name.NamespaceName;
            if (!ns.StartsWith("clr-namespace:"))
            {
                return FormsType(element.Name.LocalName);
            }
            var parts = ns.Substring("clr-namespace:".Length).Split(';');
            var typeName = parts[0] + "." + element.Name.LocalName;
            var assemblyPart = parts.FirstOrDefault(p => p.StartsWith("assembly="));
            if (assemblyPart != null)
            {
                return Assembly.Load(assemblyPart.Substring("assembly=".Length)).GetType(typeName);
            }
            return assembly.GetType(typeName);
        }

        /// <summary>{StaticResource key} is looked up now, {DynamicResource key} when used; anything else is the literal.</summary>
        static object Markup(string text, ResourceDictionary scope)
        {
            if (text == null || !text.StartsWith("{"))
            {
                return text;
            }
            var parts = text.Trim('{', '}').Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            var key = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "StaticResource":
                    if (scope.TryGetValue(key, out var value))
                    {
                        return value;
                    }
                    if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                    {
                        return value;
                    }
                    throw new XamlParseException($"StaticResource not found for key {key}");
                case "DynamicResource":
                    return new DynamicResource(key);
                default:
                    return text;
            }
        }
    }
}

namespace Xamarin.Forms.Xaml
{
    [Flags]
    public enum XamlCompilationOptions
    {
        Skip = 1,
        Compile = 2
    }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class, Inherited = false)]
    public sealed class XamlCompilationAttribute : Attribute
    {
        public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions)
        {
            XamlCompilationOptions = xamlCompilationOptions;
        }

        public XamlCompilationOptions XamlCompilationOptions { get; set; }
    }

    public class XamlParseException : Exception
    {
        public XamlParseException(string message) : base(message)
        {
        }
    }
}
