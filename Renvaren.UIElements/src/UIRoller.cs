/*
 * Keeps a one-column list view's selected row centred in a highlighted middle band. The scroll
 * range is padded so that every row, first and last included, can reach the band. When a drag,
 * run-out or animation ends, OnScrollStopped rounds the position to the nearest row, wraps or
 * clamps it, selects that row and animates a short snap onto it. EnsureIndexVisible turns an index
 * into a scroll position, and in loop mode it picks the copy of the row nearest the current
 * position. The optional title is painted over a top strip that DeflateBounds removes from the
 * content area. UIRollerPanel splits its width among its rollers by weight and re-lays them out
 * whenever its collection changes.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Renvaren.Drawing;
using Renvaren.UIElements.Themes;

namespace Renvaren.UIElements
{
	/// <summary>
	/// A list drawn as a wheel: the selected item stays in the middle band, the list turns by
	/// dragging or by clicking an item, and it may wrap around. An optional title sits on top.
	/// </summary>
	public class UIRoller : UIListView
	{
		public UIRoller()
		{
			// The wheel draws no scroll bars; the position is read from which row sits in the
			// band.
			ScrollBarsMode = ScrollBarsMode.None;
		}

		protected internal override Size DefaultSize
		{
			// At default size the height matches the theme background image, so OnPaint draws it
			// exactly once vertically.
			get { return new Size(100, UIThemeManager.CurrentTheme.RollerBkgnd.Height); }
		}

		public bool EnableLoopScroll
		{
			get { return m_loop; }
			set
			{
				m_loop = value;
				// Loop mode changes how EnsureIndexVisible picks the target, so the selected row
				// is re-centred at once, without animation.
				if (m_selectedIndex >= 0)
					EnsureIndexVisible(m_selectedIndex, 0);
				Invalidate();
			}
		}

		internal override bool LoopScroll
		{
			// Wrapping is off while the list is empty, so the wrap arithmetic never works against
			// a zero-length cycle.
			get { return m_loop && ItemCount > 0; }
		}

		#region Title
		public bool ShowRollerTitles
		{
			get { return m_showTitle; }
			set
			{
				m_showTitle = value;
				// The title height changes the content area through DeflateBounds, so children
				// must be re-arranged.
				OnArrangeChildren();
				Invalidate();
			}
		}

		public string Title
		{
			get { return m_title; }
			set
			{
				m_title = value;
				Invalidate();
			}
		}

		/// <summary>The look of the title: back and fore colour and font.</summary>
		[Browsable(false)]
		public UIControl TitleTemplate
		{
			get
			{
				// Created on first use and disposed with the roller.
				if (m_titleTemplate == null)
				{
					m_titleTemplate = new UILabel();
					m_titleTemplate.BackColor = SystemColors.ControlDark;
					m_titleTemplate.ForeColor = SystemColors.HighlightText;
					m_titleTemplate.Font = Style.DefaultFonts.Title;
					m_titleTemplate.TextAlignment = Alignment.MiddleCenter;
				}
				return m_titleTemplate;
			}
		}

		private int TitleHeight
		{
			// Zero when hidden, so DeflateBounds leaves the area unchanged.
			get { return m_showTitle ? TitleTemplate.FontHeight + Constants.DPIScaleY(6) : 0; }
		}

		internal override Rectangle DeflateBounds(Rectangle r)
		{
			r = base.DeflateBounds(r);
			int h = TitleHeight;
			// The title strip is cut from the top, so list rows start below it.
			r.Y += h;
			r.Height -= h;
			return r;
		}
		#endregion

		/// <summary>Rows are centred; the selected one is bold.</summary>
		protected override UIControl CreateDefaultDataTemplate(TemplateType type)
		{
			// Alternate yields null; Normal and Selected both start from the base Normal template.
			if (type == TemplateType.Alternate)
				return null;
			UIControl t = base.CreateDefaultDataTemplate(TemplateType.Normal);
			t.TextAlignment = Alignment.MiddleCenter;
			if (type == TemplateType.Selected)
				t.Font = Style.DefaultFonts.Title;
			return t;
		}

		#region Wheel geometry
		internal override int Columns
		{
			get { return 1; }
		}

		/// <summary>Row 0 sits in the middle band when the position is 0.</summary>
		internal override int FirstRowOffset
		{
			// With a content height of 100 and a row height of 20, the offset is (100-20)/2 = 40,
			// so row 0 spans 40..60 at position 0.
			get { return (ContentRectangle.Height - CellSize.Height) / 2; }
		}

		/// <summary>The document is as long as needed to bring the last row to the middle.</summary>
		internal override Size ContentSize
		{
			// Rows-1 row heights plus one view height, so at the largest scroll the last row sits
			// in the band. For example, 5 rows of 20 in a 100-high view give 180, and MaxScroll is
			// 80 = 4*20.
			get { return new Size(ContentRectangle.Width, Math.Max(0, Rows - 1) * CellSize.Height + ContentRectangle.Height); }
		}

		internal override void EnsureIndexVisible(int index, int animationMs)
		{
			// index*h centres that row, because FirstRowOffset already puts row 0 in the band at
			// position 0.
			int h = CellSize.Height, y = index * h;
			if (LoopScroll)
			{
				int total = Rows * h, cur = ScrollPosition.Y;
				// Shifts y by whole cycles toward the current position, so the wheel turns the
				// short way. With 10 rows of 20 (a cycle of 200), current 390 and index 1 (y 20),
				// (390-20)/200 = 1.85 rounds to 2, giving y 420.
				y += (int)Math.Round((cur - y) / (double)total) * total;
			}
			ScrollTo(new Point(0, y), animationMs);
		}

		/// <summary>The wheel came to rest: the row in the middle band becomes the selection.</summary>
		internal override void OnScrollStopped()
		{
			int n = ItemCount;
			if (n == 0)
				return;
			// Nearest row to the position; with looping it can be negative or past the end.
			int i = (int)Math.Round(ScrollPosition.Y / (double)CellSize.Height);
			// Wraps into 0..n-1 (for example -3 with n 10 gives 7), or clamps when not looping.
			i = LoopScroll ? ((i % n) + n) % n : Math.Max(0, Math.Min(n - 1, i));
			SetSelectedIndex(i, ChangeAction.Mouse, false, 0);
			// The selection is made first, then the wheel snaps exactly onto it over 120 ms.
			EnsureIndexVisible(m_selectedIndex, 120);
		}

		internal override void OnDataChanged()
		{
			base.OnDataChanged();
			// Sets the field directly so that a non-empty roller starts with row 0 as its
			// selection.
			if (m_selectedIndex < 0 && ItemCount > 0)
				m_selectedIndex = 0;
		}
		#endregion

		#region Painting
		internal override Region OnPaintBackground(UIPaintEventArgs e, Rectangle bounds)
		{
			Region r = base.OnPaintBackground(e, bounds);
			if (m_showTitle)
			{
				UIControl t = TitleTemplate;
				t.Text = m_title;
				int b = BorderOffset;
				// The title spans the width inside the border and is placed at the top-left plus
				// the border offset.
				t.SetBounds(new Rectangle(0, 0, bounds.Width - 2 * b, TitleHeight));
				t.DrawElement(e, new Point(bounds.X + b, bounds.Y + b));
			}
			return r;
		}

		protected override void OnPaint(UIPaintEventArgs e, Rectangle rect)
		{
			Image bk = UIThemeManager.CurrentTheme.RollerBkgnd;
			using (ImageAttributes ia = new ImageAttributes())
			{
				// TileFlipXY fills a rect larger than the image with mirrored repeats.
				ia.SetWrapMode(WrapMode.TileFlipXY);
				GraphicsEx.DrawImageEx(e.Graphics, bk, rect, 0, 0, bk.Width, bk.Height, ia);
			}
			// The list view draws the rows over the background, and the band is then drawn over
			// the rows.
			base.OnPaint(e, rect);
			int h = CellSize.Height;
			// The band is one row high and centred in rect, matching FirstRowOffset; width-1 keeps
			// DrawRectangle's right edge inside rect.
			Rectangle band = new Rectangle(rect.X, rect.Y + (rect.Height - h) / 2, rect.Width - 1, h);
			// An alpha of 40 tints the selected row while its text stays readable.
			using (SolidBrush b = new SolidBrush(Color.FromArgb(40, SystemColors.Highlight)))
				e.Graphics.FillRectangle(b, band);
			e.Graphics.DrawRectangle(SystemPens.ControlDark, band);
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && m_titleTemplate != null)
				m_titleTemplate.Dispose();
			base.Dispose(disposing);
		}

		private bool m_loop;
		private bool m_showTitle;
		private string m_title;
		private UIControl m_titleTemplate;
	}

	/// <summary>
	/// Rollers side by side, each as wide as its share of the panel.
	/// </summary>
	public class UIRollerPanel : UIControl
	{
		public UIRollerPanel()
		{
			m_rollers = new UIRollerCollection(this);
		}

		internal override void SetDefaultAppearance(UIElementAppearance p, UIStyle style)
		{
			style.DefaultColors.DefaultControlAppearance(p, 1, false);
		}

		protected internal override Size DefaultSize
		{
			get { return new Size(200, UIThemeManager.CurrentTheme.RollerBkgnd.Height); }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public UIRollerCollection Rollers
		{
			get { return m_rollers; }
		}

		/// <summary>The share of the width a roller takes.</summary>
		internal virtual int WidthWeight(UIRoller roller)
		{
			return 1;
		}

		internal override void OnArrangeChildren()
		{
			Rectangle c = ContentRectangle;
			int total = 0, x = c.X, sum = 0;
			foreach (UIRoller r in m_rollers)
				total += WidthWeight(r);
			foreach (UIRoller r in m_rollers)
			{
				sum += WidthWeight(r);
				// Each right edge comes from the cumulative weight, so rounding does not pile up
				// and the last roller ends exactly at c.Right. With width 200 and three rollers of
				// weight 1, the edges are 66, 133 and 200, giving widths 66, 67 and 67. With no
				// rollers this loop does not run, so total 0 is never a divisor.
				int right = c.X + c.Width * sum / total;
				r.SetBounds(new Rectangle(x, c.Y, right - x, c.Height));
				x = right;
			}
		}

		public class UIRollerCollection : CollectionBase
		{
			internal UIRollerCollection(UIRollerPanel owner)
			{
				m_owner = owner;
			}

			public UIRoller this[int index]
			{
				get { return (UIRoller)List[index]; }
			}

			public int Add(UIRoller roller)
			{
				return List.Add(roller);
			}

			protected override void OnInsertComplete(int index, object value)
			{
				// A roller added to the collection also becomes a child element; removal takes it
				// out of m_elements, and Clear empties the panel's whole element list.
				m_owner.AddElement((UIRoller)value);
				Changed();
			}

			protected override void OnRemoveComplete(int index, object value)
			{
				m_owner.m_elements.Remove((UIRoller)value);
				Changed();
			}

			protected override void OnClearComplete()
			{
				m_owner.m_elements.Clear();
				Changed();
			}

			private void Changed()
			{
				// Every change re-lays out the rollers and repaints.
				m_owner.OnArrangeChildren();
				m_owner.Invalidate();
			}

			private UIRollerPanel m_owner;
		}

		private UIRollerCollection m_rollers;
	}
}
