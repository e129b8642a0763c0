/*
 * Text lives in the base Text, and m_anchor and m_caret are character indices whose min and
 * difference give the selection. DoLayout computes the text area (content less the buttons) and
 * splits DisplayText into Line spans, wrapping at spaces in multiline word-wrap mode. XOf, LineOf,
 * IndexAt, IndexFromPoint and ScrollToCaret read m_lines and m_area, so DoLayout must run before
 * them, as the mouse, key, scroll and paint paths do. Edits pass through Insert, which trims and
 * cases the string, replaces the selection and moves the caret. Painting draws the placeholder or
 * the lines with selection, the caret (blinked by a 500 ms timer while focused) and a thin scroll
 * indicator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Renvaren.UIElements.Themes;

namespace Renvaren.UIElements
{
	public enum UITextBoxCharacterCasing
	{
		Normal,
		Upper,
		Lower,
	}

	public enum UITextBoxDefaultTextVisibleMode
	{
		/// <summary>The default text shows while the text is empty.</summary>
		WhenEmpty,
		/// <summary>The default text shows while the text is empty and the box has no focus.</summary>
		WhenEmptyAndNotFocused,
	}

	public enum UITextBoxSelectionMode
	{
		/// <summary>The user selects with the mouse and with Shift and the caret keys.</summary>
		Input,
		/// <summary>Only code selects.</summary>
		Manual,
		/// <summary>As Input; between BeginTextSelection and EndTextSelection every caret move selects.</summary>
		Continuous,
	}

	public class UITextBoxButtonEventArgs : EventArgs
	{
	}

	public delegate void UITextBoxButtonEventHandler(object sender, UITextBoxButtonEventArgs e);

	/// <summary>
	/// The buttons shown at the right end of a text box.
	/// </summary>
	public class UITextBoxButtonCollection : CollectionBase
	{
		internal UITextBoxButtonCollection(UITextBox owner)
		{
			m_owner = owner;
		}

		public UIButton this[int index] { get { return (UIButton)List[index]; } }

		public int Add(UIButton button)
		{
			return List.Add(button);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			m_owner.AddButton((UIButton)value);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			m_owner.RemoveButton((UIButton)value);
		}

		/// <summary>
		/// Runs before the list is emptied, because clearing raises no per-item OnRemoveComplete.
		/// </summary>
		protected override void OnClear()
		{
			foreach (UIButton b in InnerList)
				m_owner.RemoveButton(b);
		}

		private UITextBox m_owner;
	}

	/// <summary>
	/// An edit element: a blinking caret, selection by mouse and keys, one or several (wrapped)
	/// lines, a placeholder text while empty and buttons embedded at the right end.
	/// </summary>
	public class UITextBox : UIControl
	{
		public UITextBox()
		{
			m_buttons = new UITextBoxButtonCollection(this);
			Padding = new Thickness(3, 2);
		}

		internal override void SetDefaultAppearance(UIElementAppearance p, UIStyle style)
		{
			style.DefaultColors.DefaultControlAppearance(p, 1, true);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && m_caretTimer != null)
			{
				m_caretTimer.Dispose();
				m_caretTimer = null;
			}
			base.Dispose(disposing);
		}

		#region Properties
		/// <summary>Setting the text puts the caret at the start.</summary>
		public override string Text
		{
			// Never null, so callers use Length and Substring without checks.
			get { return base.Text ?? ""; }
			set
			{
				base.Text = value;
				// Resets caret, selection and scroll; the lines are rebuilt on the next DoLayout.
				m_anchor = m_caret = 0;
				m_scroll = Point.Empty;
			}
		}

		public bool AcceptsReturn
		{
			get { return m_acceptsReturn; }
			set { m_acceptsReturn = value; }
		}

		public bool Multiline
		{
			get { return m_multiline; }
			set
			{
				m_multiline = value;
				m_scroll = Point.Empty;
				Invalidate();
			}
		}

		public bool WordWrap
		{
			get { return m_wordWrap; }
			set
			{
				m_wordWrap = value;
				Invalidate();
			}
		}

		public bool ReadOnly
		{
			get { return m_readOnly; }
			set { m_readOnly = value; }
		}

		/// <summary>The most characters the user can enter; 0 or less means no limit.</summary>
		public int MaxLength
		{
			get { return m_maxLength; }
			set { m_maxLength = value; }
		}

		public UITextBoxCharacterCasing CharacterCasing
		{
			get { return m_casing; }
			set { m_casing = value; }
		}

		public char PasswordChar
		{
			get { return m_passwordChar; }
			set
			{
				m_passwordChar = value;
				Invalidate();
			}
		}

		public bool HideSelection
		{
			get { return m_hideSelection; }
			set
			{
				m_hideSelection = value;
				Invalidate();
			}
		}

		public Color SelectedBackColor
		{
			get { return m_selectedBackColor; }
			set
			{
				m_selectedBackColor = value;
				Invalidate();
			}
		}

		public Color SelectedForeColor
		{
			get { return m_selectedForeColor; }
			set
			{
				m_selectedForeColor = value;
				Invalidate();
			}
		}

		/// <summary>The placeholder shown while the text is empty.</summary>
		public string DefaultText
		{
			get { return m_defaultText; }
			set
			{
				m_defaultText = value;
				Invalidate();
			}
		}

		public UITextBoxDefaultTextVisibleMode DefaultTextVisibleMode
		{
			get { return m_defaultTextVisibleMode; }
			set
			{
				m_defaultTextVisibleMode = value;
				Invalidate();
			}
		}

		public Color DefaultTextColor
		{
			get { return m_defaultTextColor; }
			set
			{
				m_defaultTextColor = value;
				Invalidate();
			}
		}

		public Font DefaultTextFont
		{
			get { return m_defaultTextFont; }
			set
			{
				m_defaultTextFont = value;
				Invalidate();
			}
		}

		public int CaretWidth
		{
			get { return m_caretWidth; }
			set
			{
				m_caretWidth = value;
				Invalidate();
			}
		}

		public Color CaretColor
		{
			get { return m_caretColor; }
			set
			{
				m_caretColor = value;
				Invalidate();
			}
		}

		/// <summary>Whether the scroll bar of a multiline box may show.</summary>
		public bool EnableScroll
		{
			get { return m_enableScroll; }
			set
			{
				m_enableScroll = value;
				Invalidate();
			}
		}

		public ScrollBarsMode ScrollBarsMode
		{
			get { return m_scrollBarsMode; }
			set
			{
				m_scrollBarsMode = value;
				Invalidate();
			}
		}

		/// <summary>How far the text is scrolled, in pixels.</summary>
		public Point ScrollPosition
		{
			get { return m_scroll; }
			set
			{
				// Negative values become 0; there is no upper bound here.
				value = new Point(Math.Max(0, value.X), Math.Max(0, value.Y));
				if (m_scroll != value)
				{
					m_scroll = value;
					Invalidate();
				}
			}
		}

		/// <summary>Clicked when the user presses Enter, unless Enter starts a new line.</summary>
		public UIButton AcceptButton
		{
			get { return m_acceptButton; }
			set { m_acceptButton = value; }
		}

		public UITextBoxButtonCollection Buttons
		{
			get { return m_buttons; }
		}

		public int ButtonSpace
		{
			get { return m_buttonSpace; }
			set
			{
				m_buttonSpace = value;
				OnArrangeChildren();
				Invalidate();
			}
		}

		public int ButtonTextSpace
		{
			get { return m_buttonTextSpace; }
			set
			{
				m_buttonTextSpace = value;
				Invalidate();
			}
		}

		public event UITextBoxButtonEventHandler ButtonClick;
		#endregion

		#region Selection and editing
		public int SelectionStart
		{
			// The anchor is where the selection began and the caret is the moving end; either may
			// be the larger.
			get { return Math.Min(m_anchor, m_caret); }
			set { Select(value, SelectionLength); }
		}

		public int SelectionLength
		{
			get { return Math.Abs(m_caret - m_anchor); }
			set { Select(SelectionStart, value); }
		}

		public string SelectedText
		{
			get { return Text.Substring(SelectionStart, SelectionLength); }
			// Goes straight to Insert, so it works even when ReadOnly is set.
			set { Insert(value, false); }
		}

		/// <summary>Whether some text is selected.</summary>
		public bool IsTextSelection
		{
			get { return m_caret != m_anchor; }
		}

		public UITextBoxSelectionMode TextSelectionMode
		{
			get { return m_selectionMode; }
			set { m_selectionMode = value; }
		}

		public void Select(int start, int length)
		{
			int n = Text.Length;
			// The start is clamped to 0..Length and the end to the text end, and the caret goes to
			// the end. For a text of length 5, Select(3, 10) gives anchor 3 and caret 5.
			m_anchor = Math.Max(0, Math.Min(start, n));
			m_caret = Math.Min(m_anchor + Math.Max(0, length), n);
			ScrollToCaret();
			Invalidate();
		}

		public void BeginTextSelection()
		{
			// Only Continuous mode turns on extending; any other mode leaves it off.
			m_textSelection = m_selectionMode == UITextBoxSelectionMode.Continuous;
		}

		public void EndTextSelection()
		{
			m_textSelection = false;
		}

		public void Paste()
		{
			if (Clipboard.ContainsText())
				Paste(Clipboard.GetText());
		}

		public void Paste(string s)
		{
			Paste(s, false);
		}

		/// <summary>Replaces the selection with s, and selects it when select is true.</summary>
		public void Paste(string s, bool select)
		{
			if (!m_readOnly)
				Insert(s, select);
		}

		/// <summary>Replaces the selection with s, cased and cut to MaxLength and to one line.</summary>
		private void Insert(string s, bool select)
		{
			s = s ?? "";
			// A single-line box keeps only the text before the first CR or LF: "ab\r\ncd" becomes
			// "ab".
			if (!m_multiline && s.IndexOfAny(LineBreaks) >= 0)
				s = s.Substring(0, s.IndexOfAny(LineBreaks));
			if (m_casing == UITextBoxCharacterCasing.Upper)
				s = s.ToUpper();
			else if (m_casing == UITextBoxCharacterCasing.Lower)
				s = s.ToLower();
			int start = SelectionStart;
			string text = Text;
			// The room left is MaxLength less the text that remains once the selection is removed.
			// MaxLength 10, text 8 and 2 selected leave 4, so "abcdef" is cut to "abcd". Math.Max
			// gives an empty insert when the text is already over the limit.
			if (m_maxLength > 0 && s.Length > m_maxLength - (text.Length - SelectionLength))
				s = s.Substring(0, Math.Max(0, m_maxLength - (text.Length - SelectionLength)));
			base.Text = text.Remove(start, SelectionLength).Insert(start, s);
			// With select the anchor stays at start, so the inserted text is selected; otherwise
			// anchor and caret meet after it.
			m_anchor = select ? start : start + s.Length;
			m_caret = start + s.Length;
			// The caret is shown at once after an edit, whatever the blink phase.
			m_caretOn = true;
			ScrollToCaret();
			Invalidate();
		}

		/// <summary>The position one character from pos, a CR LF pair counting as one.</summary>
		private int Step(int pos, int dir)
		{
			string t = Text;
			pos = Math.Max(0, Math.Min(t.Length, pos + dir));
			// Landing between CR and LF moves one more step the same way. In "abc\r\nd", Left from
			// 5 gives 3 and Right from 3 gives 5.
			if (pos > 0 && pos < t.Length && t[pos - 1] == '\r' && t[pos] == '\n')
				pos += dir;
			return pos;
		}

		private void MoveCaret(int pos, bool extend)
		{
			m_caret = pos;
			if (!extend)
				m_anchor = pos;
			m_caretOn = true;
			ScrollToCaret();
			Invalidate();
		}

		private bool Extend(bool shift)
		{
			// Manual mode never extends; otherwise Shift or an open Continuous selection extends.
			return m_selectionMode != UITextBoxSelectionMode.Manual && (shift || m_textSelection);
		}

		public void ScrollToCaret()
		{
			// Lines and area must be current, because XOf and LineOf read them.
			DoLayout();
			Point s = m_scroll;
			int x = m_multiline && m_wordWrap ? 0 : (int)XOf(m_caret);    // wrapped lines never scroll sideways
			if (x < s.X)
				s.X = x;
			else if (x + m_caretWidth > s.X + m_area.Width)
				s.X = x + m_caretWidth - m_area.Width;
			if (m_multiline)
			{
				int y = LineOf(m_caret) * m_lineHeight;
				if (y < s.Y)
					s.Y = y;
				else if (y + m_lineHeight > s.Y + m_area.Height)
					s.Y = y + m_lineHeight - m_area.Height;
			}
			// Going through the property clamps negatives and repaints only on a change.
			ScrollPosition = s;
		}
		#endregion

		#region Text layout
		private struct Line
		{
			public Line(int start, int length)
			{
				Start = start;
				Length = length;
			}

			public int Start;
			public int Length;
		}

		private string DisplayText
		{
			// Each character maps to one password character, so indices match Text.
			get { return m_passwordChar != 0 ? new string(m_passwordChar, Text.Length) : Text; }
		}

		private Font TextFont
		{
			get { return ActualDrawObjects.Font ?? DefaultFont; }
		}

		private float TextWidth(string s)
		{
			// The shared screen Graphics measures with the typographic format. Trailing spaces
			// count, so positions after a space get their own width.
			return s.Length == 0 ? 0 : s_measure.Graphics.MeasureString(s, TextFont, PointF.Empty, s_format).Width;
		}

		/// <summary>The text area (without the buttons) and the lines laid out in it.</summary>
		private void DoLayout()
		{
			m_area = ContentRectangle;
			int buttons = 0;
			// The first visible button adds ButtonTextSpace and each later one ButtonSpace: two
			// 20-wide buttons with both gaps at 5 take 25 + 25 = 50.
			foreach (UIButton b in m_buttons)
				if (b.Visible)
					buttons += b.Width + (buttons == 0 ? m_buttonTextSpace : m_buttonSpace);
			m_area.Width -= buttons;
			m_lineHeight = TextFont.Height;
			string t = DisplayText;
			m_lines.Clear();
			for (int p = 0; ; )
			{
				// Only a multiline box splits at LF; a single-line box is one line.
				int end = m_multiline ? t.IndexOf('\n', p) : -1;
				// A line ends at the LF, or at the CR right before it, so a CR LF pair belongs to
				// no line.
				int lineEnd = end < 0 ? t.Length : end > p && t[end - 1] == '\r' ? end - 1 : end;
				if (m_multiline && m_wordWrap)
					Wrap(t, p, lineEnd);
				else
					m_lines.Add(new Line(p, lineEnd - p));
				// The last segment ends the loop; a text ending in LF gets a final empty line.
				if (end < 0)
					break;
				p = end + 1;
			}
		}

		/// <summary>Breaks t[p, end) into lines at spaces; a word longer than a line is cut.</summary>
		private void Wrap(string t, int p, int end)
		{
			// start is the current line's start, fit the end of the last word run that fits, and p
			// the scan position.
			int start = p, fit = p;
			while (p < end)
			{
				int w = p;
				// w stops at the end of the word, and next skips the spaces after it.
				while (w < end && t[w] != ' ')
					w++;
				int next = w;
				while (next < end && t[next] == ' ')
					next++;
				// Measured from the line start to the word end, leaving out the trailing spaces,
				// so those spaces may run past the edge.
				if (TextWidth(t.Substring(start, w - start)) <= m_area.Width)
				{
					// The word fits, so it and its spaces join the line.
					fit = p = next;
					continue;
				}
				// Not even the line's first word fits, so it is cut to as many characters as fit,
				// with at least one so the loop advances.
				if (fit == start)
				{
					fit = start + 1;
					while (fit < w && TextWidth(t.Substring(start, fit + 1 - start)) <= m_area.Width)
						fit++;
					p = fit;
				}
				// Otherwise the line ends after the last word that fit, and p is already at the
				// next word, which starts the next line.
				m_lines.Add(new Line(start, fit - start));
				start = fit;
			}
			// The remainder, possibly empty, closes the segment.
			m_lines.Add(new Line(start, end - start));
		}

		private int LineOf(int index)
		{
			int i = m_lines.Count - 1;
			while (i > 0 && m_lines[i].Start > index)
				i--;
			return i;
		}

		/// <summary>The last caret position of line i; a wrapped line ends before its last character.</summary>
		private int LineEnd(int i)
		{
			Line l = m_lines[i];
			// A non-empty line whose next line starts right after it is a wrapped line; its end
			// index is shown as the next line's start.
			bool wrapped = i + 1 < m_lines.Count && m_lines[i + 1].Start == l.Start + l.Length && l.Length > 0;
			return l.Start + l.Length - (wrapped ? 1 : 0);
		}

		/// <summary>The x of index from the start of its line.</summary>
		private float XOf(int index)
		{
			Line l = m_lines[LineOf(index)];
			// Clamped to the line end, so an index past the line measures the whole line.
			return TextWidth(DisplayText.Substring(l.Start, Math.Min(index, l.Start + l.Length) - l.Start));
		}

		/// <summary>The caret position of line i nearest to x.</summary>
		private int IndexAt(int i, float x)
		{
			string t = DisplayText;
			int start = m_lines[i].Start, best = start;
			float prev = 0;
			// Keeps each position whose midpoint with the previous one is at or left of x. With 10
			// px characters and x 14, n=1 (midpoint 5) is kept and n=2 (midpoint 15) stops, giving
			// start+1.
			for (int n = 1; start + n <= LineEnd(i); n++)
			{
				float w = TextWidth(t.Substring(start, n));
				if (x < (prev + w) / 2)
					break;
				best = start + n;
				prev = w;
			}
			return best;
		}

		/// <summary>Where the first line starts, relative to the element.</summary>
		private Point Origin
		{
			get
			{
				// Single-line text is centred vertically; multiline text starts at the top.
				int y = m_multiline ? m_area.Y : m_area.Y + (m_area.Height - m_lineHeight) / 2;
				return new Point(m_area.X - m_scroll.X, y - m_scroll.Y);
			}
		}

		private int IndexFromPoint(Point p)
		{
			Point o = Origin;
			// Points above or below the text clamp to the first or last line.
			int line = Math.Max(0, Math.Min(m_lines.Count - 1, (p.Y - o.Y) / m_lineHeight));
			return IndexAt(line, p.X - o.X);
		}
		#endregion

		#region Buttons
		internal void AddButton(UIButton b)
		{
			// Clicking a button does not take focus from the text.
			b.IsFocusable = false;
			b.Click += OnButtonClick;
			AddElement(b);
			OnArrangeChildren();
			Invalidate();
		}

		internal void RemoveButton(UIButton b)
		{
			b.Click -= OnButtonClick;
			m_elements.Remove(b);
			OnArrangeChildren();
			Invalidate();
		}

		private void OnButtonClick(object sender, EventArgs e)
		{
			if (ButtonClick != null)
				ButtonClick(this, new UITextBoxButtonEventArgs());
		}

		/// <summary>Places the buttons side by side at the right end of the content.</summary>
		internal override void OnArrangeChildren()
		{
			Rectangle cr = ContentRectangle;
			int x = cr.Right;
			// Buttons are placed from the right edge leftward, each the full content height and
			// ButtonSpace apart; hidden buttons take no space.
			for (int i = m_buttons.Count - 1; i >= 0; i--)
			{
				UIButton b = m_buttons[i];
				if (!b.Visible)
					continue;
				x -= b.Width;
				b.SetBounds(new Rectangle(x, cr.Y, b.Width, cr.Height));
				x -= m_buttonSpace;
			}
		}
		#endregion

		#region Input
		internal bool IsDefaultTextVisible
		{
			get
			{
				// Needs empty text and a non-empty placeholder, and in WhenEmptyAndNotFocused mode
				// also no focus.
				return Text.Length == 0 && !string.IsNullOrEmpty(m_defaultText) &&
					(m_defaultTextVisibleMode == UITextBoxDefaultTextVisibleMode.WhenEmpty || !Focused);
			}
		}

		protected override void OnMouseDown(UIMouseEventArgs e)
		{
			base.OnMouseDown(e);
			DoLayout();
			// In Manual mode a drag does not select, but the press still moves the caret.
			m_mouseSelecting = m_selectionMode != UITextBoxSelectionMode.Manual;
			// Shift-click extends the selection from the current anchor.
			MoveCaret(IndexFromPoint(e.Location), Extend((Control.ModifierKeys & Keys.Shift) != 0));
		}

		protected internal override void OnMouseMove(UIMouseEventArgs e)
		{
			if (m_mouseSelecting)
			{
				DoLayout();
				// While the button is held, every move extends from the anchor set on press.
				MoveCaret(IndexFromPoint(e.Location), true);
			}
		}

		protected internal override void OnMouseUp(UIMouseEventArgs e)
		{
			m_mouseSelecting = false;
			base.OnMouseUp(e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.Handled)
				return;
			DoLayout();
			bool extend = Extend(e.Shift);
			int line = LineOf(m_caret);
			switch (e.KeyCode)
			{
				case Keys.Left:
					// With a selection and no extending, Left and Right collapse it to its start
					// or end instead of stepping.
					MoveCaret(IsTextSelection && !extend ? SelectionStart : Step(m_caret, -1), extend);
					break;
				case Keys.Right:
					MoveCaret(IsTextSelection && !extend ? SelectionStart + SelectionLength : Step(m_caret, 1), extend);
					break;
				case Keys.Up:
				case Keys.Down:
					int to = e.KeyCode == Keys.Up ? line - 1 : line + 1;
					// Up on the first line and Down on the last leave the key unhandled.
					if (to < 0 || to >= m_lines.Count)
						return;
					// Keeps the caret's pixel x and picks the nearest position on the target line.
					MoveCaret(IndexAt(to, XOf(m_caret)), extend);
					break;
				case Keys.Home:
					// Ctrl goes to the text start or end; without it, Home and End go to the start
					// or end of the caret's line.
					MoveCaret(e.Control ? 0 : m_lines[line].Start, extend);
					break;
				case Keys.End:
					MoveCaret(e.Control ? Text.Length : LineEnd(line), extend);
					break;
				case Keys.Back:
				case Keys.Delete:
					if (m_readOnly)
						break;
					// Without a selection the anchor moves one step, so the Insert below deletes
					// one character, or a whole CR LF pair.
					if (!IsTextSelection)
						m_anchor = Step(m_caret, e.KeyCode == Keys.Back ? -1 : 1);
					Insert("", false);
					break;
				case Keys.Return:
					// Enter inserts CR LF only in a multiline box with AcceptsReturn; otherwise it
					// clicks AcceptButton, or else stays unhandled.
					if (m_multiline && m_acceptsReturn)
						Paste("\r\n");
					else if (m_acceptButton != null)
						m_acceptButton.PerformClick();
					else
						return;
					break;
				case Keys.V:
					if (!e.Control)
						return;
					Paste();
					break;
				case Keys.Space:    // typed through OnKeyPress; kept from the parents, which take Space as a click
					break;
				default:
					return;
			}
			e.Handled = true;
		}

		/// <summary>The arrow keys, with or without Shift, move the caret wherever the box is hosted.</summary>
		internal override bool IsInputKey(Keys keyData)
		{
			// Shift is stripped so Shift+arrows count; Left, Up, Right and Down are consecutive
			// key codes.
			keyData &= ~Keys.Shift;
			return keyData >= Keys.Left && keyData <= Keys.Down;
		}

		protected internal override void OnKeyPress(KeyPressEventArgs e)
		{
			// Control characters are not inserted; the keys that matter are handled in OnKeyDown.
			if (m_readOnly || char.IsControl(e.KeyChar))
				return;
			Insert(e.KeyChar.ToString(), false);
			e.Handled = true;
		}

		protected internal override void OnLostFocus()
		{
			m_mouseSelecting = false;
			if (m_caretTimer != null)
				m_caretTimer.Enabled = false;
			Invalidate();
			base.OnLostFocus();
		}

		private void OnCaretTick(object sender, EventArgs e)
		{
			// Toggles every 500 ms. Without focus the timer stops and the caret is set visible for
			// the next focus.
			m_caretOn = !m_caretOn;
			if (!Focused)
			{
				m_caretTimer.Enabled = false;
				m_caretOn = true;
			}
			Invalidate();
		}
		#endregion

		#region Painting
		protected override void OnPaint(UIPaintEventArgs e, Rectangle rect)
		{
			DoLayout();
			Graphics g = e.Graphics;
			Rectangle cr = ContentRectangle;
			Rectangle area = m_area;
			// m_area is relative to the element; shifting it by rect's offset from
			// ContentRectangle puts it into paint coordinates.
			area.Offset(rect.X - cr.X, rect.Y - cr.Y);
			Point o = Origin;
			o.Offset(rect.X - cr.X, rect.Y - cr.Y);
			bool focused = Focused;
			GraphicsState state = g.Save();
			// Clipping to the text area hides scrolled-out text and the strip under the buttons;
			// the state is restored before the scroll bar.
			g.IntersectClip(area);
			if (IsDefaultTextVisible)
			{
				using (SolidBrush b = new SolidBrush(m_defaultTextColor))
					g.DrawString(m_defaultText, m_defaultTextFont ?? TextFont, b, o.X, o.Y, s_format);
			}
			else
				DrawLines(g, o, area, focused || !m_hideSelection);
			if (focused && m_caretOn)
			{
				// The caret is a one-line-tall bar at XOf of the caret on its line.
				using (SolidBrush b = new SolidBrush(m_caretColor))
					g.FillRectangle(b, o.X + (int)XOf(m_caret), o.Y + LineOf(m_caret) * m_lineHeight, m_caretWidth, m_lineHeight);
			}
			g.Restore(state);
			if (focused)
			{
				// The blink timer is created on first use and started by each focused paint;
				// OnCaretTick stops it once focus is gone.
				if (m_caretTimer == null)
				{
					m_caretTimer = new Timer();
					m_caretTimer.Interval = 500;
					m_caretTimer.Tick += OnCaretTick;
				}
				m_caretTimer.Enabled = true;
			}
			DrawScrollBar(g, area, focused);
		}

		private void DrawLines(Graphics g, Point o, Rectangle area, bool showSelection)
		{
			string t = DisplayText;
			Font f = TextFont;
			int s0 = SelectionStart, s1 = s0 + SelectionLength;
			using (SolidBrush fore = new SolidBrush(ActualDrawObjects.ForeColor))
			using (SolidBrush selBack = new SolidBrush(m_selectedBackColor))
			using (SolidBrush selFore = new SolidBrush(m_selectedForeColor))
			{
				for (int i = 0; i < m_lines.Count; i++)
				{
					Line l = m_lines[i];
					int y = o.Y + i * m_lineHeight;
					// Lines wholly outside the area are skipped.
					if (y + m_lineHeight < area.Y || y > area.Bottom)
						continue;
					string s = t.Substring(l.Start, l.Length);
					// The whole line is drawn in the fore colour, then the selected part is
					// painted over it.
					g.DrawString(s, f, fore, o.X, y, s_format);
					// The selected part of this line is the overlap of [s0, s1) with the line's
					// span.
					int a = Math.Max(s0, l.Start), b = Math.Min(s1, l.Start + l.Length);
					if (!showSelection || a >= b)
						continue;
					float x0 = o.X + TextWidth(s.Substring(0, a - l.Start));
					RectangleF r = new RectangleF(x0, y, o.X + TextWidth(s.Substring(0, b - l.Start)) - x0, m_lineHeight);
					g.FillRectangle(selBack, r);
					GraphicsState st = g.Save();
					// The line is redrawn in the selected colour, clipped to the highlight, so a
					// glyph split by the selection edge changes colour exactly there.
					g.IntersectClip(r);
					g.DrawString(s, f, selFore, o.X, y, s_format);
					g.Restore(st);
				}
			}
		}

		/// <summary>A thin vertical bar showing which part of the lines is in view.</summary>
		private void DrawScrollBar(Graphics g, Rectangle area, bool focused)
		{
			int total = m_lines.Count * m_lineHeight;
			bool overflow = total > area.Height;
			// Shown only for a multiline box with scrolling on and a mode other than None. Fixed
			// shows it even without overflow, and AutoHide only while focused.
			if (!m_enableScroll || !m_multiline || m_scrollBarsMode == ScrollBarsMode.None ||
				!overflow && m_scrollBarsMode != ScrollBarsMode.Fixed || m_scrollBarsMode == ScrollBarsMode.AutoHide && !focused)
				return;
			int w = Constants.DPIScaleX(3);
			// Thumb height is the visible share: area 100 and total 400 give 25, and a scroll of
			// 200 places it 50 down.
			int h = overflow ? area.Height * area.Height / total : area.Height;
			int y = overflow ? area.Y + m_scroll.Y * area.Height / total : area.Y;
			using (SolidBrush b = new SolidBrush(SystemColors.ControlDark))
				g.FillRectangle(b, area.Right - w, y, w, h);
		}
		#endregion

		private static readonly char[] LineBreaks = { '\r', '\n' };
		/// <summary>
		/// One screen Graphics is shared by all text boxes for measuring.
		/// </summary>
		private static readonly ScreenGraphics s_measure = new ScreenGraphics();
		private static readonly StringFormat s_format = CreateFormat();

		private static StringFormat CreateFormat()
		{
			StringFormat sf = (StringFormat)StringFormat.GenericTypographic.Clone();
			// NoWrap keeps each DrawString on one line, since Wrap does the breaking.
			sf.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap;
			return sf;
		}

		private UITextBoxButtonCollection m_buttons;
		private readonly List<Line> m_lines = new List<Line>();
		private Rectangle m_area;
		private int m_lineHeight;
		private int m_anchor;
		private int m_caret;
		private bool m_caretOn = true;
		private Timer m_caretTimer;
		private bool m_mouseSelecting;
		private bool m_textSelection;
		private Point m_scroll;
		private bool m_acceptsReturn = true;
		private bool m_multiline;
		private bool m_wordWrap = true;
		private bool m_readOnly;
		private int m_maxLength = 32767;
		private UITextBoxCharacterCasing m_casing;
		private char m_passwordChar;
		private bool m_hideSelection = true;
		private Color m_selectedBackColor = SystemColors.Highlight;
		private Color m_selectedForeColor = SystemColors.HighlightText;
		private string m_defaultText = "";
		private UITextBoxDefaultTextVisibleMode m_defaultTextVisibleMode;
		private Color m_defaultTextColor = SystemColors.GrayText;
		/// <summary>
		/// Italic default font used for the placeholder; painting falls back to TextFont if this is
		/// set to null.
		/// </summary>
		private Font m_defaultTextFont = new Font(DefaultFont, FontStyle.Italic);
		private int m_caretWidth = 2;
		private Color m_caretColor = SystemColors.WindowText;
		private bool m_enableScroll = true;
		private ScrollBarsMode m_scrollBarsMode;
		private UIButton m_acceptButton;
		private UITextBoxSelectionMode m_selectionMode;
		private int m_buttonSpace = 5;
		private int m_buttonTextSpace = 5;
	}
}
