using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using Renvaren.Drawing;

namespace Renvaren.UIElements.Themes
{
	/// <summary>
	/// The theme style of one element: its default appearance, named brushes, property values and
	/// the styles of its sub-elements, applied to the element's properties by name.
	/// </summary>
	public class UIStyle
	{
		internal UIStyle(UITheme theme)
		{
			m_theme = theme;
			m_baseAppearance = new UIElementAppearance(this);
		}

		public UITheme Theme { get { return m_theme; } }
		public UIDefaultColors DefaultColors { get { return m_theme.DefaultColors; } }
		public UIDefaultFonts DefaultFonts { get { return m_theme.DefaultFonts; } }
		public UIElementAppearance UIBaseAppearance { get { return m_baseAppearance; } }

		/// <summary>Adds the style of the brush property propertyName.</summary>
		public UIBrushStyle AddBrushStyle(string propertyName)
		{
			UIBrushStyle bs = new UIBrushStyle();
			m_brushes[propertyName] = bs;
			return bs;
		}

		internal UIBrush GetBrush(string propertyName)
		{
			UIBrushStyle bs;
			return m_brushes.TryGetValue(propertyName, out bs) ? bs.Brush : null;
		}

		/// <summary>Sets the value of the property propertyName.</summary>
		public void Add(string propertyName, object value)
		{
			m_values[propertyName] = value;
		}

		/// <summary>The style of the sub-element in the property propertyName.</summary>
		public UIStyle GetOrCreateElementStyle(string propertyName)
		{
			UIStyle s;
			if (!m_elementStyles.TryGetValue(propertyName, out s))
				m_elementStyles[propertyName] = s = new UIStyle(m_theme);
			return s;
		}

		/// <summary>Gives the element's properties the values of this style.</summary>
		public void ApplyStyle(UIElement element)
		{
			foreach (KeyValuePair<string, UIBrushStyle> p in m_brushes)
			{
				UIBrush b = GetValue(element, p.Key) as UIBrush;
				if (b != null)
					UIElementAppearance.CopyBrush(p.Value.Brush, b);
			}
			foreach (KeyValuePair<string, object> p in m_values)
			{
				PropertyInfo pi = element.GetType().GetProperty(p.Key);
				if (pi != null && pi.CanWrite)
					pi.SetValue(element, p.Value, null);
			}
			foreach (KeyValuePair<string, UIStyle> p in m_elementStyles)
			{
				UIControl c = GetValue(element, p.Key) as UIControl;
				if (c == null)
					continue;
				UIStyle s = p.Value;
				c.Padding = s.m_padding;
				c.m_textAlignment = s.m_textAlignment;
				UIText t = s.m_baseAppearance.Text;
				if (!t.ForeColor.IsEmpty)
					c.ForeColor = t.ForeColor;
				if (t.Font != null)
					c.Font = t.Font;
				UIBrush back = s.m_baseAppearance.Normal.m_background;
				if (back != null)
					UIElementAppearance.CopyBrush(back, c.GetClonedBackground(c.m_baseAppearance.Normal, ElementState.Normal));
				s.ApplyStyle(c);
			}
		}

		private static object GetValue(UIElement element, string propertyName)
		{
			PropertyInfo pi = element.GetType().GetProperty(propertyName);
			return pi != null ? pi.GetValue(element, null) : null;
		}

		internal Thickness m_padding;
		internal Alignment m_textAlignment = Alignment.MiddleLeft;
		private UITheme m_theme;
		private UIElementAppearance m_baseAppearance;
		private Dictionary<string, UIBrushStyle> m_brushes = new Dictionary<string, UIBrushStyle>();
		private Dictionary<string, object> m_values = new Dictionary<string, object>();
		private Dictionary<string, UIStyle> m_elementStyles = new Dictionary<string, UIStyle>();
	}

	/// <summary>
	/// The theme's brush for a named brush property.
	/// </summary>
	public class UIBrushStyle
	{
		public UIBrush Brush { get { return m_brush; } }

		private UIBrush m_brush = new UIBrush();
	}
}
