using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Renvaren.UIElements.Controls;
using Renvaren.UIElements.Themes;

namespace Renvaren.UIElements
{
	/// <summary>
	/// A lightweight element painted and driven inside a <see cref="UIElementControl"/>. Bounds
	/// are relative to the parent's top-left corner; ContentRectangle and Invalidate(Rectangle)
	/// are relative to the element's own top-left corner.
	/// </summary>
	[ToolboxItem(false), Designer(typeof(Renvaren.UIElements.Design.UIElementDesigner)), TypeConverter(typeof(Renvaren.UIElements.Design.UIElementConverter))]
	public class UIElement : Component
	{
		public UIElement()
		{
			m_privateFlags = DefaultFlags();
			m_bounds.Size = DefaultSize;
		}

		internal virtual ElementInternalFlags DefaultFlags()
		{
			return ElementInternalFlags.IsFocusable | ElementInternalFlags.IsTabStop | ElementInternalFlags.ClipContent;
		}

		#region Flags
		/// <summary>True only when all bits of f are set.</summary>
		internal bool HasFlags(ElementInternalFlags f)
		{
			return (m_privateFlags & f) == f;
		}

		/// <summary>Sets or clears f; returns false when nothing changed.</summary>
		internal bool SetFlags(ElementInternalFlags f, bool set)
		{
			ElementInternalFlags old = m_privateFlags;
			if (set)
				m_privateFlags |= f;
			else
				m_privateFlags &= ~f;
			return old != m_privateFlags;
		}

		/// <summary>Sets the bits of value and clears the other bits of mask.</summary>
		internal void SetFlags(ElementInternalFlags value, ElementInternalFlags mask)
		{
			m_privateFlags = (m_privateFlags & ~mask) | (value & mask);
		}
		#endregion

		#region Tree and host
		/// <summary>Setting it moves the element from its parent's children to value's.</summary>
		[Browsable(false)]
		public UIControl Parent
		{
			get { return m_parent; }
			set
			{
				if (m_parent != null)
					m_parent.m_elements.Remove(this);
				m_parent = null;
				if (value != null)
					value.AddElement(this);
			}
		}

		/// <summary>The host control, for an element hosted directly; otherwise null.</summary>
		[Browsable(false)]
		public UIElementControl ElementContainer
		{
			get { return m_container; }
		}

		[Browsable(false)]
		public UIStyle Style
		{
			get { return m_style; }
		}

		/// <summary>Attaches the element, under parent, to the tree whose root is control.</summary>
		internal void SetContainer(UIControl control, UIControl parent)
		{
			m_control = control;
			m_parent = parent;
		}

		/// <summary>Attaches the element directly to the host control.</summary>
		internal void SetContainer(UIElementControl container, UIControl parent)
		{
			m_container = container;
			m_control = this as UIControl;
			m_parent = parent;
			m_desiredSizeValid = false;
		}

		/// <summary>The host that paints this element, found through the parents.</summary>
		internal UIElementControl Host
		{
			get
			{
				for (UIElement el = this; el != null; el = el.m_parent)
					if (el.m_container != null)
						return el.m_container;
				return null;
			}
		}

		/// <summary>The top-left corner of the element in its host's client coordinates.</summary>
		internal Point HostLocation
		{
			get
			{
				Point p = m_bounds.Location;
				if (m_container == null && m_parent != null)
				{
					Point pp = m_parent.HostLocation;
					p.Offset(pp.X, pp.Y);
					UIScrollView sv = m_parent as UIScrollView;
					if (sv != null)
						p.Offset(-sv.ScrollPosition.X, -sv.ScrollPosition.Y);
				}
				return p;
			}
		}

		[Browsable(false)]
		public bool IsTemplate
		{
			get { return m_templateOwner != null; }
		}

		internal void RegisterAsTemplate(UIControl owner)
		{
			m_templateOwner = owner;
			SetFlags(ElementInternalFlags.Template, true);
			SetContainer(owner.m_control, owner);
		}

		/// <summary>Called when the owner lets the template go: the element is an ordinary one again.</summary>
		internal void ReleaseTemplate()
		{
			m_templateOwner = null;
			SetFlags(ElementInternalFlags.Template, false);
		}
		#endregion

		#region Bounds and layout
		[Browsable(false)]
		public Rectangle Bounds
		{
			get { return m_bounds; }
		}

		internal void SetBounds(Rectangle r)
		{
			if (m_bounds == r)
				return;
			Invalidate();
			bool resized = m_bounds.Size != r.Size;
			m_bounds = r;
			if (resized)
				OnArrangeChildren();
			Invalidate();
		}

		public Size Size
		{
			get { return m_bounds.Size; }
			set { SetBounds(new Rectangle(m_bounds.Location, value)); }
		}

		[Browsable(false)]
		public int Width { get { return m_bounds.Width; } }
		[Browsable(false)]
		public int Height { get { return m_bounds.Height; } }

		protected internal virtual Size DefaultSize
		{
			get { return new Size(100, 23); }
		}

		/// <summary>Whether the size follows the desired size of the content.</summary>
		public bool AutoSize
		{
			get { return HasFlags(ElementInternalFlags.AutoSizeMode); }
			set
			{
				if (SetFlags(ElementInternalFlags.AutoSizeMode, value))
					DoLayoutUpdate();
			}
		}

		public ElementLayout Layout
		{
			get { return m_layout; }
			set
			{
				m_layout = value;
				DoLayoutUpdate();
			}
		}

		/// <summary>The content size that auto-size asks for; empty means "keep the size".</summary>
		protected virtual Size OnCalculateDesiredContentSize()
		{
			return Size.Empty;
		}

		/// <summary>Measures the content; gx may be null, a width of Int32.MaxValue is unbounded.</summary>
		protected internal virtual Size MeasureContentSize(Graphics gx, Size parentSize)
		{
			return Size.Empty;
		}

		/// <summary>The outer size the element asks for, or empty when it has no preference.</summary>
		internal Size DesiredSize
		{
			get
			{
				if (!m_desiredSizeValid)
				{
					m_desiredSize = OnCalculateDesiredContentSize();
					if (!m_desiredSize.IsEmpty)
						m_desiredSize = AddOuterSize(m_desiredSize);
					m_desiredSizeValid = true;
				}
				return m_desiredSize;
			}
		}

		internal virtual Size AddOuterSize(Size content)
		{
			return content;
		}

		/// <summary>Marks the desired size stale and lays an auto-sized element out again.</summary>
		internal void SetAutoSizeInvalid()
		{
			m_desiredSizeValid = false;
			if (AutoSize)
				DoLayoutUpdate();
		}

		/// <summary>Places the element again; designers call it by name.</summary>
		internal void RecalculateBounds()
		{
			DoLayoutUpdate();
		}

		internal void DoLayoutUpdate()
		{
			if (m_container != null)
				m_container.LayoutElement();
			else
				Arrange(m_parent != null ? m_parent.ContentRectangle : m_bounds);
		}

		/// <summary>Places the element in area (parent coordinates) by its layout and auto-size.</summary>
		internal void Arrange(Rectangle area)
		{
			Size sz = m_layout.Size.IsEmpty ? m_bounds.Size : m_layout.Size;
			if (AutoSize && !DesiredSize.IsEmpty)
				sz = DesiredSize;
			Rectangle r;
			if (m_layout.IsSet)
				r = m_layout.Arrange(area, sz);
			else if (m_container != null)
				r = area;
			else
				r = new Rectangle(m_bounds.Location, sz);
			// SetBounds arranges the children when the size changes.
			if (r.Size == m_bounds.Size)
				OnArrangeChildren();
			SetBounds(r);
		}

		internal virtual void OnArrangeChildren()
		{
		}

		/// <summary>The content area relative to the element's top-left corner.</summary>
		[Browsable(false)]
		public Rectangle ContentRectangle
		{
			get { return DeflateBounds(new Rectangle(Point.Empty, m_bounds.Size)); }
		}

		internal virtual Rectangle DeflateBounds(Rectangle r)
		{
			return r;
		}
		#endregion

		#region Visibility, state and focus
		public bool Visible
		{
			get { return m_visible; }
			set
			{
				if (m_visible != value)
				{
					Invalidate();
					m_visible = value;
					Invalidate();
				}
			}
		}

		public bool Enabled
		{
			get { return m_enabled && (m_parent == null || m_parent.Enabled); }
			set
			{
				if (m_enabled != value)
				{
					m_enabled = value;
					Invalidate();
				}
			}
		}

		public bool IsFocusable
		{
			get { return HasFlags(ElementInternalFlags.IsFocusable); }
			set { SetFlags(ElementInternalFlags.IsFocusable, value); }
		}

		/// <summary>Visible, whether live or a template stamp that its owner draws.</summary>
		[Browsable(false)]
		public bool ElementIsVisible
		{
			get { return m_visible; }
		}

		[Browsable(false)]
		public bool IsEnabledVisible
		{
			get { return Enabled && ElementIsVisible; }
		}

		/// <summary>The focused element of a host that has the keyboard focus.</summary>
		internal bool Focused
		{
			get
			{
				UIElementControl host = Host;
				return host != null && host.FocusedElement == this && host.Focused;
			}
		}

		[Browsable(false)]
		public ElementState State
		{
			get
			{
				if (!Enabled)
					return ElementState.Disabled;
				if (HasFlags(ElementInternalFlags.Pressed))
					return ElementState.Pressed;
				return Focused ? ElementState.Focused : ElementState.Normal;
			}
		}

		public void Focus()
		{
			UIElementControl host = Host;
			if (host != null && IsFocusable && IsEnabledVisible)
				host.SetFocusedElement(this);
		}

		public event EventHandler LostFocus;

		protected internal virtual void OnLostFocus()
		{
			if (LostFocus != null)
				LostFocus(this, EventArgs.Empty);
		}
		#endregion

		#region Painting
		/// <summary>Whether the content is clipped to the content rectangle.</summary>
		protected internal virtual bool ClipContentArea
		{
			get { return HasFlags(ElementInternalFlags.ClipContent); }
			set { SetFlags(ElementInternalFlags.ClipContent, value); }
		}

		public void Invalidate()
		{
			Invalidate(new Rectangle(Point.Empty, m_bounds.Size));
		}

		/// <summary>Repaints r, given relative to the element's top-left corner.</summary>
		public void Invalidate(Rectangle r)
		{
			UIElementControl host = Host;
			if (host == null || !ElementIsVisible || host.IsDisposed)
				return;
			Point p = HostLocation;
			r.Offset(p);
			host.Invalidate(r);
		}

		/// <summary>The content changed: measure again and repaint.</summary>
		public void InvalidateContent()
		{
			SetAutoSizeInvalid();
			Invalidate();
		}

		/// <summary>Paints the element with its top-left corner at p.</summary>
		internal void DrawElement(UIPaintEventArgs e, Point p)
		{
			Rectangle bounds = new Rectangle(p, m_bounds.Size);
			if (!ElementIsVisible || bounds.Width <= 0 || bounds.Height <= 0 || !bounds.IntersectsWith(e.Clip.Rectangle))
				return;
			UIClip oldClip = e.Clip;
			int oldCount = e.RoundClipCounter;
			Region round = OnPaintBackground(e, bounds);
			Rectangle content = ContentRectangle;
			content.Offset(p);
			Region clip = null;
			if (ClipContentArea)
			{
				clip = new Region(content);
				e.SetClip(new UIClip(e, clip));
			}
			OnPaint(e, content);
			OnPaintChildren(e, p);
			e.SetClip(oldClip);
			e.RoundClipCounter = oldCount;
			if (clip != null)
				clip.Dispose();
			if (round != null)
				round.Dispose();
		}

		/// <summary>Paints background and border; returns a clip region it pushed, if any.</summary>
		internal virtual Region OnPaintBackground(UIPaintEventArgs e, Rectangle bounds)
		{
			return null;
		}

		internal virtual void OnPaintChildren(UIPaintEventArgs e, Point p)
		{
		}

		protected virtual void OnPaint(UIPaintEventArgs e, Rectangle rect)
		{
		}
		#endregion

		#region Input
		/// <summary>The element under pt (relative to this element), skipping TransparentMouse ones.</summary>
		internal UIElement ElementFromPoint(Point pt)
		{
			if (!IsEnabledVisible || !new Rectangle(Point.Empty, m_bounds.Size).Contains(pt))
				return null;
			UIElement hit = ChildFromPoint(pt);
			return hit != null || HasFlags(ElementInternalFlags.TransparentMouse) ? hit : this;
		}

		internal virtual UIElement ChildFromPoint(Point pt)
		{
			return null;
		}

		public event EventHandler Click;

		internal void DoMouseDown(UIMouseEventArgs e)
		{
			OnMouseDown(e);
		}

		internal void DoKeyDown(KeyEventArgs e)
		{
			OnKeyDown(e);
		}

		internal void DoKeyUp(KeyEventArgs e)
		{
			OnKeyUp(e);
		}

		protected virtual void OnMouseDown(UIMouseEventArgs e)
		{
		}

		protected internal virtual void OnMouseUp(UIMouseEventArgs e)
		{
		}

		/// <summary>The mouse moved while the element holds the pressed mouse.</summary>
		protected internal virtual void OnMouseMove(UIMouseEventArgs e)
		{
		}

		protected internal virtual void OnClick(UIMouseEventArgs e)
		{
			if (Click != null)
				Click(this, e);
		}

		protected virtual void OnKeyDown(KeyEventArgs e)
		{
		}

		protected virtual void OnKeyUp(KeyEventArgs e)
		{
		}

		protected internal virtual void OnKeyPress(KeyPressEventArgs e)
		{
		}

		/// <summary>Whether the element takes a key that the host would otherwise use to move the focus.</summary>
		internal virtual bool IsInputKey(Keys keyData)
		{
			return false;
		}
		#endregion

		#region Scaling
		internal void Scale(SizeF factor, BoundsSpecified specified)
		{
			ScaleElement(factor, specified);
		}

		/// <summary>Scales the pixel values; derived classes scale theirs, then call the base.</summary>
		protected virtual void ScaleElement(SizeF factor, BoundsSpecified specified)
		{
			if (specified == BoundsSpecified.None)
				return;
			m_bounds = new Rectangle((int)Math.Round(m_bounds.X * factor.Width), (int)Math.Round(m_bounds.Y * factor.Height),
				(int)Math.Round(m_bounds.Width * factor.Width), (int)Math.Round(m_bounds.Height * factor.Height));
			m_desiredSizeValid = false;
		}
		#endregion

		internal ElementInternalFlags m_privateFlags;
		internal LayoutBehaviorRules m_layoutRules;
		internal UIControl m_parent;
		internal UIControl m_control;
		internal UIElementControl m_container;
		internal UIStyle m_style;
		private UIControl m_templateOwner;
		private Rectangle m_bounds;
		private ElementLayout m_layout;
		private bool m_visible = true;
		private bool m_enabled = true;
		private Size m_desiredSize;
		private bool m_desiredSizeValid;
	}
}
