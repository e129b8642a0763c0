using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Renvaren.UIElements.Controls;
using Renvaren.UIElements.Themes;

namespace Renvaren.UIElements
{
	public enum UIComboBoxStyle
	{
		/// <summary>The content takes the mouse itself (it may be edited); the arrow drops down.</summary>
		DropDown,
		/// <summary>The content is mouse-transparent: a press anywhere drops down.</summary>
		DropDownList,
	}

	/// <summary>Left: the drop-down's left edge lines up with the combo box's.</summary>
	public enum DropDownAlign
	{
		Left,
	}

	/// <summary>Left: below the combo box, above it when there is no room below.</summary>
	public enum DropDownPosition
	{
		Left,
	}

	/// <summary>
	/// A content element with an arrow on its right; a press drops the drop-down content down in
	/// a borderless window under the box, and a press outside that window closes it.
	/// </summary>
	public class UIBaseComboBox : UIControl
	{
		public UIBaseComboBox()
		{
			m_arrow = new ArrowGlyph();
			m_arrow.Layout = new ElementLayout(HAlignment.Right, VAlignment.Stretch, Thickness.Empty, new Size(m_arrow.Width, 0));
			AddElement(m_arrow);
		}

		internal override void SetDefaultAppearance(UIElementAppearance p, UIStyle style)
		{
			style.DefaultColors.DefaultControlAppearance(p, 1, true);
		}

		#region Children
		/// <summary>The element shown in the box, created by CreateContentElement on first use.</summary>
		protected UIControl ContentElement
		{
			get
			{
				if (m_content == null)
					ContentElement = CreateContentElement();
				return m_content;
			}
			set
			{
				if (m_content != null)
					m_elements.Remove(m_content);
				m_content = value;
				if (value != null)
				{
					value.SetFlags(ElementInternalFlags.TransparentMouse, m_dropDownStyle == UIComboBoxStyle.DropDownList);
					AddElement(value);
				}
				Invalidate();
			}
		}

		protected UIElement ArrowElement
		{
			get { return m_arrow; }
		}

		protected virtual UIControl CreateContentElement()
		{
			return new UILabel { Layout = new ElementLayout(0, 0, m_arrow.Width, 0) };
		}

		/// <summary>What drops down, created by CreateDropDownContent on first use; setting it replaces (and disposes) the old one.</summary>
		protected UIControl DropDownContent
		{
			get
			{
				if (m_dropDown == null)
					m_dropDown = CreateDropDownContent();
				return m_dropDown;
			}
			set
			{
				if (m_dropDown == value)
					return;
				DroppedDown = false;
				if (m_window != null)
					m_window.Dispose();
				m_window = null;
				m_dropDown = value;
			}
		}

		protected virtual UIControl CreateDropDownContent()
		{
			return null;
		}

		internal override void OnArrangeChildren()
		{
			if (m_content == null)
				ContentElement = CreateContentElement();
			base.OnArrangeChildren();
		}
		#endregion

		#region Style
		public UIComboBoxStyle DropDownStyle
		{
			get { return m_dropDownStyle; }
			set
			{
				if (m_dropDownStyle != value)
				{
					m_dropDownStyle = value;
					OnDropDownStyleChanged();
				}
			}
		}

		protected virtual bool ShouldSerializeDropDownStyle()
		{
			return m_dropDownStyle != UIComboBoxStyle.DropDownList;
		}

		protected virtual void OnDropDownStyleChanged()
		{
			ContentElement.SetFlags(ElementInternalFlags.TransparentMouse, m_dropDownStyle == UIComboBoxStyle.DropDownList);
		}

		public DropDownAlign DropDownAlign { get; set; }

		public DropDownPosition DropDownPosition { get; set; }

		public Color TriangleColor
		{
			get { return m_triangleColor; }
			set
			{
				m_triangleColor = value;
				m_arrow.Invalidate();
			}
		}
		#endregion

		#region Drop-down
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool DroppedDown
		{
			get { return m_droppedDown; }
			set
			{
				if (m_droppedDown == value)
					return;
				if (value)
				{
					OnDroppingDown(new CancelEventArgs());
					if (m_droppedDown && DropDown != null)
						DropDown(this, EventArgs.Empty);
					return;
				}
				m_droppedDown = false;
				m_window.CloseUp();
				OnCloseUp(EventArgs.Empty);
				if (DropDownClosed != null)
					DropDownClosed(this, EventArgs.Empty);
			}
		}

		/// <summary>Shows the drop-down content unless args is cancelled.</summary>
		protected virtual void OnDroppingDown(CancelEventArgs args)
		{
			UIControl content = DropDownContent;
			if (args.Cancel || content == null)
				return;
			Size sz = content.Size;
			if (m_window == null)
				m_window = new DropDownWindow(this, content);
			Rectangle r = Host.RectangleToScreen(new Rectangle(HostLocation, Size));
			Rectangle screen = Screen.FromRectangle(r).WorkingArea;
			Point p = new Point(r.X, r.Bottom);
			if (p.Y + sz.Height > screen.Bottom && r.Y - sz.Height >= screen.Top)
				p.Y = r.Y - sz.Height;
			m_droppedDown = true;
			m_window.DropDown(new Rectangle(p, sz), Host.FindForm());
		}

		protected virtual void OnCloseUp(EventArgs args)
		{
		}

		/// <summary>A mouse button went down outside the drop-down (e in screen coordinates): closes it.</summary>
		protected virtual void OnMouseDownOutsideDropDown(MouseEventArgs e)
		{
			DroppedDown = false;
		}

		protected override void OnMouseDown(UIMouseEventArgs e)
		{
			DroppedDown = !DroppedDown;
			base.OnMouseDown(e);
		}

		public event EventHandler DropDown;
		public event EventHandler DropDownClosed;
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (m_window != null)
					m_window.Dispose();
				else if (m_dropDown != null)
					m_dropDown.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>The borderless window the content drops down in; it watches the application's mouse presses.</summary>
		private class DropDownWindow : Form, IMessageFilter
		{
			public DropDownWindow(UIBaseComboBox owner, UIControl content)
			{
				m_owner = owner;
				FormBorderStyle = FormBorderStyle.None;
				ShowInTaskbar = false;
				StartPosition = FormStartPosition.Manual;
				Controls.Add(new UIElementControl(content) { Dock = DockStyle.Fill });
			}

			public void DropDown(Rectangle bounds, Form owner)
			{
				Owner = owner;
				Bounds = bounds;
				Application.AddMessageFilter(this);
				Show();
			}

			public void CloseUp()
			{
				Application.RemoveMessageFilter(this);
				Hide();
				if (Owner != null)
					Owner.Activate();
			}

			/// <summary>A press outside this window goes to the owner; one on the combo box itself is eaten, so it does not drop down again.</summary>
			public bool PreFilterMessage(ref Message m)
			{
				if (m.Msg != 0x201 && m.Msg != 0x204 && m.Msg != 0x207 && m.Msg != 0xA1 && m.Msg != 0xA4)
					return false;
				Control c = Control.FromChildHandle(m.HWnd);
				if (c != null && c.FindForm() == this)
					return false;
				Point p = MousePosition;
				m_owner.OnMouseDownOutsideDropDown(new MouseEventArgs(m.Msg == 0x201 || m.Msg == 0xA1 ? MouseButtons.Left : MouseButtons.Right, 1, p.X, p.Y, 0));
				return c != null && c == m_owner.Host && new Rectangle(m_owner.HostLocation, m_owner.Size).Contains(c.PointToClient(p));
			}

			protected override void Dispose(bool disposing)
			{
				Application.RemoveMessageFilter(this);
				base.Dispose(disposing);
			}

			private UIBaseComboBox m_owner;
		}

		/// <summary>The down-pointing triangle, drawn in the owner's TriangleColor.</summary>
		private class ArrowGlyph : UIElement
		{
			internal override ElementInternalFlags DefaultFlags()
			{
				return ElementInternalFlags.TransparentMouse;
			}

			protected internal override Size DefaultSize
			{
				get { return new Size(Constants.DPIScaleX(20), Constants.DPIScaleY(20)); }
			}

			protected override void OnPaint(UIPaintEventArgs e, Rectangle rect)
			{
				int w = Constants.DPIScaleX(4), x = rect.X + rect.Width / 2, y = rect.Y + rect.Height / 2;
				using (SolidBrush b = new SolidBrush(((UIBaseComboBox)Parent).TriangleColor))
					e.Graphics.FillPolygon(b, new Point[] { new Point(x - w, y - w / 2), new Point(x + w + 1, y - w / 2), new Point(x, y + w / 2 + 1) });
			}
		}

		private UIControl m_content;
		private UIControl m_dropDown;
		private DropDownWindow m_window;
		private ArrowGlyph m_arrow;
		private UIComboBoxStyle m_dropDownStyle = UIComboBoxStyle.DropDownList;
		private Color m_triangleColor = SystemColors.ControlText;
		private bool m_droppedDown;
	}
}
