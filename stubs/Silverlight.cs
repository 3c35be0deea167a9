// Stand-in for the Silverlight runtime and the browser plug-in that hosts it: the types the app
// and its XAML use, with no layout or drawing, and the XAML loading behind InitializeComponent.
namespace System.Windows {
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Xml.Linq;

    public class Application {
        public static Application Current { get; private set; }

        public event EventHandler<StartupEventArgs> Startup;
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public UIElement RootVisual { get; set; }

        public Application() {
            Current = this;
        }

        protected void InitializeComponent() {
            XamlLoader.Load(this);
        }

        internal void Start() {
            this.Run(() => this.Startup?.Invoke(this, new StartupEventArgs()));
        }

        internal void Stop() {
            this.Run(() => this.Exit?.Invoke(this, EventArgs.Empty));
        }

        // Runs app code as the plug-in does: what it throws goes to UnhandledException, and goes
        // on unless a handler marks it handled.
        internal void Run(Action work) {
            try {
                work();
            } catch (Exception exception) {
                var e = new ApplicationUnhandledExceptionEventArgs(exception);
                this.UnhandledException?.Invoke(this, e);
                if (!e.Handled) {
                    throw;
                }
            }
        }
    }

    public class StartupEventArgs : EventArgs {
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs {
        public ApplicationUnhandledExceptionEventArgs(Exception exceptionObject) {
            this.ExceptionObject = exceptionObject;
        }

        public Exception ExceptionObject { get; private set; }
        public bool Handled { get; set; }
    }

    public class Deployment {
        public static Deployment Current { get; } = new Deployment();
        public Threading.Dispatcher Dispatcher { get; } = new Threading.Dispatcher();
    }

    public class UIElement {
    }

    // Builds an object's members from the XAML of its class, embedded in its assembly.
    internal static class XamlLoader {
        private const string XamlNamespace = "http://schemas.microsoft.com/winfx/2006/xaml";

        internal static Dictionary<string, object> Load(object root) {
            var names = new Dictionary<string, object>();
            using (var stream = root.GetType().Assembly.GetManifestResourceStream(root.GetType().Name + ".xaml")) {
                Fill(root, XElement.Load(stream), names);
            }
            return names;
        }

        private static Type Resolve(XNamespace xmlns, string name) {
            var uri = xmlns.NamespaceName;
            var namespaces = uri.StartsWith("clr-namespace:")
                ? new[] { uri.Substring(14).Split(';')[0] }
                : new[] { "System.Windows", "System.Windows.Controls" };
            return namespaces.Select(n => typeof(XamlLoader).Assembly.GetType(n + "." + name)).First(t => t != null);
        }

        private static object Create(XElement element, Dictionary<string, object> names) {
            var item = Activator.CreateInstance(Resolve(element.Name.Namespace, element.Name.LocalName));
            Fill(item, element, names);
            return item;
        }

        private static void Fill(object item, XElement element, Dictionary<string, object> names) {
            var type = item.GetType();
            foreach (var attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration)) {
                var name = attribute.Name.LocalName.Split('.');
                if (attribute.Name.Namespace == XamlNamespace) {
                    if (name[0] == "Name") {
                        names[attribute.Value] = item;
                    }
                } else if (name.Length == 2) {
                    // An attached member, Owner.Prop, is set through Owner.SetProp.
                    var setter = Resolve(element.GetDefaultNamespace(), name[0]).GetMethod("Set" + name[1]);
                    setter.Invoke(null, new[] { item, Convert(attribute.Value, setter.GetParameters()[1].ParameterType, names) });
                } else {
                    var property = type.GetProperty(name[0]);
                    property.SetValue(item, Convert(attribute.Value, property.PropertyType, names));
                }
            }
            foreach (var child in element.Elements()) {
                var name = child.Name.LocalName.Split('.');
                if (name.Length == 2) {
                    var property = type.GetProperty(name[1]);
                    foreach (var value in child.Elements().Select(e => Create(e, names))) {
                        if (property.GetValue(item) is IList list) {
                            list.Add(value);
                        } else {
                            property.SetValue(item, value);
                        }
                    }
                } else if (type.GetProperty("Children")?.GetValue(item) is IList children) {
                    children.Add(Create(child, names));
                } else {
                    type.GetProperty("Content").SetValue(item, Create(child, names));
                }
            }
            (item as ISupportInitialize)?.EndInit();
        }

        // Turns an attribute's text into the member's type; {Binding P, ElementName=X} takes X's P.
        private static object Convert(string text, Type type, Dictionary<string, object> names) {
            if (!text.StartsWith("{Binding")) {
                return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);
            }
            string path = null, elementName = null;
            foreach (var part in text.Trim('{', '}').Substring(7).Split(',').Select(p => p.Split('='))) {
                if (part.Length == 1 || part[0].Trim() == "Path") {
                    path = part[part.Length - 1].Trim();
                } else if (part[0].Trim() == "ElementName") {
                    elementName = part[1].Trim();
                }
            }
            // The bound value is read once, while the attribute is set; unlike a Silverlight
            // binding, later changes to the source property are not passed on.
            var source = names[elementName];
            return source.GetType().GetProperty(path).GetValue(source);
        }
    }
}

namespace System.Windows.Threading {
    // Work given to the dispatcher runs at once, as app code of the plug-in.
    public class Dispatcher {
        /// <summary>
        /// Unlike Silverlight, where BeginInvoke queues the work on the UI thread and returns
        /// before it runs, the caller here waits for the work and gets any exception that no
        /// handler marks handled.
        /// </summary>
        public void BeginInvoke(Action work) {
            Application.Current.Run(work);
        }
    }
}

namespace System.Windows.Controls {
    using System.Collections.Generic;

    public class UserControl : UIElement {
        private Dictionary<string, object> names;

        public UIElement Content { get; set; }

        protected void InitializeComponent() {
            this.names = XamlLoader.Load(this);
        }

        public object FindName(string name) {
            return this.names.GetValueOrDefault(name);
        }
    }

    public class Grid : UIElement {
        private static readonly Dictionary<UIElement, int> rows = new Dictionary<UIElement, int>();

        public string Background { get; set; }
        public List<RowDefinition> RowDefinitions { get; } = new List<RowDefinition>();
        public List<UIElement> Children { get; } = new List<UIElement>();

        public static void SetRow(UIElement element, int value) {
            // Rows are kept in a static table that nothing reads, unlike Silverlight, which stores
            // Grid.Row on the element and uses it for layout.
            rows[element] = value;
        }
    }

    public class RowDefinition {
        public string Height { get; set; }
    }
}

namespace System.Windows.Browser {
    // The hosting page: its address, and its script, which shows what it evaluates on standard error.
    public static class HtmlPage {
        public static HtmlWindow Window { get; } = new HtmlWindow();
        public static HtmlDocument Document { get; } = new HtmlDocument();
    }

    public class HtmlWindow {
        /// <summary>
        /// The code is never run and the result is always null, unlike Silverlight, where Eval runs
        /// the script in the page and returns its value.
        /// </summary>
        public object Eval(string code) {
            Console.Error.WriteLine(code);
            return null;
        }
    }

    public class HtmlDocument {
        public Uri DocumentUri { get; internal set; }
    }
}

namespace System.Windows.Ink {
}

namespace System.Windows.Media.Animation {
}
