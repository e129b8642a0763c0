using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;

namespace Renvaren.UIElements
{
	/// <summary>An element that shows and edits a date and time.</summary>
	public interface IDateTimeElement
	{
	}

	/// <summary>
	/// The content of a <see cref="UIDateTimePicker"/>: shows the picker's formatted value. In edit
	/// mode one field of the format is selected: a click or Left/Right choose the field, Up/Down
	/// change it, Escape or Return leave edit mode.
	/// </summary>
	public class UIDateTimeLabel : UILabel
	{
		public UIDateTimeLabel(UIDateTimePicker owner)
		{
			m_owner = owner;
			WordWrap = false;
		}

		internal override ElementInternalFlags DefaultFlags()
		{
			return ElementInternalFlags.IsFocusable | ElementInternalFlags.IsTabStop | ElementInternalFlags.ClipContent;
		}

		public Color SelectedBackColor
		{
			get { return m_selectedBackColor; }
			set { m_selectedBackColor = value; Invalidate(); }
		}

		public Color SelectedForeColor
		{
			get { return m_selectedForeColor; }
			set { m_selectedForeColor = value; Invalidate(); }
		}

		/// <summary>The text colour of a Saturday; Transparent keeps the fore colour.</summary>
		public Color SaturdayColor
		{
			get { return m_saturdayColor; }
			set { m_saturdayColor = value; Invalidate(); }
		}

		public Color SundayColor
		{
			get { return m_sundayColor; }
			set { m_sundayColor = value; Invalidate(); }
		}

		/// <summary>The picker's text; in edit mode its value in the picker's format.</summary>
		public override string DisplayText
		{
			get
			{
				if (m_field < 0)
					return m_owner.ToString();
				string s = "";
				foreach (Piece p in Pieces())
					s += p.Text;
				return s;
			}
		}

		/// <summary>Selects the first field of the format.</summary>
		public void GoToEditMode()
		{
			Select(Pieces().FindIndex(p => p.Field));
			Focus();
		}

		public void CancelSelection()
		{
			Select(-1);
		}

		private void Select(int field)
		{
			m_field = field;
			Invalidate();
		}

		#region Format
		private struct Piece
		{
			public string Token;
			public string Text;
			public bool Field;
		}

		/// <summary>The format cut into fields (y, M, d, h, H, m, s, t runs), other runs and literals.</summary>
		private List<Piece> Pieces()
		{
			DateTimeFormatInfo fi = CultureInfo.CurrentCulture.DateTimeFormat;
			string f;
			switch (m_owner.Format)
			{
				case DateTimePickerFormat.Short: f = fi.ShortDatePattern; break;
				case DateTimePickerFormat.Time: f = fi.ShortTimePattern; break;
				case DateTimePickerFormat.Custom: f = m_owner.CustomFormat; fi = m_owner.DateTimeFormatInfo; break;
				default: f = fi.LongDatePattern; break;
			}
			DateTime v = m_owner.Value;
			List<Piece> pieces = new List<Piece>();
			foreach (FormatRun run in FormatRun.Parse(f))
			{
				Piece p = new Piece { Token = run.Token, Text = run.Literal };
				if (run.Token != null)
				{
					p.Text = v.ToString(run.Token.Length == 1 ? "%" + run.Token : run.Token, fi);
					p.Field = "yMdhHmst".IndexOf(run.Token[0]) >= 0;
				}
				pieces.Add(p);
			}
			return pieces;
		}

		/// <summary>The value with the selected field stepped by delta.</summary>
		private DateTime Step(DateTime v, int delta)
		{
			switch (Pieces()[m_field].Token[0])
			{
				case 'y': return v.AddYears(delta);
				case 'M': return v.AddMonths(delta);
				case 'd': return v.AddDays(delta);
				case 'h': case 'H': return v.AddHours(delta);
				case 'm': return v.AddMinutes(delta);
				case 's': return v.AddSeconds(delta);
				default: return v.AddHours(v.Hour < 12 ? 12 : -12);
			}
		}
		#endregion

		#region Input
		protected override void OnMouseDown(UIMouseEventArgs e)
		{
			base.OnMouseDown(e);
			List<Piece> pieces = Pieces();
			Rectangle[] r = FieldBounds(pieces);
			int best = -1;
			for (int i = 0; i < pieces.Count; i++)
				if (pieces[i].Field && (best < 0 || r[i].Left <= e.Location.X))
					best = i;
			Select(best);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.Handled || m_field < 0)
				return;
			List<Piece> pieces = Pieces();
			int to = m_field;
			switch (e.KeyCode)
			{
				case Keys.Left:
				case Keys.Right:
					int d = e.KeyCode == Keys.Left ? -1 : 1;
					for (int i = m_field + d; i >= 0 && i < pieces.Count; i += d)
						if (pieces[i].Field)
						{
							to = i;
							break;
						}
					Select(to);
					break;
				case Keys.Up:
				case Keys.Down:
					DateTime v = Step(m_owner.Value, e.KeyCode == Keys.Up ? 1 : -1);
					if (v >= m_owner.MinDate && v <= m_owner.MaxDate)
						m_owner.Value = v;
					Invalidate();
					break;
				case Keys.Escape:
				case Keys.Return:
					CancelSelection();
					break;
				default:
					return;
			}
			e.Handled = true;
		}

		/// <summary>In edit mode the arrow keys step and choose the fields.</summary>
		internal override bool IsInputKey(Keys keyData)
		{
			return m_field >= 0 && keyData >= Keys.Left && keyData <= Keys.Down;
		}

		protected internal override void OnLostFocus()
		{
			CancelSelection();
			base.OnLostFocus();
		}
		#endregion

		#region Painting
		/// <summary>Where the pieces' texts are drawn in the content rectangle.</summary>
		private Rectangle[] FieldBounds(List<Piece> pieces)
		{
			string s = "";
			List<CharacterRange> ranges = new List<CharacterRange>();
			foreach (Piece p in pieces)
			{
				ranges.Add(new CharacterRange(s.Length, p.Text.Length));
				s += p.Text;
			}
			using (ScreenGraphics g = new ScreenGraphics())
			using (StringFormat sf = MeasureFormat())
			{
				sf.SetMeasurableCharacterRanges(ranges.ToArray());
				return Array.ConvertAll(g.Graphics.MeasureCharacterRanges(s, TextFont, ContentRectangle, sf), r => Rectangle.Round(r.GetBounds(g.Graphics)));
			}
		}

		private Font TextFont
		{
			get { return ActualDrawObjects.Font ?? DefaultFont; }
		}

		private static StringFormat MeasureFormat()
		{
			return new StringFormat(StringFormatFlags.NoWrap) { LineAlignment = StringAlignment.Center };
		}

		/// <summary>The fore colour, or the Saturday or Sunday colour for such a day.</summary>
		private Color DayColor
		{
			get
			{
				Color c = Color.Transparent;
				if (!m_owner.IsNone || m_field >= 0)
					c = m_owner.Value.DayOfWeek == DayOfWeek.Saturday ? m_saturdayColor : m_owner.Value.DayOfWeek == DayOfWeek.Sunday ? m_sundayColor : c;
				return c.A == 0 ? ActualDrawObjects.ForeColor : c;
			}
		}

		protected override void OnPaint(UIPaintEventArgs e, Rectangle rect)
		{
			Graphics g = e.Graphics;
			string s = DisplayText;
			Rectangle cr = ContentRectangle;
			using (StringFormat sf = MeasureFormat())
			using (SolidBrush fore = new SolidBrush(DayColor))
			{
				g.DrawString(s, TextFont, fore, rect, sf);
				if (m_field < 0)
					return;
				Rectangle r = FieldBounds(Pieces())[m_field];
				r.Offset(rect.X - cr.X, rect.Y - cr.Y);
				using (SolidBrush back = new SolidBrush(m_selectedBackColor))
				using (SolidBrush selFore = new SolidBrush(m_selectedForeColor))
				{
					g.FillRectangle(back, r);
					GraphicsState st = g.Save();
					g.IntersectClip(r);
					g.DrawString(s, TextFont, selFore, rect, sf);
					g.Restore(st);
				}
			}
		}
		#endregion

		private UIDateTimePicker m_owner;
		private int m_field = -1;
		private Color m_selectedBackColor = SystemColors.Highlight;
		private Color m_selectedForeColor = SystemColors.HighlightText;
		private Color m_saturdayColor = Color.Transparent;
		private Color m_sundayColor = Color.Transparent;
	}
}
