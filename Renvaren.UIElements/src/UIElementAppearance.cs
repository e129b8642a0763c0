using System;
using System.ComponentModel;
using System.Drawing;
using Renvaren.UIElements.Themes;

namespace Renvaren.UIElements
{
	/// <summary>
	/// Background and text of a control per state, with the theme defaults they started from.
	/// A state without its own brush or text uses the normal one.
	/// </summary>
	public class UIElementAppearance
	{
		internal UIElementAppearance(UIStyle style)
		{
			m_style = style;
			for (int i = 0; i < m_states.Length; i++)
				m_states[i] = new UIStateAppearance(this);
			Normal.SetText(new UIText());
		}

		public UIStateAppearance Normal { get { return m_states[(int)ElementState.Normal]; } }
		public UIStateAppearance Focused { get { return m_states[(int)ElementState.Focused]; } }
		public UIStateAppearance Pressed { get { return m_states[(int)ElementState.Pressed]; } }
		public UIStateAppearance Disabled { get { return m_states[(int)ElementState.Disabled]; } }

		internal UIStateAppearance this[ElementState s]
		{
			get { return m_states[(int)s]; }
		}

		/// <summary>The normal text.</summary>
		public UIText Text
		{
			get { return Normal.m_text; }
		}

		/// <summary>Raised when a text of any state changes.</summary>
		internal event EventHandler Changed;

		internal void OnChanged()
		{
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}

		/// <summary>Records the current values as the defaults.</summary>
		internal void SaveDefaults()
		{
			for (int i = 0; i < m_states.Length; i++)
			{
				UIStateAppearance s = m_states[i];
				m_defaults[i] = new UIStateAppearance(null);
				if (s.m_background != null)
					m_defaults[i].m_background = s.m_background.Clone();
				if (s.m_text != null)
					s.m_text.SaveDefault();
			}
		}

		internal UIStateAppearance Default(ElementState s)
		{
			return m_defaults[(int)s];
		}

		public bool ShouldSerializeBrush(ElementState s)
		{
			UIBrush b = this[s].m_background;
			return b != null && !SameBrush(b, Default(s).m_background);
		}

		public bool TextChanged(ElementState s)
		{
			UIText t = this[s].m_text;
			return t != null && t.IsChanged;
		}

		/// <summary>Whether b differs from the theme's brush named propertyName.</summary>
		public bool ShouldSerialize(UIBrush b, string propertyName)
		{
			return b != null && !SameBrush(b, m_style.GetBrush(propertyName));
		}

		/// <summary>Gives b the values of the theme's brush named propertyName.</summary>
		public void Reset(UIBrush b, string propertyName)
		{
			UIBrush def = m_style.GetBrush(propertyName);
			if (b != null && def != null)
				CopyBrush(def, b);
		}

		internal static bool SameBrush(UIBrush a, UIBrush b)
		{
			if (a == null || b == null)
				return a == b;
			return a.m_backColor == b.m_backColor && a.m_borderColor == b.m_borderColor &&
				a.m_borderThickness == b.m_borderThickness && a.m_gradient == b.m_gradient;
		}

		internal static void CopyBrush(UIBrush from, UIBrush to)
		{
			if (from.m_corner != null)
				to.SetCornerRound(from.m_corner.m_radius, from.m_corner.m_style);
			to.SetBrush(from.m_backColor, from.m_borderColor, from.m_borderThickness, from.m_gradient == null);
			to.Gradient = from.m_gradient;
		}

		private UIStyle m_style;
		private UIStateAppearance[] m_states = new UIStateAppearance[4];
		private UIStateAppearance[] m_defaults = new UIStateAppearance[4];
	}

	/// <summary>
	/// Background brush and text of one state; null means "as the normal state".
	/// </summary>
	public class UIStateAppearance
	{
		internal UIStateAppearance(UIElementAppearance owner)
		{
			m_owner = owner;
		}

		internal void SetText(UIText t)
		{
			m_text = t;
			if (t != null)
				t.Changed += delegate { m_owner.OnChanged(); };
		}

		internal UIBrush m_background;
		internal UIText m_text;
		private UIElementAppearance m_owner;
	}

	/// <summary>
	/// The font and colour of a text.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class UIText
	{
		public Color ForeColor
		{
			get { return m_foreColor; }
			set
			{
				if (m_foreColor != value)
				{
					m_foreColor = value;
					OnChanged();
				}
			}
		}

		public Font Font
		{
			get { return m_font; }
			set
			{
				if (m_font != value)
				{
					m_font = value;
					OnChanged();
				}
			}
		}

		/// <summary>Restores the theme's font and colour.</summary>
		public void Reset()
		{
			m_foreColor = m_defForeColor;
			m_font = m_defFont;
			OnChanged();
		}

		internal bool IsChanged
		{
			get { return m_foreColor != m_defForeColor || m_font != m_defFont; }
		}

		internal void SaveDefault()
		{
			m_defForeColor = m_foreColor;
			m_defFont = m_font;
		}

		/// <summary>A copy without Changed subscribers.</summary>
		internal UIText Clone()
		{
			UIText t = (UIText)MemberwiseClone();
			t.Changed = null;
			return t;
		}

		internal event EventHandler Changed;

		private void OnChanged()
		{
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}

		private Color m_foreColor;
		private Font m_font;
		internal Color m_defForeColor;
		internal Font m_defFont;
	}
}
