// Stand-in for Xamarin.Forms (XAML runtime loader): builds the tree of a class's embedded .xaml into the instance, as Xamarin.Forms.Xaml does.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using TypeDescriptor = System.ComponentModel.TypeDescriptor;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Xaml
{
    public static class Extensions
    {
        public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType)
        {
            new XamlLoader(view, new List<object>(), new List<INameScope>()).Load(XamlLoader.Find(callingType));
            return view;
        }
    }

    sealed class XamlLoader : IServiceProvider
    {
        static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2009/xaml", XF = "http://xamarin.com/schemas/2014/forms";
        const BindingFlags Static = BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy;
        static readonly ConcurrentDictionary<Assembly, Dictionary<string, XElement>> Pages = new ConcurrentDictionary<Assembly, Dictionary<string, XElement>>();
        static readonly ConcurrentDictionary<(string, string), Type> Types = new ConcurrentDictionary<(string, string), Type>();
        static bool scanned;

        readonly object root;
        readonly List<object> stack;      // the objects being built, outermost first
        readonly List<INameScope> scopes; // the name scopes in force, innermost last

        public XamlLoader(object root, List<object> stack, List<INameScope> scopes) { this.root = root; this.stack = stack; this.scopes = scopes; }

        /// <summary>
        /// Xamarin.Forms finds a class's XAML through the assembly's XamlResourceId attributes;
        /// this stub parses every embedded .xaml resource, skips malformed ones and matches the
        /// type's full name against each root's x:Class, the first one winning when two share a
        /// class.
        /// </summary>
        internal static XElement Find(Type type) =>
            Pages.GetOrAdd(type.Assembly, a => a.GetManifestResourceNames().Where(n => n.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase))
                .Select(n => { try { using (var s = a.GetManifestResourceStream(n)) return XDocument.Load(s, LoadOptions.SetLineInfo).Root; } catch (XmlException) { return null; } })
                .Where(r => r?.Attribute(X + "Class") != null).GroupBy(r => r.Attribute(X + "Class").Value).ToDictionary(g => g.Key, g => g.First()))
            .TryGetValue(type.FullName, out var e) ? e : throw new XamlParseException($"No well-formed embedded .xaml with x:Class=\"{type.FullName}\" in {type.Assembly.GetName().Name}");

        internal void Load(XElement e)
        {
            scopes.Add(new NameScope());
            NameScope.SetNameScope((BindableObject)root, scopes[0]);
            Fill(root, e, null);
        }

        object Create(XElement e)
        {
            var t = Resolve(e.Name.Namespace, e.Name.LocalName) ?? throw Error(e, $"Type {e.Name.LocalName} not found in {e.Name.NamespaceName}");
            if (t == typeof(DataTemplate)) return Template(e.Elements().Single());
            if (!e.HasElements && !string.IsNullOrWhiteSpace(e.Value)) return Convert(e.Value.Trim(), t, null, null, e);
            HashSet<string> used = null;
            // Only x:Arguments is honoured for construction here; an x:FactoryMethod attribute,
            // which Xamarin.Forms supports, is skipped with the other x: attributes in Fill, and
            // Activator picks the constructor from the argument values.
            var args = e.Element(X + "Arguments");
            var o = args != null ? Activator.CreateInstance(t, args.Elements().Select(Create).ToArray())
                : t.IsValueType || t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : Construct(t, e, out used);
            Fill(o, e, used);
            return o;
        }

        // a type without a parameterless constructor (Style, Trigger): constructor parameters named like attributes
        object Construct(Type t, XElement e, out HashSet<string> used)
        {
            foreach (var c in t.GetConstructors())
            {
                var ps = c.GetParameters();
                // Xamarin.Forms maps attributes to constructor parameters through their
                // [Parameter] attribute; this stub compares each parameter's own name with the
                // attribute names ignoring case, so targetType matches TargetType, and the first
                // constructor whose parameters all match is used.
                var attrs = ps.Select(p => e.Attributes().FirstOrDefault(a => string.Equals(a.Name.LocalName, p.Name, StringComparison.OrdinalIgnoreCase))).ToArray();
                if (attrs.Any(a => a == null)) continue;
                used = new HashSet<string>(attrs.Select(a => a.Name.LocalName));
                return c.Invoke(ps.Select((p, i) => Value(attrs[i].Value, e) is var v && v is string s ? Convert(s, p.ParameterType, null, null, e) : v).ToArray());
            }
            throw Error(e, $"{t} has no constructor the XAML can call");
        }

        void Fill(object o, XElement e, HashSet<string> used)
        {
            stack.Add(o);
            var name = (string)e.Attribute(X + "Name");
            if (name != null)
            {
                scopes[scopes.Count - 1].RegisterName(name, o);
                if (o is Element el) el.StyleId = name;
            }
            foreach (var a in e.Attributes().Where(a => !a.IsNamespaceDeclaration && a.Name.Namespace != X && used?.Contains(a.Name.LocalName) != true)
                .OrderBy(a => a.Name.LocalName != "Property"))
            {
                var (owner, prop) = Split(a.Name.Namespace == XNamespace.None ? e.GetDefaultNamespace() : a.Name.Namespace, a.Name.LocalName, e);
                Set(o, owner, prop, Value(a.Value, e), e);
            }
            foreach (var c in e.Elements().Where(c => c.Name != X + "Arguments"))
            {
                if (c.Name.LocalName.Contains('.'))
                {
                    var (owner, prop) = Split(c.Name.Namespace, c.Name.LocalName, c);
                    foreach (var k in c.Elements()) Assign(o, owner, prop, Create(k), k);
                }
                else if (o is ResourceDictionary) Add(o, Create(c), c);
                else Assign(o, null, ContentProperty(o.GetType()) ?? throw Error(c, $"{o.GetType()} has no content property"), Create(c), c);
            }
            stack.RemoveAt(stack.Count - 1);
        }

        (Type, string) Split(XNamespace ns, string name, XElement e)
        {
            int d = name.LastIndexOf('.');
            return d < 0 ? (null, name) : (Resolve(ns, name.Substring(0, d)) ?? throw Error(e, $"Type {name.Substring(0, d)} not found"), name.Substring(d + 1));
        }

        static (BindableProperty, PropertyInfo, Type) Member(object o, Type owner, string name)
        {
            var t = owner == null || owner.IsInstanceOfType(o) ? o.GetType() : owner;
            var bp = t.GetField(name + "Property", Static)?.GetValue(null) as BindableProperty;
            PropertyInfo pi = null;
            for (var x = t == o.GetType() ? t : null; x != null && pi == null; x = x.BaseType)
                pi = x.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            return (bp, pi, bp?.ReturnType ?? pi?.PropertyType);
        }

        void Set(object o, Type owner, string name, object v, XElement e)
        {
            var (bp, pi, type) = Member(o, owner, name);
            if (type == null)
            {
                var ev = o.GetType().GetEvent(name) ?? throw Error(e, $"{o.GetType()} has no property or event {name}");
                ev.AddEventHandler(o, Handler(ev.EventHandlerType, (string)v, e));
            }
            else if (v is DynamicResource d && bp != null) ((BindableObject)o).SetDynamicResource(bp, d.Key);
            else if (v is BindingBase b && bp != null && !typeof(BindingBase).IsAssignableFrom(type)) ((BindableObject)o).SetBinding(bp, b);
            else
            {
                if (v is string s) // a setter's or trigger's Value takes the type of its Property
                    v = type == typeof(object) && name == "Value" && o.GetType().GetProperty("Property")?.GetValue(o) is BindableProperty p
                        ? Convert(s, p.ReturnType, p.PropertyName, o, e) : Convert(s, type, name, o, e);
                if (bp != null) ((BindableObject)o).SetValue(bp, v);
                else pi.SetValue(o, v);
            }
        }

        // property elements and content: set the property, or add to the collection it holds
        void Assign(object o, Type owner, string name, object v, XElement e)
        {
            var (bp, pi, type) = Member(o, owner, name);
            if (type == null) throw Error(e, $"{o.GetType()} has no property {name}");
            if (v == null || v is BindingBase || type.IsInstanceOfType(v)) Set(o, owner, name, v, e);
            else Add((bp != null ? ((BindableObject)o).GetValue(bp) : pi.GetValue(o)) ?? throw Error(e, $"{name} is null"), v, e);
        }

        void Add(object list, object item, XElement e)
        {
            var key = (string)e.Attribute(X + "Key");
            if (list is ResourceDictionary rd)
            {
                if (key != null) rd.Add(key, item);
                else rd.Add((Style)item);
            }
            else if (list is IList l) l.Add(item);
            else (list.GetType().GetInterfaces().Append(list.GetType()).SelectMany(i => i.GetMethods())
                    .FirstOrDefault(m => m.Name == "Add" && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(item))
                    ?? throw Error(e, $"Cannot add {item?.GetType()} to {list.GetType()}")).Invoke(list, new[] { item });
        }

        static string ContentProperty(Type t)
        {
            for (; t != null; t = t.BaseType)
                if (t.GetCustomAttribute<ContentPropertyAttribute>(false) is ContentPropertyAttribute a) return a.Name;
            return null;
        }

        Delegate Handler(Type type, string method, XElement e)
        {
            for (var t = root.GetType(); t != null; t = t.BaseType)
                if (t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) is MethodInfo m)
                    return Delegate.CreateDelegate(type, root, m);
            throw Error(e, $"{root.GetType()} has no method {method}");
        }

        DataTemplate Template(XElement content)
        {
            var outer = stack.ToList();
            var outerScopes = scopes.ToList();
            return new DataTemplate(() => new XamlLoader(root, outer.ToList(), outerScopes.ToList()).Instance(content));
        }

        object Instance(XElement content)
        {
            var scope = new NameScope();
            scopes.Add(scope);
            var v = Create(content);
            if (v is BindableObject b) NameScope.SetNameScope(b, scope);
            return v;
        }

        object Value(string s, XElement e) => s.StartsWith("{}") ? s.Substring(2) : s.StartsWith("{") ? Markup(s, e) : s;

        // {Name positional, Key=Value, Key='quoted, text', Key={Nested ...}}
        object Markup(string s, XElement e)
        {
            int i = 1;
            while (i < s.Length && !char.IsWhiteSpace(s[i]) && s[i] != '}') i++;
            var (ns, name) = QName(s.Substring(1, i - 1), e);
            var parts = new List<string>();
            var sb = new StringBuilder();
            for (int depth = 0, q = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (q != 0) { if (c == q) q = 0; }
                else if (c == '\'' || c == '"') q = c;
                else if (c == '{') depth++;
                else if (c == '}' && depth-- == 0) break;
                else if (c == ',' && depth == 0) { parts.Add(sb.ToString()); sb.Clear(); continue; }
                sb.Append(c);
            }
            parts.Add(sb.ToString());
            var args = parts.Where(p => p.Trim().Length > 0).Select(p =>
            {
                var m = Regex.Match(p, @"^\s*([\w.:]+)\s*=(.*)$", RegexOptions.Singleline);
                var v = (m.Success ? m.Groups[2].Value : p).Trim();
                return (Key: m.Success ? m.Groups[1].Value : null,
                        Value: v.Length > 1 && (v[0] == '\'' || v[0] == '"') && v[v.Length - 1] == v[0] ? v.Substring(1, v.Length - 2) : Value(v, e));
            }).ToList();
            object Arg(string key) => args.FirstOrDefault(a => a.Key == key).Value;
            if (ns == X || ns == XF)
                switch (name)
                {
                    case "StaticResource": return Resource((string)(Arg(null) ?? Arg("Key")), e);
                    case "DynamicResource": return new DynamicResource((string)(Arg(null) ?? Arg("Key")));
                    case "Reference": return FindByName((string)(Arg(null) ?? Arg("Name"))) ?? throw Error(e, $"x:Reference {Arg(null) ?? Arg("Name")} not found");
                    case "Type": return TypeOf((string)(Arg(null) ?? Arg("TypeName")), e);
                    case "Null": return null;
                    case "OnPlatform": return Arg(Device.RuntimePlatform) ?? Arg("Default");
                    case "Static":
                        var member = (string)(Arg(null) ?? Arg("Member"));
                        int d = member.LastIndexOf('.');
                        var t = TypeOf(member.Substring(0, d), e);
                        var f = t.GetField(member.Substring(d + 1), Static);
                        return f != null ? f.GetValue(null) : t.GetProperty(member.Substring(d + 1), Static)?.GetValue(null);
                }
            var type = Resolve(ns, name) ?? Resolve(ns, name + "Extension") ?? throw Error(e, $"Markup extension {name} not found");
            var o = Activator.CreateInstance(type);
            foreach (var (k, v) in args) Set(o, null, k ?? ContentProperty(type) ?? "Path", v, e);
            return o is IMarkupExtension me ? me.ProvideValue(this) : o;
        }

        object Resource(string key, XElement e)
        {
            foreach (var o in stack.AsEnumerable().Reverse().Append(Application.Current))
                if ((o as ResourceDictionary ?? (o is IResourcesProvider p && p.IsResourcesCreated ? p.Resources : null))?.TryGetValue(key, out var v) == true)
                    return v;
            throw Error(e, $"StaticResource not found for key {key}");
        }

        // attribute text -> property type: Type, BindableProperty, named font sizes, Color, GridLength, ImageSource,
        // static members (LayoutOptions, Keyboard, named colors, enum values), the framework's converters (primitives, enums, flags),
        // and constructors of doubles ("1,2,3,4": Thickness, Rectangle, CornerRadius)
        object Convert(string s, Type t, string name, object target, XElement e)
        {
            var u = Nullable.GetUnderlyingType(t) ?? t;
            if (u.IsInstanceOfType(s)) return s;
            if (u == typeof(Type)) return TypeOf(s, e);
            if (u == typeof(BindableProperty)) return Property(s, e);
            if (u == typeof(double) && name == "FontSize" && s.Length > 0 && char.IsLetter(s[0])) return Device.GetNamedSize(Enum.Parse<NamedSize>(s), target.GetType());
            if (u == typeof(Color) && s.StartsWith("#")) return Color.FromHex(s);
            if (u == typeof(GridLength)) return new GridLengthTypeConverter().ConvertFromInvariantString(s);
            if (typeof(ImageSource).IsAssignableFrom(u))
                return Uri.TryCreate(s, UriKind.Absolute, out var uri) && uri.Scheme != "file" ? ImageSource.FromUri(uri) : ImageSource.FromFile(s);
            var st = (object)u.GetField(s, Static | BindingFlags.IgnoreCase) ?? u.GetProperty(s, Static | BindingFlags.IgnoreCase);
            var sv = (st as FieldInfo)?.GetValue(null) ?? (st as PropertyInfo)?.GetValue(null);
            if (u.IsInstanceOfType(sv)) return sv;
            var tc = TypeDescriptor.GetConverter(u);
            if (tc.CanConvertFrom(typeof(string))) return tc.ConvertFromInvariantString(s);
            var nums = s.Split(',').Select(p => double.TryParse(p, NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? n : (double?)null).ToArray();
            var ctor = nums.Any(n => n == null) ? null
                : u.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == nums.Length && c.GetParameters().All(p => p.ParameterType == typeof(double)));
            return ctor?.Invoke(nums.Cast<object>().ToArray()) ?? throw Error(e, $"Cannot convert \"{s}\" to {t}");
        }

        BindableProperty Property(string s, XElement e)
        {
            var (ns, local) = QName(s, e);
            int d = local.LastIndexOf('.');
            var t = d > 0 ? Resolve(ns, local.Substring(0, d))
                : stack.AsEnumerable().Reverse().Select(o => o.GetType().GetProperty("TargetType")?.GetValue(o) as Type).FirstOrDefault(x => x != null);
            return t?.GetField(local.Substring(d + 1) + "Property", Static)?.GetValue(null) as BindableProperty ?? throw Error(e, $"No bindable property {s} on {t}");
        }

        static (XNamespace, string) QName(string s, XElement e)
        {
            int i = s.IndexOf(':');
            return i < 0 ? (e.GetDefaultNamespace(), s) : (e.GetNamespaceOfPrefix(s.Substring(0, i)), s.Substring(i + 1));
        }

        Type TypeOf(string s, XElement e)
        {
            var (ns, local) = QName(s, e);
            return Resolve(ns, local) ?? throw Error(e, $"Type {s} not found");
        }

        // xmlns -> CLR namespaces; clr-namespace types are looked for in every loaded assembly, whatever assembly= says
        static Type Resolve(XNamespace ns, string name)
        {
            var uri = ns?.NamespaceName ?? "";
            if (Types.TryGetValue((uri, name), out var t)) return t;
            // x: elements resolve only to System types here, so x:String or x:Int32 work, but
            // x:Array, which Xamarin.Forms supports, finds the abstract System.Array and fails in
            // Construct.
            var clr = ns == XF ? new[] { "Xamarin.Forms", "Xamarin.Forms.Xaml" } : ns == X ? new[] { "System" }
                : uri == "http://prismlibrary.com" ? new[] { "Prism.Mvvm" }
                : uri.StartsWith("clr-namespace:") ? new[] { uri.Substring(14).Split(';')[0].Trim() } : new string[0];
            Type Search() => AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => clr.Select(n => a.GetType(n + "." + name))).FirstOrDefault(x => x != null);
            t = Search();
            if (t == null && !scanned)
            {
                scanned = true;
                foreach (var f in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                    try { Assembly.Load(AssemblyName.GetAssemblyName(f)); } catch (Exception) { }
                t = Search();
            }
            return Types.GetOrAdd((uri, name), t);
        }

        XamlParseException Error(XElement e, string message)
        {
            var li = (IXmlLineInfo)e;
            return new XamlParseException($"{root.GetType().FullName}.xaml({li.LineNumber},{li.LinePosition}): {message}");
        }

        /// <summary>
        /// Only requests for a type the loader itself is (object or IServiceProvider) are answered;
        /// the IProvideValueTarget, IXamlTypeResolver and IRootObjectProvider services that
        /// Xamarin.Forms hands to markup extensions give null here.
        /// </summary>
        public object GetService(Type serviceType) => serviceType.IsInstanceOfType(this) ? this : null;
        public object FindByName(string name)
        {
            for (int i = scopes.Count - 1; i >= 0; i--)
                if (scopes[i].FindByName(name) is object o) return o;
            return null;
        }
    }
}
