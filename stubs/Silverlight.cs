// Stand-in for the Silverlight browser plug-in: only the members this application calls.
// It draws nothing; LoadComponent reads embedded XAML as plainly as MainPage.xaml needs.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Threading;
using System.Xml.Linq;

namespace System.Windows
{
	public delegate void StartupEventHandler(object sender, StartupEventArgs e);

	public delegate void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e);

	public class StartupEventArgs : EventArgs
	{
	}

	public class ApplicationUnhandledExceptionEventArgs : EventArgs
	{
		public Exception ExceptionObject { get; internal set; }
		public bool Handled { get; set; }
	}

	public class Application
	{
		private const string XamlNamespace = "http://schemas.microsoft.com/winfx/2006/xaml";

		public Application()
		{
			Current = this;
		}

		public static Application Current { get; private set; }
		public UIElement RootVisual { get; set; }
		public event StartupEventHandler Startup;
		public event EventHandler Exit;
		public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

		// What the plug-in does once it has created the application.
		public void Start()
		{
			this.Startup(this, new StartupEventArgs());
			Deployment.Current.Dispatcher.Run();
		}

		internal void OnUnhandledException(ApplicationUnhandledExceptionEventArgs e)
		{
			if (this.UnhandledException != null)
				this.UnhandledException(this, e);
		}

		public static void LoadComponent(object component, Uri resourceLocator)
		{
			List<Action> bindings = new List<Action>();
			// Only the file name in the URI is used, and it is looked up among this assembly's
			// embedded resources. Silverlight instead loads the resource from the assembly that
			// the URI names.
			using (Stream stream = typeof(Application).Assembly.GetManifestResourceStream(Path.GetFileName(resourceLocator.OriginalString)))
			{
				Load(component, XElement.Load(stream), component as FrameworkElement, bindings);
			}
			foreach (Action binding in bindings)
			{
				binding();
			}
		}

		private static Type Resolve(XNamespace xmlNamespace, string name)
		{
			string uri = xmlNamespace.NamespaceName;
			string clrNamespace = uri == XamlNamespace + "/presentation" ? "System.Windows.Controls"
				: uri == "http://schemas.telerik.com/2008/xaml/presentation" ? "Telerik.Windows.Controls" : uri.Substring("clr-namespace:".Length);
			return typeof(Application).Assembly.GetType(clrNamespace + "." + name, true);
		}

		private static object Create(XElement element, FrameworkElement root, List<Action> bindings)
		{
			object created = Activator.CreateInstance(Resolve(element.Name.Namespace, element.Name.LocalName));
			Load(created, element, root, bindings);
			return created;
		}

		private static void Load(object target, XElement element, FrameworkElement root, List<Action> bindings)
		{
			foreach (XAttribute attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration))
			{
				if (attribute.Name == XName.Get("Name", XamlNamespace))
					root._names[attribute.Value] = target;
				if (attribute.Name.NamespaceName == XamlNamespace)
					continue;
				string[] parts = attribute.Name.LocalName.Split('.');
				Type type;
				Action<object> set;
				if (parts.Length == 2)
				{
					MethodInfo setter = Resolve(attribute.Name.Namespace, parts[0]).GetMethod("Set" + parts[1]);
					type = setter.GetParameters()[1].ParameterType;
					set = value => setter.Invoke(null, new[] { target, value });
				}
				else
				{
					PropertyInfo property = target.GetType().GetProperty(parts[0]);
					type = property.PropertyType;
					set = value => property.SetValue(target, value);
				}
				string text = attribute.Value;
				if (text.StartsWith("{Binding "))
				{
					FrameworkElement bound = (FrameworkElement)target;
					string path = text.Substring(9, text.Length - 10);
					// The binding value is read once, after the whole tree has loaded, and is
					// never updated afterwards. A Silverlight Binding tracks changes to its
					// source.
					bindings.Add(() => set(bound.DataContext.GetType().GetProperty(path).GetValue(bound.DataContext)));
				}
				else
				{
					set(Convert.ChangeType(text, type));
				}
			}
			foreach (XElement child in element.Elements())
			{
				string[] parts = child.Name.LocalName.Split('.');
				if (parts.Length == 2)
				{
					target.GetType().GetProperty(parts[1]).SetValue(target, Create(child.Elements().Single(), root, bindings));
					continue;
				}
				FrameworkElement created = (FrameworkElement)Create(child, root, bindings);
				created.Parent = (FrameworkElement)target;
				PropertyInfo children = target.GetType().GetProperty("Children");
				if (children != null)
					((IList)children.GetValue(target)).Add(created);
				else
					target.GetType().GetProperty("Content").SetValue(target, created);
			}
		}
	}

	public class Deployment
	{
		public static Deployment Current { get; } = new Deployment();
		public Dispatcher Dispatcher { get; } = new Dispatcher();
	}

	public class DependencyPropertyChangedEventArgs : EventArgs
	{
		public object NewValue { get; internal set; }
	}

	public class PropertyMetadata
	{
		internal readonly object _defaultValue;
		internal readonly PropertyChangedCallback _propertyChangedCallback;

		public PropertyMetadata(object defaultValue, PropertyChangedCallback propertyChangedCallback)
		{
			this._defaultValue = defaultValue;
			this._propertyChangedCallback = propertyChangedCallback;
		}
	}

	public class DependencyProperty
	{
		internal PropertyMetadata _metadata;

		public static DependencyProperty RegisterAttached(string name, Type propertyType, Type ownerType, PropertyMetadata defaultMetadata)
		{
			// The name, property type and owner type are ignored in this stub, so SetValue accepts
			// a value of any type. Silverlight checks the value against the registered type.
			return new DependencyProperty { _metadata = defaultMetadata };
		}
	}

	public class DependencyObject
	{
		private readonly Dictionary<DependencyProperty, object> _values = new Dictionary<DependencyProperty, object>();

		public object GetValue(DependencyProperty dp)
		{
			object value;
			return this._values.TryGetValue(dp, out value) ? value : dp._metadata._defaultValue;
		}

		public void SetValue(DependencyProperty dp, object value)
		{
			object oldValue = this.GetValue(dp);
			this._values[dp] = value;
			// The callback's arguments carry only NewValue here. Silverlight's
			// DependencyPropertyChangedEventArgs also gives OldValue and Property.
			if (!object.Equals(oldValue, value) && dp._metadata._propertyChangedCallback != null)
				dp._metadata._propertyChangedCallback(this, new DependencyPropertyChangedEventArgs { NewValue = value });
		}
	}

	public class UIElement : DependencyObject
	{
	}

	public class FrameworkElement : UIElement
	{
		internal readonly Dictionary<string, object> _names = new Dictionary<string, object>();
		private object _dataContext;

		public FrameworkElement Parent { get; internal set; }

		public object DataContext
		{
			get { return this._dataContext ?? (this.Parent == null ? null : this.Parent.DataContext); }
			set { this._dataContext = value; }
		}

		public object FindName(string name)
		{
			object element;
			this._names.TryGetValue(name, out element);
			return element;
		}
	}
}

namespace System.Windows.Controls
{
	public class UserControl : FrameworkElement
	{
		public UIElement Content { get; set; }
	}

	public class StackPanel : FrameworkElement
	{
		public IList<UIElement> Children { get; } = new List<UIElement>();
	}

	public class ItemsControl : FrameworkElement
	{
		public ItemsControl()
		{
			this.ItemContainerGenerator = new ItemContainerGenerator(this);
		}

		public IEnumerable ItemsSource { get; set; }
		public string DisplayMemberPath { get; set; }
		public ItemContainerGenerator ItemContainerGenerator { get; private set; }

		protected internal virtual FrameworkElement GetContainerForItemOverride()
		{
			return new FrameworkElement();
		}
	}

	public class ItemContainerGenerator
	{
		private readonly ItemsControl _owner;
		private readonly Dictionary<object, FrameworkElement> _containers = new Dictionary<object, FrameworkElement>();

		internal ItemContainerGenerator(ItemsControl owner)
		{
			this._owner = owner;
		}

		// Made once per item of the owner's ItemsSource; null for anything else.
		public DependencyObject ContainerFromItem(object item)
		{
			if (item == null || this._owner.ItemsSource == null || !this._owner.ItemsSource.Cast<object>().Contains(item))
				return null;
			FrameworkElement container;
			// This stub creates the container on the first request. Silverlight returns null for
			// an item until the control has generated its container.
			if (!this._containers.TryGetValue(item, out container))
			{
				container = this._owner.GetContainerForItemOverride();
				container.DataContext = item;
				container.Parent = this._owner;
				this._containers.Add(item, container);
			}
			return container;
		}
	}
}

namespace System.Windows.Threading
{
	public class Dispatcher
	{
		private readonly Queue<Action> _queue = new Queue<Action>();

		public void BeginInvoke(Action action)
		{
			this._queue.Enqueue(action);
		}

		// Runs the queue until it is empty; an exception out of it is swallowed only where the
		// application's UnhandledException handler set Handled.
		public void Run()
		{
			while (this._queue.Count > 0)
			{
				try
				{
					this._queue.Dequeue()();
				}
				catch (Exception exception)
				{
					ApplicationUnhandledExceptionEventArgs e = new ApplicationUnhandledExceptionEventArgs { ExceptionObject = exception };
					Application.Current.OnUnhandledException(e);
					if (!e.Handled)
						throw;
				}
			}
		}
	}
}

namespace System.Windows.Browser
{
	public static class HtmlPage
	{
		public static HtmlWindow Window { get; } = new HtmlWindow();
	}

	public class HtmlWindow
	{
		// The page would run the script; this writes it to standard error.
		public object Eval(string code)
		{
			Console.Error.WriteLine(code);
			return null;
		}
	}
}

namespace System.Windows.Ink
{
}

namespace System.Windows.Media.Animation
{
}
