/*
 * UIOptionView is a scrolling settings view: it lays out sections of option rows one below
 * another, paints them, and handles selection, clicks, keys and page navigation. LayoutRows gives
 * each section and row a position and height in document coordinates starting at 0. Painting, hit
 * testing, EnsureVisible and Invalidate(OptionItem) all read those values, so layout has to run
 * after content or size-related appearance changes. Opening a page row links it to the current
 * page through m_parent and shows its sections, or the form it returns, while a timer repaints
 * during the slide; going back follows that link and restores the saved scroll position. Item and
 * section collections report changes through the On... methods, which lay out again unless the
 * host has suspended layout.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Renvaren.Drawing;
using Renvaren.UIElements.Controls;
using Renvaren.UIElements.Themes;

namespace Renvaren.UIElements
{
	public enum OptionLabelType
	{
		Default,
	}

	/// <summary>
	/// Bits kept in an item's m_flags; each value is a distinct bit, so several combine with | and
	/// are tested with &amp;.
	/// </summary>
	[Flags]
	internal enum InternalOptionItemFlags
	{
		Disabled = 0x1,
		/// <summary>The row height follows the text; the view measures it.</summary>
		AutoHeight = 0x2,
		/// <summary>The right control is arranged in its row again before it is drawn.</summary>
		RecalculateControl = 0x4,
		Selected = 0x8,
		WrapText = 0x10,
		WrapLabel = 0x20,
		HeightSpecified = 0x40,
		FullRowCheck = 0x80,
		SelectionEnabled = 0x100,
		AutoBackOnPrevPage = 0x200,
		ModifyParentsLabel = 0x400,
		ModifyParentsText = 0x800,
		EditMode = 0x1000,
		MultilineText = 0x2000,
	}

	/// <summary>
	/// Names the item an event concerns; page changes and item changes both use it.
	/// </summary>
	public class UIOptionActionEventArgs : EventArgs
	{
		public UIOptionActionEventArgs(OptionItem item)
		{
			m_item = item;
		}

		public OptionItem Item { get { return m_item; } }

		private OptionItem m_item;
	}

	public delegate void UIOptionActionEventArgsHandler(object sender, UIOptionActionEventArgs e);

	/// <summary>Raised before an item's value changes: Cancel keeps the old value, and NewValue may be replaced.</summary>
	public class UIOptionItemChangingEventArgs : UIOptionActionEventArgs
	{
		/// <summary>
		/// NewValue starts as the proposed value, so a handler can read it or replace it; Cancel
		/// starts false.
		/// </summary>
		public UIOptionItemChangingEventArgs(OptionItem item, object oldValue, object newValue)
			: base(item)
		{
			NewValue = newValue;
		}

		public bool Cancel { get; set; }
		public object NewValue { get; set; }
	}

	public delegate void UIOptionItemChangingEventHandler(object sender, UIOptionItemChangingEventArgs e);

	/// <summary>
	/// Carries only the inherited Cancel flag, which Select checks after raising SelectionChanging.
	/// </summary>
	public class UIOptionViewSelectionEventArgs : CancelEventArgs
	{
	}

	public delegate void UIOptionViewSelectionEventHandler(object sender, UIOptionViewSelectionEventArgs e);

	/// <summary>
	/// A settings page: sections of option rows, each with an icon, a title, a label and a control on
	/// its right. A page row opens its own sections, or the form it returns, as a new page.
	/// </summary>
	[Designer(typeof(Renvaren.UIElements.Design.UIOptionViewDesigner))]
	public class UIOptionView : UIScrollView
	{
		/// <summary>
		/// m_sections is bound to this view so collection changes report back here. The 15 ms timer
		/// only repaints; PageOffset reads the elapsed time on each paint and stops the timer once
		/// the slide has ended.
		/// </summary>
		public UIOptionView()
		{
			m_sections = new OptionSectionCollection(this);
			ScrollBarsVisibility = ScrollBars.Vertical;
			m_pageTimer.Interval = 15;
			m_pageTimer.Tick += delegate { Invalidate(); };
		}

		internal override void SetDefaultAppearance(UIElementAppearance p, UIStyle style)
		{
			style.DefaultColors.DefaultControlAppearance(p, 1, false);
		}

		#region Appearance
		/// <summary>
		/// Font setters lay out again because row and title heights are measured with these fonts;
		/// color setters only repaint, since no size depends on them.
		/// </summary>
		public Font HeaderFont
		{
			get { return m_headerFont; }
			set { m_headerFont = value; UpdateLayout(); }
		}

		public Color HeaderForeColor
		{
			get { return m_headerForeColor; }
			set { m_headerForeColor = value; Invalidate(); }
		}

		public Color SelectedForeColor
		{
			get { return m_selectedForeColor; }
			set { m_selectedForeColor = value; Invalidate(); }
		}

		public Font LabelFont
		{
			get { return m_labelFont; }
			set { m_labelFont = value; UpdateLayout(); }
		}

		public Color LabelForeColor
		{
			get { return m_labelForeColor; }
			set { m_labelForeColor = value; Invalidate(); }
		}

		public Color SelectedLabelForeColor
		{
			get { return m_selectedLabelForeColor; }
			set { m_selectedLabelForeColor = value; Invalidate(); }
		}

		/// <summary>
		/// The thickness insets rows on both sides in DrawRow but takes no space in layout, so a
		/// repaint is enough.
		/// </summary>
		public int SectionBorderThickness
		{
			get { return m_sectionBorderThickness; }
			set { m_sectionBorderThickness = value; Invalidate(); }
		}

		public Color SectionBorderColor
		{
			get { return m_sectionBorderColor; }
			set { m_sectionBorderColor = value; Invalidate(); }
		}

		/// <summary>
		/// Fills rows at odd index within a section (second, fourth, …) unless selected; the empty
		/// default has alpha 0, so those rows get no fill.
		/// </summary>
		public Color OddRowColor
		{
			get { return m_oddRowColor; }
			set { m_oddRowColor = value; Invalidate(); }
		}

		/// <summary>
		/// Fill of the whole section box, drawn under all its rows.
		/// </summary>
		public Color RowColor
		{
			get { return m_rowColor; }
			set { m_rowColor = value; Invalidate(); }
		}

		public Color SelectedRowColor
		{
			get { return m_selectedRowColor; }
			set { m_selectedRowColor = value; Invalidate(); }
		}

		public Color SelectedBorderColor
		{
			get { return m_selectedBorderColor; }
			set { m_selectedBorderColor = value; Invalidate(); }
		}

		public int SectionRoundedCornerRadius
		{
			get { return m_sectionRadius; }
			set { m_sectionRadius = value; Invalidate(); }
		}

		public OptionLabelType DefaultRowType { get; set; }

		public bool ShowSectionTitles
		{
			get { return m_showSectionTitles; }
			set { m_showSectionTitles = value; UpdateLayout(); }
		}

		public bool ShowIcons
		{
			get { return m_showIcons; }
			set { m_showIcons = value; UpdateLayout(); }
		}

		/// <summary>Milliseconds a new page takes to slide in; 0 shows it at once.</summary>
		public int PageAnimationDelay { get; set; } = 200;

		/// <summary>
		/// Height of a row with neither HeightSpecified nor AutoHeight, and the minimum height of
		/// an auto-height row.
		/// </summary>
		public int RowHeight
		{
			get { return m_rowHeight; }
			set { m_rowHeight = value; UpdateLayout(); }
		}

		/// <summary>
		/// Width reserved left of the row text while ShowIcons is on; icons are centred in it.
		/// </summary>
		public int IconAreaWidth
		{
			get { return m_iconAreaWidth; }
			set { m_iconAreaWidth = value; UpdateLayout(); }
		}
		#endregion

		#region Layout
		public OptionSectionCollection Sections
		{
			get { return m_sections; }
		}

		/// <summary>The sections of the page shown: the home page's, those of the open OptionPage, or none under a form.</summary>
		private OptionSectionCollection CurrentSections
		{
			get
			{
				OptionPage page = m_page as OptionPage;
				// An OptionPage shows its own sections; any other open page shows a form, so the
				// empty shared s_noSections leaves layout, painting and clicks with no rows; with
				// no page open the home sections are shown.
				return page != null ? page.Sections : m_page != null ? s_noSections : m_sections;
			}
		}

		/// <summary>
		/// True only while a host exists and has suspended element layout; RefreshLayout skips
		/// layout then.
		/// </summary>
		[Browsable(false)]
		public bool IsLayoutSuspended
		{
			get { return Host != null && Host.IsElementLayoutSuspended; }
		}

		/// <summary>
		/// Width follows the content rectangle and height the laid-out document, so scrolling
		/// covers m_documentHeight vertically.
		/// </summary>
		internal override Size ContentSize
		{
			get { return new Size(ContentRectangle.Width, m_documentHeight); }
		}

		/// <summary>
		/// Rows are laid out after the base arrangement, so ItemBounds sees the current
		/// ContentRectangle.
		/// </summary>
		internal override void OnArrangeChildren()
		{
			base.OnArrangeChildren();
			LayoutRows();
		}

		public void UpdateLayout()
		{
			LayoutRows();
			Invalidate();
		}

		/// <summary>Places the sections and rows of the shown page one below another.</summary>
		private void LayoutRows()
		{
			// y runs in document coordinates; ContentRectangle and the scroll offset are added
			// only when drawing and hit testing.
			int y = 0;
			using (ScreenGraphics screen = new ScreenGraphics())
			{
				Graphics g = screen.Graphics;
				foreach (OptionSection section in CurrentSections)
				{
					// Each section starts after its Spacing. A title is measured with the header
					// font, wrapped to the content width less both margins only when WrapText is
					// set, plus a scaled 8-pixel gap.
					y += section.Spacing;
					section.m_position = y;
					if (m_showSectionTitles && section.Text.Length > 0)
						y += GraphicsEx.MeasureString(g, section.Text, HeaderFontOrDefault, section.WrapText ? ContentRectangle.Width - 2 * Margin : int.MaxValue, false).Height + Constants.DPIScaleY(8);
					foreach (OptionLabel item in section.Items)
					{
						item.m_position = y;
						// Height precedence: an explicit height is kept, an AutoHeight row is
						// measured, any other row gets RowHeight.
						if ((item.m_flags & InternalOptionItemFlags.HeightSpecified) == 0)
							item.m_height = (item.m_flags & InternalOptionItemFlags.AutoHeight) != 0 ? MeasureHeight(g, item) : m_rowHeight;
						// The position and height are set first because ItemBounds reads them to
						// arrange the right control.
						UIElement el = item.RightControl;
						if (el != null)
							el.Arrange(ItemBounds(item));
						y += item.m_height;
					}
					// Section height spans its title and rows but not the 8-pixel gap added after
					// it.
					section.m_height = y - section.m_position;
					y += Constants.DPIScaleY(8);
				}
			}
			// Setting the current scroll position again applies it to the new document height.
			m_documentHeight = y;
			SetScroll(ScrollPosition, false);
		}

		/// <summary>Measures item again; true when its height changed.</summary>
		internal bool RecalculateAutoSizes(OptionLabel item)
		{
			// Runs a full layout of the shown page and compares; e.g. a wrapping row growing from
			// 32 to 48 returns true.
			int old = item.m_height;
			UpdateLayout();
			return item.m_height != old;
		}

		private int MeasureHeight(Graphics g, OptionLabel item)
		{
			Rectangle text, label;
			// Text width depends on the label cell and the right control, so the row is measured
			// inside its current bounds.
			TextBounds(item, ItemBounds(item), out text, out label);
			int h = item.WrapText ? GraphicsEx.MeasureString(g, item.DisplayText ?? "", FontOrDefault, text.Width, false).Height : FontOrDefault.Height;
			if (label.Width > 0)
				h = Math.Max(h, item.WrapLabel ? GraphicsEx.MeasureString(g, item.Label, LabelFontOrDefault, label.Width, false).Height : LabelFontOrDefault.Height);
			// With unscaled values, text 20 high plus 12 padding is 32, so a RowHeight of 32 is
			// kept; text 60 high gives 72.
			return Math.Max(m_rowHeight, h + Constants.DPIScaleY(12));
		}

		/// <summary>The area of a row right of its icon, in view coordinates: the right control is arranged in it.</summary>
		internal Rectangle ItemBounds(OptionItem item)
		{
			Rectangle c = ContentRectangle;
			// Left edge skips Margin plus the icon area, or only InnerPadding without icons. With
			// Margin 8, InnerPadding 6, icon area 28 and content width 300: left 36, width
			// 300-36-8-6 = 250.
			int left = Margin + (m_showIcons ? m_iconAreaWidth : InnerPadding);
			return new Rectangle(c.X + left, c.Y + item.m_position, c.Width - left - Margin - InnerPadding, item.m_height);
		}

		/// <summary>Splits the item bounds b into the title and the label cell, left of the right control or arrow.</summary>
		private void TextBounds(OptionLabel item, Rectangle b, out Rectangle text, out Rectangle label)
		{
			// A page row reserves room for its arrow and never for a control; another row reserves
			// a right control's width unless that control stretches.
			int right = b.Right;
			OptionBasePage page = item as OptionBasePage;
			UIElement el = page == null ? item.RightControl : null;
			if (page != null && page.ArrowBitmap != null)
				right -= page.ArrowBitmap.Width + Constants.DPIScaleX(5) + InnerPadding;
			else if (el != null && el.Layout.HorizontalAlignment != HAlignment.Stretch)
				right -= el.Layout.Size.Width + InnerPadding;
			// The label cell is the section's LabelCellWidth capped to the room left, or 0 without
			// label text. E.g. b.X 36, right 250, cell width 120: label spans 130..250, text
			// 36..130.
			int lw = item.Label.Length > 0 ? Math.Min(item.ParentCollection.m_section.LabelCellWidth, right - b.X) : 0;
			label = new Rectangle(right - lw, b.Y, lw, b.Height);
			text = new Rectangle(b.X, b.Y, right - lw - b.X, b.Height);
		}
		#endregion

		#region Painting
		/// <summary>
		/// Converts the row's document position to view coordinates by subtracting the scroll
		/// offset; the full content width is repainted.
		/// </summary>
		public void Invalidate(OptionItem item)
		{
			Rectangle c = ContentRectangle;
			Invalidate(new Rectangle(c.X, c.Y + item.m_position - ScrollPosition.Y, c.Width, item.m_height));
		}

		protected override void OnPaint(UIPaintEventArgs e, Rectangle rect)
		{
			Rectangle c = ContentRectangle;
			// The view's top-left corner in paint coordinates, moved by a sliding page.
			Point pos = new Point(rect.X - c.X + PageOffset(rect.Width), rect.Y - c.Y);
			// Under a form page the form draws itself at the sliding position; the scroll offset
			// applies only to drawn sections.
			if (m_form != null)
				m_form.DrawElement(e, pos);
			else
			{
				pos.Y -= ScrollPosition.Y;
				foreach (OptionSection section in CurrentSections)
					DrawSection(e, section, pos);
			}
			base.OnPaint(e, rect);
		}

		private void DrawSection(UIPaintEventArgs e, OptionSection section, Point pos)
		{
			Rectangle c = ContentRectangle;
			int top = pos.Y + c.Y + section.m_position;
			// The title area is the distance from the section top to its first row.
			int header = (section.Items.Count > 0 ? section.Items[0].m_position : section.Bottom) - section.m_position;
			Rectangle box = new Rectangle(pos.X + c.X + Margin, top + header, c.Width - 2 * Margin, section.m_height - header);
			if (header > 0)
				GraphicsEx.DrawString(e.Graphics, section.Text, HeaderFontOrDefault, m_headerForeColor.IsEmpty ? SystemColors.GrayText : m_headerForeColor,
					new Rectangle(box.X + InnerPadding, top, box.Width - 2 * InnerPadding, header - Constants.DPIScaleY(3)), section.TextAlignment, TextOptions(section.WrapText));
			// The title is drawn even when the section has no rows or its box lies outside the
			// clip; only the rows are skipped then.
			if (section.Items.Count == 0 || !box.IntersectsWith(e.Clip.Rectangle))
				return;
			m_sectionBrush.SetBrush(m_rowColor, m_sectionBorderColor, m_sectionBorderThickness, false);
			m_sectionBrush.SetCornerRound(m_sectionRadius, RoundedCornerStyles.AllCorners);
			m_sectionBrush.Draw(e, box);
			// A rounded clip keeps row fills inside the rounded corners; when a region was made,
			// the old clip is restored after the rows, the region disposed and the round-clip
			// counter decremented.
			UIClip old = e.Clip, clip = m_sectionBrush.SetClip(e, box, true);
			if (clip.Region != null)
				e.SetClip(clip);
			for (int i = 0; i < section.Items.Count; i++)
				DrawRow(e, section.Items[i], i, box, pos);
			if (clip.Region != null)
			{
				e.SetClip(old);
				clip.Region.Dispose();
				e.RoundClipCounter--;
			}
		}

		private void DrawRow(UIPaintEventArgs e, OptionLabel item, int index, Rectangle box, Point pos)
		{
			Graphics g = e.Graphics;
			int border = m_sectionBorderThickness;
			// Inset by the border thickness on both sides so fills leave the section border
			// visible.
			Rectangle row = new Rectangle(box.X + border, pos.Y + ContentRectangle.Y + item.m_position, box.Width - 2 * border, item.m_height);
			if (!row.IntersectsWith(e.Clip.Rectangle))
				return;
			bool selected = item == m_selected;
			// The selected color wins over the odd color; other rows keep the section's RowColor,
			// and an alpha of 0 skips the fill.
			Color back = selected ? m_selectedRowColor : index % 2 == 1 ? m_oddRowColor : Color.Empty;
			if (back.A != 0)
				using (SolidBrush b = new SolidBrush(back))
					g.FillRectangle(b, row);
			// A selected row gets a full outline when the selected border color is visible; any
			// other row except the first gets a separator at its top.
			using (Pen p = new Pen(selected && m_selectedBorderColor.A != 0 ? m_selectedBorderColor : m_sectionBorderColor))
			{
				if (selected && m_selectedBorderColor.A != 0)
					g.DrawRectangle(p, row.X, row.Y, row.Width - 1, row.Height - 1);
				else if (index > 0)
					g.DrawLine(p, row.X, row.Y, row.Right, row.Y);
			}
			if (m_showIcons && item.HasIcon)
				GraphicsEx.DrawImageEx(g, item.Icon, row.X + (Margin + m_iconAreaWidth - item.Icon.Width) / 2, row.Y + (row.Height - item.Icon.Height) / 2);
			// Once the control has been arranged, RecalculateControl is cleared, so later paints
			// skip this step.
			UIElement el = item.ControlToRecalculate;
			if (el != null)
			{
				el.Arrange(ItemBounds(item));
				item.m_flags &= ~InternalOptionItemFlags.RecalculateControl;
			}
			// ItemBounds is in view coordinates without scrolling; offsetting by pos adds the
			// scroll and slide offsets.
			Rectangle bounds = ItemBounds(item), text, label;
			bounds.Offset(pos);
			TextBounds(item, bounds, out text, out label);
			// Disabled gray wins over the selected color.
			Color fore = !item.Enabled ? SystemColors.GrayText : selected && !m_selectedForeColor.IsEmpty ? m_selectedForeColor : ForeColor;
			GraphicsEx.DrawString(g, item.DisplayText, FontOrDefault, fore, text, Alignment.MiddleLeft, TextOptions(item.WrapText));
			if (label.Width > 0)
			{
				Color lc = selected && !m_selectedLabelForeColor.IsEmpty ? m_selectedLabelForeColor : m_labelForeColor.IsEmpty ? SystemColors.GrayText : m_labelForeColor;
				GraphicsEx.DrawString(g, item.Label, LabelFontOrDefault, lc, label, Alignment.MiddleRight, TextOptions(item.WrapLabel));
			}
			item.DrawRightControl(e, bounds, pos);
		}

		private static DrawStringOptions TextOptions(bool wrap)
		{
			// Wrapped text keeps its line breaks; other text stays on one line, cut with an
			// ellipsis.
			return wrap ? DrawStringOptions.ConvertCRLF : DrawStringOptions.NoWordWrap | DrawStringOptions.Ellipsis;
		}

		/// <summary>How far right (or left, going back) the page slides, while PageAnimationDelay runs.</summary>
		private int PageOffset(int width)
		{
			// Example: delay 200, 50 ms elapsed, width 400, direction 1 gives 400*150/200 = 300,
			// so the page starts 300 pixels right and reaches 0; direction -1 slides from the
			// left.
			int elapsed = Environment.TickCount - m_pageShown;
			if (elapsed >= PageAnimationDelay)
			{
				m_pageTimer.Stop();
				return 0;
			}
			return m_pageDirection * width * (PageAnimationDelay - elapsed) / PageAnimationDelay;
		}

		private Font FontOrDefault { get { return Font ?? DefaultFont; } }
		private Font HeaderFontOrDefault { get { return m_headerFont ?? FontOrDefault; } }
		private Font LabelFontOrDefault { get { return m_labelFont ?? FontOrDefault; } }
		/// <summary>
		/// Margin and padding are scaled again on each read.
		/// </summary>
		private static int Margin { get { return Constants.DPIScaleX(8); } }
		private static int InnerPadding { get { return Constants.DPIScaleX(6); } }
		#endregion

		#region Selection and input
		[Browsable(false)]
		public OptionLabel SelectedItem
		{
			get { return m_selected; }
		}

		/// <summary>Selects item (null clears the selection) unless a SelectionChanging handler cancels.</summary>
		public bool Select(OptionLabel item)
		{
			// Selecting the already selected row raises no events.
			if (item == m_selected)
			{
				// A row whose editor lost the focus takes it back.
				if (item != null && !item.HasVisibleFocusableControl)
					item.OnSelectionChanged(true);
				return true;
			}
			// SelectionChanging fires before anything changes; a cancel returns false and keeps
			// the old selection.
			UIOptionViewSelectionEventArgs e = new UIOptionViewSelectionEventArgs();
			if (SelectionChanging != null)
				SelectionChanging(this, e);
			if (e.Cancel)
				return false;
			// The old row is told and repainted first, then the new one is scrolled into view,
			// told and repainted, then SelectionChanged fires.
			OptionLabel old = m_selected;
			m_selected = item;
			if (old != null)
			{
				old.OnSelectionChanged(false);
				old.Invalidate();
			}
			if (item != null)
			{
				EnsureVisible(item);
				item.OnSelectionChanged(true);
				item.Invalidate();
			}
			if (SelectionChanged != null)
				SelectionChanged(this, EventArgs.Empty);
			return true;
		}

		/// <summary>Scrolls item into view; true when the view scrolled.</summary>
		public bool EnsureVisible(OptionLabel item)
		{
			// Rows with a negative position are not scrolled to.
			if (item == null || item.m_position < 0)
				return false;
			Point old = ScrollPosition;
			// Only the vertical extent matters; the rectangle is in document coordinates.
			ScrollIntoView(new Rectangle(0, item.m_position, 1, item.m_height), 0);
			return ScrollPosition != old;
		}

		internal override UIElement ChildFromPoint(Point pt)
		{
			// Under a form page, hit testing goes to the form.
			if (m_form != null)
				return m_form.ElementFromPoint(pt);
			// While the selected row's control is visible and focusable, every point goes to it,
			// moved into its coordinates with the scroll offset.
			if (m_selected != null && m_selected.HasVisibleFocusableControl)
			{
				Rectangle b = m_selected.RightControl.Bounds;
				return m_selected.RightControl.ElementFromPoint(new Point(pt.X - b.X, pt.Y + ScrollPosition.Y - b.Y));
			}
			return base.ChildFromPoint(pt);
		}

		protected internal override void OnClick(UIMouseEventArgs e)
		{
			base.OnClick(e);
			// The click is moved into document coordinates; the first row whose span contains it
			// handles it, and onControl tells whether it fell inside the right control.
			Point p = new Point(e.Location.X, e.Location.Y + ScrollPosition.Y);
			foreach (OptionSection section in CurrentSections)
				foreach (OptionLabel item in section.Items)
					if (p.Y >= item.m_position + ContentRectangle.Y && p.Y < item.Bottom + ContentRectangle.Y)
					{
						UIElement el = item.RightControl;
						DoItemAction(item, el != null && el.Bounds.Contains(p));
						return;
					}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			// Space and Return act on the selected row as a click on its control; Escape and Back
			// go back one page.
			if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
				MoveSelection(e.KeyCode == Keys.Down);
			else if ((e.KeyCode == Keys.Space || e.KeyCode == Keys.Return) && m_selected != null)
				DoItemAction(m_selected, true);
			else if (e.KeyCode == Keys.Escape || e.KeyCode == Keys.Back)
				BackToPreviousPage();
		}

		internal override bool IsInputKey(Keys keyData)
		{
			return keyData == Keys.Up || keyData == Keys.Down || keyData == Keys.Return || keyData == Keys.Escape;
		}

		/// <summary>
		/// Only enabled rows count. Down picks the first enabled row after the selection, or the
		/// first one when nothing is selected; up picks the enabled row just before it, and on the
		/// first row nothing happens.
		/// </summary>
		private void MoveSelection(bool down)
		{
			OptionLabel previous = null;
			bool passed = m_selected == null;
			foreach (OptionSection section in CurrentSections)
				foreach (OptionLabel item in section.Items)
				{
					if (!item.Enabled)
						continue;
					if (item == m_selected)
					{
						if (!down && previous != null)
							Select(previous);
						passed = true;
					}
					else if (down && passed)
					{
						Select(item);
						return;
					}
					previous = item;
				}
		}

		/// <summary>What a click does to item: select it, toggle a check row, open a page.</summary>
		private void DoItemAction(OptionLabel item, bool onControl)
		{
			// A disabled row or a canceled selection stops the action.
			if (!item.Enabled || !Select(item))
				return;
			OptionCheckBox check = item as OptionCheckBox;
			OptionBasePage page = item as OptionBasePage;
			if (check != null && (onControl || check.FullRowCheck))
			{
				OptionRadioBox radio = check as OptionRadioBox;
				// A radio row is always set checked and a check row toggles. A radio checked on a
				// sub-page may copy its text to the page's Label or Text and go back.
				check.Checked = radio != null || !check.Checked;
				if (radio != null && radio.Checked && m_page != null)
				{
					if (radio.ModifyParentsLabel)
						m_page.Label = radio.Text;
					if (radio.ModifyParentsText)
						m_page.Text = radio.Text;
					if (radio.AutoBackOnPrevPage)
						BackToPreviousPage();
				}
			}
			else if (page != null)
				OpenPage(page);
			// The section hears of each acted-on row, after any page change.
			item.ParentCollection.m_section.OnItemClick(item);
		}
		#endregion

		#region Pages
		/// <summary>
		/// OptionPageChanging cannot cancel. The selection is cleared and the page linked to the
		/// current one with the scroll saved, so BackToPreviousPage can restore both.
		/// </summary>
		private void OpenPage(OptionBasePage page)
		{
			UIOptionActionEventArgs e = new UIOptionActionEventArgs(page);
			if (OptionPageChanging != null)
				OptionPageChanging(this, e);
			Select(null);
			page.m_parent = m_page;
			page.m_lastScrollPos = ScrollPosition;
			m_page = page;
			// A page without a form returns null here and shows its sections instead.
			m_form = page.GetForm(this);
			if (m_form != null)
				m_form.Visible = true;
			ShowPage(1, Point.Empty, e);
		}

		/// <summary>Goes back to the page that opened the shown one; false on the home page.</summary>
		public bool BackToPreviousPage()
		{
			// Order mirrors OpenPage: event, clear selection, hide the form, then restore the
			// parent page and its scroll.
			OptionBasePage page = m_page;
			if (page == null)
				return false;
			UIOptionActionEventArgs e = new UIOptionActionEventArgs(page);
			if (OptionPageChanging != null)
				OptionPageChanging(this, e);
			Select(null);
			if (m_form != null)
				m_form.Visible = false;
			m_form = null;
			m_page = page.m_parent;
			ShowPage(-1, page.m_lastScrollPos, e);
			return true;
		}

		/// <summary>
		/// Each step raises page-change events and restarts the slide.
		/// </summary>
		public bool BackToHomePage()
		{
			if (m_page == null)
				return false;
			while (BackToPreviousPage())
			{
			}
			return true;
		}

		/// <summary>
		/// Layout for the new sections comes first, then the scroll (Point.Empty forward, the saved
		/// one back). With a delay of 0 no timer starts and PageOffset returns 0 at once.
		/// </summary>
		private void ShowPage(int direction, Point scroll, UIOptionActionEventArgs e)
		{
			LayoutRows();
			ScrollPosition = scroll;
			m_pageDirection = direction;
			m_pageShown = Environment.TickCount;
			if (PageAnimationDelay > 0)
				m_pageTimer.Start();
			Invalidate();
			if (OptionPageChanged != null)
				OptionPageChanged(this, e);
		}
		#endregion

		#region Events
		/// <summary>
		/// ItemChanging runs before ButtonStateChanging with the same args, so the second sees the
		/// first's Cancel or NewValue.
		/// </summary>
		internal void OnItemChanging(UIOptionItemChangingEventArgs e)
		{
			if (ItemChanging != null)
				ItemChanging(this, e);
			if (ButtonStateChanging != null)
				ButtonStateChanging(this, e);
		}

		internal void OnItemChanged(UIOptionActionEventArgs e)
		{
			if (ItemChanged != null)
				ItemChanged(this, e);
			if (ButtonStateChanged != null)
				ButtonStateChanged(this, e);
		}

		internal void OnItemAdded(UIOptionItemEventArgs e)
		{
			RefreshLayout();
		}

		/// <summary>
		/// A removed selected row is dropped without selection events.
		/// </summary>
		internal void OnItemRemoved(UIOptionItemEventArgs e)
		{
			if (e.Item == m_selected)
				m_selected = null;
			RefreshLayout();
		}

		/// <summary>A section joins the view with its rows: their right controls become this view's templates.</summary>
		internal void OnSectionAdded(UIOptionSectionEventArgs e)
		{
			foreach (OptionItem item in e.OptionSection.Items)
				item.SetParentCollection(e.OptionSection.Items);
			RefreshLayout();
		}

		/// <summary>
		/// The selection is dropped when its row belongs to the removed section.
		/// </summary>
		internal void OnSectionRemoved(UIOptionSectionEventArgs e)
		{
			if (m_selected != null && m_selected.ParentCollection.m_section == e.OptionSection)
				m_selected = null;
			RefreshLayout();
		}

		private void RefreshLayout()
		{
			if (!IsLayoutSuspended)
				UpdateLayout();
		}

		public event UIOptionActionEventArgsHandler OptionPageChanging;
		public event UIOptionActionEventArgsHandler OptionPageChanged;
		public event UIOptionActionEventArgsHandler ButtonStateChanging;
		public event UIOptionActionEventArgsHandler ButtonStateChanged;
		public event UIOptionItemChangingEventHandler ItemChanging;
		public event UIOptionActionEventArgsHandler ItemChanged;
		public event UIOptionViewSelectionEventHandler SelectionChanging;
		public event EventHandler SelectionChanged;
		#endregion

		/// <summary>
		/// The timer and section brush belong to this view.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				m_pageTimer.Dispose();
				m_sectionBrush.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// One empty collection, with no owning view, shared by every view for form pages.
		/// </summary>
		private static readonly OptionSectionCollection s_noSections = new OptionSectionCollection(null);
		private readonly OptionSectionCollection m_sections;
		private readonly UIBrush m_sectionBrush = new UIBrush();
		private readonly Timer m_pageTimer = new Timer();
		private OptionBasePage m_page;
		private UIBaseForm m_form;
		private OptionLabel m_selected;
		private int m_documentHeight;
		/// <summary>
		/// m_pageShown is the tick count when the last page change began; m_pageDirection is 1
		/// forward and -1 back.
		/// </summary>
		private int m_pageShown, m_pageDirection;
		private Font m_headerFont, m_labelFont;
		private Color m_headerForeColor, m_selectedForeColor, m_labelForeColor, m_selectedLabelForeColor, m_selectedBorderColor, m_oddRowColor;
		private Color m_rowColor = SystemColors.Window;
		private Color m_selectedRowColor = Color.FromArgb(204, 228, 247);
		private Color m_sectionBorderColor = SystemColors.ControlDark;
		private int m_sectionBorderThickness = 1;
		private int m_sectionRadius = Constants.DPIScaleX(6);
		private bool m_showSectionTitles = true;
		private bool m_showIcons = true;
		private int m_rowHeight = Constants.DPIScaleY(32);
		private int m_iconAreaWidth = Constants.DPIScaleX(28);
	}
}
