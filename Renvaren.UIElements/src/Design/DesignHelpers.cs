using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Renvaren.UIElements.Design
{
	/// <summary>
	/// Reaches members by name, public or not, so that designers serve any element type. A member
	/// the target does not have is skipped: the getter returns null.
	/// </summary>
	public static class ReflectionHelper
	{
		private const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;

		/// <summary>The most derived property named name, so a property hidden with new is not ambiguous.</summary>
		private static PropertyInfo FindProperty(object target, string name)
		{
			for (Type type = target == null ? null : target.GetType(); type != null; type = type.BaseType)
			{
				PropertyInfo property = type.GetProperty(name, Members);
				if (property != null)
					return property;
			}
			return null;
		}

		public static object GetProperty(object target, string name)
		{
			PropertyInfo property = FindProperty(target, name);
			return property != null ? property.GetValue(target, null) : null;
		}

		public static void SetProperty(object target, string name, object value)
		{
			PropertyInfo property = FindProperty(target, name);
			if (property != null)
				property.SetValue(target, value, null);
		}

		public static void InvokeMethod(object target, string name, Type[] types, object[] args)
		{
			MethodInfo method = target == null ? null : target.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, types, null);
			if (method != null)
				method.Invoke(target, args);
		}

		public static void InvokeMethod(object target, string name, object[] args)
		{
			InvokeMethod(target, name, args == null ? Type.EmptyTypes : Type.GetTypeArray(args), args);
		}
	}

	public static class Utils
	{
		/// <summary>
		/// Paints the designer's element at its place in the host, then what its designer adds;
		/// rect limits the painting, an empty rect paints the whole element. The clip is given back.
		/// </summary>
		public static void DrawElement(UIElementDesigner designer, PaintEventArgs e, Rectangle rect)
		{
			UIElement element = designer.Component as UIElement;
			if (element == null)
				return;
			Rectangle bounds = designer.BoundsInContainer;
			System.Drawing.Drawing2D.GraphicsState state = e.Graphics.Save();
			element.DrawElement(new UIPaintEventArgs(e.Graphics, rect.IsEmpty ? bounds : rect), bounds.Location);
			e.Graphics.Restore(state);
			designer.OnPaintElement(element, e, bounds);
		}
	}

	/// <summary>Expands a sub-element in the property grid without the properties that its owner sets.</summary>
	public class BaseElementConverter : ExpandableObjectConverter
	{
		private readonly string[] m_filterProperties;

		public BaseElementConverter(string[] filterProperties)
		{
			m_filterProperties = filterProperties;
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			List<PropertyDescriptor> properties = new List<PropertyDescriptor>();
			foreach (PropertyDescriptor property in base.GetProperties(context, value, attributes))
				if (Array.IndexOf(m_filterProperties, property.Name) < 0)
					properties.Add(property);
			return new PropertyDescriptorCollection(properties.ToArray());
		}
	}

	/// <summary>
	/// A property whose default is the theme's value, given as its DefaultValueAttribute: it is
	/// serialized, shown bold and reset by that default.
	/// </summary>
	public class StyledPropertyDescriptor : PropertyDescriptor
	{
		private readonly PropertyDescriptor m_inner;

		/// <summary>host is the design host of the component; changes are reported through the component's site.</summary>
		public StyledPropertyDescriptor(PropertyDescriptor inner, IDesignerHost host, Attribute[] attrs)
			: base(inner, attrs)
		{
			m_inner = inner;
		}

		private object DefaultValue
		{
			get { return ((DefaultValueAttribute)Attributes[typeof(DefaultValueAttribute)]).Value; }
		}

		public override Type ComponentType { get { return m_inner.ComponentType; } }
		public override bool IsReadOnly { get { return m_inner.IsReadOnly; } }
		public override Type PropertyType { get { return m_inner.PropertyType; } }

		public override object GetValue(object c)
		{
			return m_inner.GetValue(c);
		}

		public override void SetValue(object c, object v)
		{
			m_inner.SetValue(c, v);
		}

		public override bool ShouldSerializeValue(object c)
		{
			return !Equals(DefaultValue, GetValue(c));
		}

		public override bool CanResetValue(object c)
		{
			return !IsReadOnly && ShouldSerializeValue(c);
		}

		public override void ResetValue(object c)
		{
			SetValue(c, DefaultValue);
		}
	}

	/// <summary>
	/// Adds the GridLocation property to the elements of grid panels while a grid panel designer
	/// is open on the host; the designers count their references per host.
	/// </summary>
	[ProvideProperty("GridLocation", typeof(IComponent))]
	public class GridLocationExtenderProvider : IExtenderProvider
	{
		private static readonly Dictionary<IDesignerHost, GridLocationExtenderProvider> s_providers = new Dictionary<IDesignerHost, GridLocationExtenderProvider>();
		private int m_references;

		public static void AddRef(IDesignerHost host)
		{
			GridLocationExtenderProvider provider;
			if (!s_providers.TryGetValue(host, out provider))
			{
				IExtenderProviderService service = (IExtenderProviderService)host.GetService(typeof(IExtenderProviderService));
				if (service == null)
					return;
				s_providers[host] = provider = new GridLocationExtenderProvider();
				service.AddExtenderProvider(provider);
			}
			provider.m_references++;
		}

		public static void Release(IDesignerHost host)
		{
			GridLocationExtenderProvider provider;
			if (s_providers.TryGetValue(host, out provider) && --provider.m_references == 0)
			{
				s_providers.Remove(host);
				IExtenderProviderService service = (IExtenderProviderService)host.GetService(typeof(IExtenderProviderService));
				if (service != null)
					service.RemoveExtenderProvider(provider);
			}
		}

		/// <summary>Elements placed in a grid have a GridLocation.</summary>
		public bool CanExtend(object extendee)
		{
			return extendee is UIElement && ReflectionHelper.GetProperty(extendee, "GridLocation") != null;
		}

		[Category("Layout"), TypeConverter(typeof(GridLocationConverter))]
		public object GetGridLocation(IComponent component)
		{
			return ReflectionHelper.GetProperty(component, "GridLocation");
		}

		public void SetGridLocation(IComponent component, object value)
		{
			ReflectionHelper.SetProperty(component, "GridLocation", value);
		}
	}

	public class OptionItemDesigner : UIBarItemDesigner
	{
	}

	public class OptionPageDesigner : OptionItemDesigner
	{
	}

	/// <summary>Edits a section's items; OptionItem itself is only their base, so each kind of item is offered.</summary>
	public class OptionItemCollectionEditor : System.ComponentModel.Design.CollectionEditor
	{
		public OptionItemCollectionEditor(Type type)
			: base(type)
		{
		}

		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(OptionLabel), typeof(OptionCheckBox), typeof(OptionSwitchButton), typeof(OptionRadioBox),
				typeof(OptionTextBox), typeof(OptionPage), typeof(OptionDateTime) };
		}
	}

	public class UIRollerCollectionEditor : System.ComponentModel.Design.CollectionEditor
	{
		public UIRollerCollectionEditor(Type type)
			: base(type)
		{
		}

		/// <summary>The type of the rollers that the editor adds.</summary>
		public Type ItemType
		{
			get { return CollectionItemType; }
		}
	}
}

namespace Renvaren.UIElements.Design.UITypeEditor
{
	public class UIBarItemCollectionEditor : System.ComponentModel.Design.CollectionEditor
	{
		public UIBarItemCollectionEditor(Type type)
			: base(type)
		{
		}

		/// <summary>The type of the bar items that the editor adds.</summary>
		public Type ItemType
		{
			get { return CollectionItemType; }
		}
	}
}

namespace Renvaren.UIElements.Design.Binding
{
	public static class ElementBindingHelper
	{
		/// <summary>The members of the items of dataSource's dataMember, after "(None)".</summary>
		public static List<string> GetDataSourcePropertyList(BindingContext ctx, object dataSource, string dataMember)
		{
			return GetDataSourcePropertyList(ctx, dataSource, dataMember, true, true, false);
		}

		/// <summary>
		/// The members of the items of dataSource's dataMember: all of them with scalars, else only
		/// those that hold lists. none puts the empty entry ("(None)") first; dataContext adds
		/// "(DataContext)", which stands for the source itself.
		/// </summary>
		public static List<string> GetDataSourcePropertyList(BindingContext ctx, object dataSource, string dataMember, bool scalars, bool none, bool dataContext)
		{
			List<string> list = new List<string>();
			if (none)
				list.Add(string.Empty);
			if (dataSource == null)
				return list;
			if (dataContext)
				list.Add("(DataContext)");
			foreach (PropertyDescriptor property in ctx[dataSource, dataMember ?? string.Empty].GetItemProperties())
				if (scalars || (typeof(IEnumerable).IsAssignableFrom(property.PropertyType) && property.PropertyType != typeof(string)))
					list.Add(property.Name);
			return list;
		}
	}
}

namespace Renvaren.UIElements.Design.Theme
{
	/// <summary>
	/// The values that a new component of the same type gets from the theme, for the properties
	/// given; a property without a value has none.
	/// </summary>
	public class DesignStyle
	{
		private readonly Hashtable m_values = new Hashtable();

		public DesignStyle(ISite site, object component, IDictionary properties)
		{
			IComponent fresh = TypeDescriptor.CreateInstance(site, component.GetType(), null, null) as IComponent;
			if (fresh == null)
				return;
			foreach (DictionaryEntry entry in properties)
			{
				PropertyDescriptor property = entry.Value as PropertyDescriptor;
				if (property != null)
					m_values[entry.Key] = property.GetValue(fresh);
			}
			fresh.Dispose();
		}

		public object this[string propertyName]
		{
			get { return m_values[propertyName]; }
		}
	}
}
