/*
 * Gives an element text, padding and a background, font and colour for each state, taken from a
 * theme style, and lets it hold child elements. At construction the subclass's
 * SetDefaultAppearance fills the appearance and its defaults are saved. From then on, any change
 * to the appearance drops the cached DrawObjects and repaints. Brushes and texts for the other
 * states are created on first use by cloning the normal state. Layout and measuring both go
 * through the padding plus the normal brush's border width. Children are painted in list order and
 * hit-tested in reverse, so later children lie on top.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using Renvaren.Drawing;
using Renvaren.UIElements.Internals;
using Renvaren.UIElements.Themes;

namespace Renvaren.UIElements
{
	/// <summary>
	/// An element with text, font, colours and background per state taken from the theme, which
	/// can hold child elements.
	/// </summary>
	[Designer(typeof(Renvaren.UIElements.Design.UIControlDesigner))]
	public class UIControl : UIElement
	{
		public UIControl()
			: this(null, null)
		{
		}

		internal UIControl(UIStyle style, string name)
		{
			// A null style means a new style built over the current theme.
			OnInitializeStyle(style != null ? style : new UIStyle(UIThemeManager.CurrentTheme), name);
		}

		/// <summary>Builds the appearance from the theme style and applies the style.</summary>
		protected virtual void OnInitializeStyle(UIStyle style, string styleName)
		{
			m_style = style;
			m_baseAppearance = style.UIBaseAppearance;
			// This is a virtual call made from the constructor, so an override runs before any
			// derived constructor body has run.
			SetDefaultAppearance(m_baseAppearance, style);
			m_baseAppearance.SaveDefaults();
			// Any later appearance change clears the cached font and colour, so the next paint
			// resolves them again.
			m_baseAppearance.Changed += delegate { ResetActualDrawObjects(DrawObjects.Flags.DrawChanged); InvalidateContent(); };
			style.ApplyStyle(this);
		}

		internal virtual void SetDefaultAppearance(UIElementAppearance p, UIStyle style)
		{
			style.DefaultColors.DefaultLabelAppearance(p);
		}

		#region Text and font
		[Category("Appearance"), XmlAttribute, Localizable(true)]
		public virtual string Text
		{
			get { return m_text; }
			set
			{
				if (m_text != value)
				{
					m_text = value;
					// The cached display text belongs to the old text, so it is cleared along with
					// it.
					m_displayText = null;
					InvalidateContent();
				}
			}
		}

		public Alignment TextAlignment
		{
			get { return m_textAlignment; }
			set
			{
				m_textAlignment = value;
				Invalidate();
			}
		}

		public static Font DefaultFont
		{
			get { return Control.DefaultFont; }
		}

		public Font Font
		{
			get { return m_baseAppearance.Text.Font; }
			set { m_baseAppearance.Text.Font = value; }
		}

		internal bool ShouldSerializeFont()
		{
			return m_baseAppearance.Text.Font != m_baseAppearance.Text.m_defFont;
		}

		[Browsable(false)]
		public int FontHeight
		{
			// When the current state resolves no font, the height comes from the default control
			// font.
			get { return (ActualDrawObjects.Font != null ? ActualDrawObjects.Font : DefaultFont).Height; }
		}

		public Color ForeColor
		{
			get { return m_baseAppearance.Text.ForeColor; }
			set
			{
				if (ForeColor != value)
				{
					m_baseAppearance.Text.ForeColor = value;
					OnForeColorChanged();
				}
			}
		}

		internal bool ShouldSerializeForeColor()
		{
			return m_baseAppearance.Text.ForeColor != m_baseAppearance.Text.m_defForeColor;
		}

		protected virtual void OnForeColorChanged()
		{
			Invalidate();
		}

		public Color BackColor
		{
			get
			{
				UIBrush b = m_baseAppearance.Normal.m_background;
				return b != null ? b.BackColor : Color.Empty;
			}
			// When the normal state has a brush, it is changed in place; when it has none, a new
			// UIBrush is created for it first.
			set { GetClonedBackground(m_baseAppearance.Normal, ElementState.Normal).BackColor = value; }
		}

		internal bool ShouldSerializeBackColor()
		{
			return m_baseAppearance.ShouldSerializeBrush(ElementState.Normal);
		}

		[Browsable(false)]
		public UIText DisabledText
		{
			// On the first read, the disabled state gets its own copy of the normal text, so later
			// edits leave the normal text unchanged.
			get { return GetClonedText(m_baseAppearance.Disabled, ElementState.Disabled); }
		}
		#endregion

		#region Border, padding and corners
		public Thickness Padding
		{
			get { return m_padding; }
			set
			{
				if (m_padding != value)
				{
					m_padding = value;
					InvalidateContent();
				}
			}
		}

		protected virtual bool ShouldSerializePadding()
		{
			// Zero padding is not serialized.
			return m_padding != Thickness.Empty;
		}

		public int BorderThickness
		{
			// This reads through BorderOffset, so a background that UIBrushBase.IsNull reports as
			// null reads 0 whatever its thickness.
			get { return BorderOffset; }
			set { GetClonedBackground(m_baseAppearance.Normal, ElementState.Normal).BorderThickness = value; }
		}

		/// <summary>The width of the border drawn by the normal background.</summary>
		internal int BorderOffset
		{
			get
			{
				UIBrush b = m_baseAppearance.Normal.m_background;
				return b != null && !UIBrushBase.IsNull(b) ? b.BorderThickness : 0;
			}
		}

		[Browsable(false)]
		public RoundedCornerStyles RoundedCornerStyles
		{
			get { return m_roundedCornerStyles; }
		}

		internal int CornerRoundRadius
		{
			get { return m_roundedCornerRadius; }
		}

		public UIBrush FocusedBackground
		{
			get { return GetClonedBackground(m_baseAppearance.Focused, ElementState.Focused); }
		}

		internal override Rectangle DeflateBounds(Rectangle r)
		{
			// With bounds (0,0,100,50), border 1 and padding 2 on every side, the content
			// rectangle is (3,3,94,44).
			return m_padding.ToRectangle(r, BorderOffset);
		}

		internal override Size AddOuterSize(Size content)
		{
			AddBorderAndPadding(ref content);
			return content;
		}

		/// <summary>Turns a content size into the outer size.</summary>
		internal void AddBorderAndPadding(ref Size sz)
		{
			// The border is added on both sides: content 80x20 with padding 4 and border 1 becomes
			// 90x30.
			sz.Width += m_padding.Horizontal + 2 * BorderOffset;
			sz.Height += m_padding.Vertical + 2 * BorderOffset;
		}
		#endregion

		#region Appearance per state
		/// <summary>The brush of state a, created from the normal brush on first use.</summary>
		internal UIBrush GetClonedBackground(UIStateAppearance a, ElementState s)
		{
			UIBrush normal = m_baseAppearance.Normal.m_background;
			// The first call for a state copies the normal brush, or creates a new one when there
			// is none; later calls return that same brush.
			if (a.m_background == null)
				a.m_background = normal != null ? normal.Clone() : new UIBrush();
			// Removing the handler before adding it keeps exactly one subscription, however often
			// this is called.
			a.m_background.PropertyChanged -= OnAppearanceBrushChanged;
			a.m_background.PropertyChanged += OnAppearanceBrushChanged;
			return a.m_background;
		}

		/// <summary>The text of state a, created from the normal text on first use.</summary>
		internal UIText GetClonedText(UIStateAppearance a, ElementState s)
		{
			if (a.m_text == null)
				SetClonedText(s, m_baseAppearance.Text.Clone());
			return a.m_text;
		}

		internal void SetClonedText(ElementState s, UIText t)
		{
			m_baseAppearance[s].SetText(t);
			ResetActualDrawObjects(DrawObjects.Flags.DrawChanged);
			Invalidate();
		}

		internal void ResetBackground(ElementState s)
		{
			UIBrush def = m_baseAppearance.Default(s).m_background;
			// The saved default is copied, so later edits to the state's brush leave the default
			// unchanged; with no default, the state is left without a brush.
			m_baseAppearance[s].m_background = def != null ? def.Clone() : null;
			Invalidate();
		}

		private void OnAppearanceBrushChanged(object sender, UIBrushEventArgs e)
		{
			Invalidate();
		}

		/// <summary>The font and colour resolved for the current state.</summary>
		internal DrawObjects ActualDrawObjects
		{
			get
			{
				ElementState s = State;
				// The cache is tied to one state; a change of State builds new draw objects, and
				// ResetActualDrawObjects forces the same.
				if (m_drawObjects == null || m_drawObjects.State != s)
					m_drawObjects = new DrawObjects(s, m_baseAppearance);
				return m_drawObjects;
			}
		}

		internal void ResetActualDrawObjects(DrawObjects.Flags f)
		{
			m_drawObjects = null;
		}

		internal UIBrush StateBackground
		{
			get
			{
				UIBrush b = m_baseAppearance[State].m_background;
				// A state without its own brush falls back on the normal brush.
				return b != null ? b : m_baseAppearance.Normal.m_background;
			}
		}
		#endregion

		#region Painting
		internal override Region OnPaintBackground(UIPaintEventArgs e, Rectangle bounds)
		{
			UIBrush b = StateBackground;
			// Without a brush nothing is drawn and no clip is set.
			if (b == null)
				return null;
			// The corners are set on every paint, so a new radius shows without replacing the
			// brush.
			b.SetCornerRound(m_roundedCornerRadius, m_roundedCornerStyles);
			if (!UIBrushBase.IsNull(b))
				b.Draw(e, bounds);
			// A clip is set only when ClipRoundedBounds is on and the radius is above 0. The
			// region clipped to is returned; otherwise the method returns null.
			if (HasFlags(ElementInternalFlags.ClipRoundedBounds) && m_roundedCornerRadius > 0)
			{
				UIClip c = b.SetClip(e, bounds, true);
				if (c.Region != null)
				{
					e.SetClip(c);
					return c.Region;
				}
			}
			return null;
		}

		/// <summary>Draws s in r with the state's font and colour, aligned by TextAlignment.</summary>
		protected void DrawString(Graphics g, string s, Rectangle r, DrawStringOptions o)
		{
			DrawObjects d = ActualDrawObjects;
			// Without a resolved font, the control default font is used.
			GraphicsEx.DrawString(g, s, d.Font != null ? d.Font : DefaultFont, d.ForeColor, r, m_textAlignment, o);
		}

		internal override void OnPaintChildren(UIPaintEventArgs e, Point p)
		{
			foreach (UIElement el in m_elements)
				el.DrawElement(e, new Point(p.X + el.Bounds.X, p.Y + el.Bounds.Y));
		}
		#endregion

		#region Children
		internal void AddElement(UIElement el)
		{
			m_elements.Add(el);
			// The child is attached to its container before DoLayoutUpdate runs.
			el.SetContainer(m_control, this);
			el.DoLayoutUpdate();
		}

		internal override UIElement ChildFromPoint(Point pt)
		{
			// The search runs from the last child down, so the child painted on top wins, and the
			// point is moved into that child's coordinates.
			for (int i = m_elements.Count - 1; i >= 0; i--)
			{
				UIElement el = m_elements[i];
				UIElement hit = el.ElementFromPoint(new Point(pt.X - el.Bounds.X, pt.Y - el.Bounds.Y));
				if (hit != null)
					return hit;
			}
			return null;
		}

		internal override void OnArrangeChildren()
		{
			foreach (UIElement el in m_elements)
				if (el.Layout.IsSet || el.AutoSize)
					el.Arrange(ContentRectangle);
		}

		protected override void ScaleElement(SizeF factor, BoundsSpecified specified)
		{
			// With BoundsSpecified.None, neither the padding nor the children are scaled, but the
			// base still gets the call.
			if (specified != BoundsSpecified.None)
			{
				m_padding.Scale(factor.Width, factor.Height);
				foreach (UIElement el in m_elements)
					el.Scale(factor, specified);
			}
			base.ScaleElement(factor, specified);
		}
		#endregion

		/// <summary>Raised by DoValidation; setting Cancel vetoes.</summary>
		public event CancelEventHandler Validating;

		/// <summary>Validates the element; returns false when a handler vetoes.</summary>
		public bool DoValidation()
		{
			CancelEventArgs e = new CancelEventArgs();
			if (Validating != null)
				Validating(this, e);
			// All handlers share one CancelEventArgs, so the Cancel value left by the last handler
			// decides; with no handlers the result is true.
			return !e.Cancel;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Children are disposed with their parent and the list is emptied.
				foreach (UIElement el in m_elements)
					el.Dispose();
				m_elements.Clear();
			}
			base.Dispose(disposing);
		}

		internal string m_displayText;
		internal UIElementAppearance m_baseAppearance;
		internal Alignment m_textAlignment = Alignment.MiddleLeft;
		internal short m_roundedCornerRadius;
		internal readonly List<UIElement> m_elements = new List<UIElement>();
		private RoundedCornerStyles m_roundedCornerStyles = RoundedCornerStyles.AllCorners;
		private string m_text;
		private Thickness m_padding;
		private DrawObjects m_drawObjects;
	}
}
