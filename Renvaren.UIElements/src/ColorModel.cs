/*
 * Holds the colours of a colour picker and draws its cells. ColorObject and ColorList are the
 * data: plain named colours, or named sets of shades. ColorInterface fills its UIListView owner's
 * DataSource by mode, builds the normal and selected cell templates, and maps between the owner's
 * selection and a Color. In ColorSets mode the owner's selected index picks a row and
 * m_selectionInSet picks the shade in it; UIColorSet reads that index and the box size straight
 * from its ColorInterface, while UIColorItem keeps its own copies, which the ColorBoxSize and
 * ShowColorName setters push out.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Renvaren.Drawing;

namespace Renvaren.UIElements
{
	/// <summary>
	/// The first ColorInterface constructor loads the shade sets for ColorSets and the simple
	/// colours for either other mode.
	/// </summary>
	public enum ColorPickerMode
	{
		/// <summary>Named colours, one a cell.</summary>
		SimpleList,
		/// <summary>Rows of shades; a row stands for its whole set.</summary>
		ColorSets,
		/// <summary>The colours of CustomColorList.</summary>
		UserDefined,
	}

	/// <summary>
	/// A colour with its name, or a named set of colours (then Color is transparent).
	/// </summary>
	public struct ColorObject
	{
		/// <summary>
		/// The default value: Color.Empty, a null name and a null set, so IsEmpty is true.
		/// </summary>
		public static readonly ColorObject Empty;

		public ColorObject(Color color, string name)
		{
			m_color = color;
			m_name = name;
			m_list = null;
		}

		/// <summary>
		/// Color is Transparent here, so the containing list's indexer returns Transparent for a
		/// set row.
		/// </summary>
		public ColorObject(string name, ColorList set)
		{
			m_color = Color.Transparent;
			m_name = name;
			m_list = set;
		}

		/// <summary>
		/// ColorObject is a struct stored boxed in ColorList, so setting Color or ColorName on a
		/// value from GetObject changes only that copy.
		/// </summary>
		public Color Color
		{
			get { return m_color; }
			set { m_color = value; }
		}

		public string ColorName
		{
			get { return m_name; }
			set { m_name = value; }
		}

		/// <summary>The shades of a colour set, or null.</summary>
		public ColorList ColorList
		{
			get { return m_list; }
		}

		public bool IsEmpty
		{
			// A ColorObject built from Color.Empty with a null name is empty as well.
			get { return m_color.IsEmpty && m_name == null && m_list == null; }
		}

		/// <summary>The colour's name.</summary>
		public override string ToString()
		{
			return m_name ?? string.Empty;
		}

		private Color m_color;
		private string m_name;
		private ColorList m_list;
	}

	/// <summary>
	/// A list of <see cref="ColorObject"/>s.
	/// </summary>
	public class ColorList : CollectionBase
	{
		public int Add(ColorObject c)
		{
			// The struct is boxed into the list; the return value is its index.
			return List.Add(c);
		}

		public int Add(Color c, string name)
		{
			return Add(new ColorObject(c, name));
		}

		/// <summary>
		/// Read-only, and only the colour; GetObject gives the name and shades.
		/// </summary>
		public Color this[int index]
		{
			get { return GetObject(index).Color; }
		}

		public ColorObject GetObject(int index)
		{
			return (ColorObject)List[index];
		}
	}

	/// <summary>
	/// The colour logic a colour list or roller shares: its colours by mode, its templates and
	/// the selection by colour.
	/// </summary>
	internal class ColorInterface
	{
		/// <summary>
		/// 30 by 30, with no DPI scaling of its own.
		/// </summary>
		public static readonly Size DefaultColorBoxSize = new Size(30, 30);

		public ColorInterface(UIListView owner, ColorPickerMode mode, Size boxSize)
		{
			m_owner = owner;
			m_colorPickerMode = mode;
			m_colorBoxSize = boxSize;
			// Any mode but ColorSets, UserDefined included, gets the 42 simple colours.
			owner.DataSource = mode == ColorPickerMode.ColorSets ? ColorSets() : SimpleColors();
		}

		public ColorInterface(UIListView owner, ColorList list, Size boxSize)
		{
			m_owner = owner;
			m_colorPickerMode = ColorPickerMode.UserDefined;
			m_colorBoxSize = boxSize;
		}

		private static readonly Color[] s_simple = {
			Color.Black, Color.DimGray, Color.Gray, Color.Silver, Color.Gainsboro, Color.White,
			Color.Maroon, Color.DarkRed, Color.Red, Color.Tomato, Color.Salmon, Color.Pink,
			Color.SaddleBrown, Color.Chocolate, Color.DarkOrange, Color.Orange, Color.Gold, Color.Yellow,
			Color.DarkOliveGreen, Color.Olive, Color.OliveDrab, Color.YellowGreen, Color.LimeGreen, Color.Lime,
			Color.DarkGreen, Color.Green, Color.SeaGreen, Color.MediumSeaGreen, Color.Teal, Color.Turquoise,
			Color.Navy, Color.DarkBlue, Color.Blue, Color.RoyalBlue, Color.DodgerBlue, Color.SkyBlue,
			Color.Indigo, Color.Purple, Color.DarkViolet, Color.MediumOrchid, Color.Magenta, Color.Violet,
		};

		private static ColorList SimpleColors()
		{
			ColorList l = new ColorList();
			// Each entry is named by Color.Name, so Color.DimGray is listed as "DimGray".
			foreach (Color c in s_simple)
				l.Add(c, c.Name);
			return l;
		}

		/// <summary>Sets of six shades, from dark to light, of a few hues.</summary>
		private static ColorList ColorSets()
		{
			ColorList l = new ColorList();
			// Eight sets, each named by the hue plus "s", such as "Reds", with shades "Red 1" to
			// "Red 6".
			foreach (Color c in new Color[] { Color.Gray, Color.Red, Color.Orange, Color.Yellow, Color.Green, Color.Cyan, Color.Blue, Color.Magenta })
			{
				ColorList set = new ColorList();
				for (int i = 0; i < 6; i++)
				{
					// t runs -0.5, -0.25, 0, 0.25, 0.5, 0.75: shades 1 and 2 mix toward black,
					// shade 3 is the hue itself, and shades 4 to 6 mix toward white. For Red,
					// shade 1 is (127, 0, 0) and shade 6 is (255, 191, 191).
					float t = (i - 2) / 4f;
					Color s = t < 0 ? Mix(c, Color.Black, -t) : Mix(c, Color.White, t);
					set.Add(s, string.Format("{0} {1}", c.Name, i + 1));
				}
				l.Add(new ColorObject(c.Name + "s", set));
			}
			return l;
		}

		private static Color Mix(Color a, Color b, float t)
		{
			// Linear per channel with truncation; the result is opaque whatever the alpha of a or
			// b.
			return Color.FromArgb((int)(a.R + (b.R - a.R) * t), (int)(a.G + (b.G - a.G) * t), (int)(a.B + (b.B - a.B) * t));
		}

		public Size ColorBoxSize
		{
			get { return m_colorBoxSize; }
			set
			{
				m_colorBoxSize = value;
				// UIColorItem templates take the new size; other templates, such as UIColorSet,
				// read it from m_colorBoxSize and only need their content recomputed. The owner's
				// cell size is reset afterwards.
				foreach (UIControl t in m_owner.m_templates)
				{
					Templates.UIColorItem item = t as Templates.UIColorItem;
					if (item != null)
						item.ColorBoxSize = value;
					else if (t != null)
						t.InvalidateContent();
				}
				m_owner.ResetAutoCellSize(true);
			}
		}

		public bool ShowColorName
		{
			get { return m_showColorName; }
			set
			{
				m_showColorName = value;
				// Only UIColorItem templates hold the flag, so only they are updated.
				foreach (UIControl t in m_owner.m_templates)
				{
					Templates.UIColorItem item = t as Templates.UIColorItem;
					if (item != null)
						item.ShowColorName = value;
				}
				m_owner.ResetAutoCellSize(true);
			}
		}

		private static ColorList List(BindingManagerBase bm)
		{
			// Null unless the binding is a CurrencyManager over a ColorList; callers then return
			// Empty or do nothing.
			CurrencyManager cm = bm as CurrencyManager;
			return cm != null ? cm.List as ColorList : null;
		}

		public ColorObject GetSelectedColorObject(BindingManagerBase bm)
		{
			ColorList l = List(bm);
			int i = m_owner.SelectedIndex;
			// Empty when there is no list, no selection (-1) or an index past the end.
			return l != null && i >= 0 && i < l.Count ? l.GetObject(i) : ColorObject.Empty;
		}

		/// <summary>The selected colour; in a colour set, the selected shade.</summary>
		public Color GetSelectedColor(BindingManagerBase bm)
		{
			ColorObject co = GetSelectedColorObject(bm);
			// With no shade chosen (-1), or for a plain entry, this falls back to the object's
			// Color, which is Transparent for a set row.
			if (co.ColorList != null && m_selectionInSet >= 0 && m_selectionInSet < co.ColorList.Count)
				return co.ColorList[m_selectionInSet];
			return co.Color;
		}

		/// <summary>Selects c, or the nearest colour when c is not in the list.</summary>
		public void SelectColor(BindingManagerBase bm, Color c, bool ensureVisible, int animationDelay)
		{
			ColorList l = List(bm);
			if (l == null)
				return;
			int best = -1, bestSub = -1, bestDist = int.MaxValue;
			for (int i = 0; i < l.Count; i++)
			{
				ColorList set = l.GetObject(i).ColorList;
				// j = -1 stands for a plain entry's own colour; a set is searched through its
				// shades only, never through its Transparent colour.
				for (int j = set != null ? 0 : -1; j < (set != null ? set.Count : 0); j++)
				{
					Color x = j < 0 ? l[i] : set[j];
					// Squared distance over R, G, B and alpha: (250, 0, 0) against Red (255, 0, 0)
					// gives 25; the largest, 4 × 255², fits an int.
					int d = (x.R - c.R) * (x.R - c.R) + (x.G - c.G) * (x.G - c.G) + (x.B - c.B) * (x.B - c.B) + (x.A - c.A) * (x.A - c.A);
					// Strict less-than keeps the first of equal matches.
					if (d < bestDist)
					{
						bestDist = d;
						best = i;
						bestSub = j;
					}
				}
			}
			// -1 when the match is a plain entry. An empty list leaves best at -1, which is passed
			// on as the index.
			m_selectionInSet = bestSub;
			m_owner.SetSelectedIndex(best, ChangeAction.Code, ensureVisible, animationDelay);
			m_owner.Invalidate();
		}

		/// <summary>The list's object of colour c, or Empty.</summary>
		public ColorObject ColorToObject(BindingManagerBase bm, Color c)
		{
			// Exact ARGB match on the top-level colours only; shades in sets are not searched, and
			// a colour matches by value whatever its name.
			ColorList l = List(bm);
			if (l != null)
				for (int i = 0; i < l.Count; i++)
					if (l[i].ToArgb() == c.ToArgb())
						return l.GetObject(i);
			return ColorObject.Empty;
		}

		/// <summary>
		/// ColorSets mode gets a row of shades per cell; every other mode gets one box per colour.
		/// </summary>
		public UIControl CreateDataTemplate()
		{
			if (m_colorPickerMode == ColorPickerMode.ColorSets)
				return new Templates.UIColorSet(this, false);
			return new Templates.UIColorItem(m_colorBoxSize, m_showColorName);
		}

		public UIControl CreateSelectedDataTemplate()
		{
			UIControl t = m_colorPickerMode == ColorPickerMode.ColorSets ? (UIControl)new Templates.UIColorSet(this, true) :
				new Templates.UIColorItem(m_colorBoxSize, m_showColorName);
			// Only the selected template's background changes: its cloned normal background is
			// given the highlight colour at alpha 60 of 255 and the full highlight colour.
			UIBrush b = t.GetClonedBackground(t.m_baseAppearance.Normal, ElementState.Normal);
			b.SetBrush(Color.FromArgb(60, SystemColors.Highlight), SystemColors.Highlight, 1, true);
			return t;
		}

		public void SetSelectionInColorSet(BindingManagerBase bm, int index)
		{
			// Stores the index only; nothing is repainted, and the selected template reads it at
			// its next SetData.
			m_selectionInSet = index;
		}

		internal ColorPickerMode m_colorPickerMode;
		internal Size m_colorBoxSize;
		/// <summary>
		/// -1 means no shade is chosen in the selected set.
		/// </summary>
		internal int m_selectionInSet = -1;
		private bool m_showColorName = true;
		private UIListView m_owner;
	}
}

namespace Renvaren.UIElements.Templates
{
	/// <summary>
	/// A colour box with the colour's name: beside the box when the box height is 0 (it then
	/// fills the height), else below it.
	/// </summary>
	public class UIColorItem : UIControl, IDataTemplate
	{
		/// <summary>
		/// A 30-pixel-wide box with height 0, so the box fills the cell's height and the name sits
		/// beside it.
		/// </summary>
		public UIColorItem()
			: this(Constants.DPIScaleSize(30, 0), true)
		{
		}

		internal UIColorItem(Size boxSize, bool showName)
		{
			m_boxSize = boxSize;
			m_showName = showName;
			Padding = new Thickness(Constants.DPIScaleX(2));
		}

		public Color Color
		{
			get { return m_color; }
			// Setting Color repaints; SetData writes the field directly and does not.
			set
			{
				m_color = value;
				Invalidate();
			}
		}

		public Size ColorBoxSize
		{
			get { return m_boxSize; }
			set
			{
				m_boxSize = value;
				InvalidateContent();
			}
		}

		public bool ShowColorName
		{
			get { return m_showName; }
			set
			{
				m_showName = value;
				InvalidateContent();
			}
		}

		void IDataTemplate.SetData(UIListView owner, int index, object item)
		{
			// Only the colour is taken from the item; for a set row it is Transparent.
			m_color = ((ColorObject)item).Color;
		}

		protected override Size OnCalculateDesiredContentSize()
		{
			// The name needs a font line plus 4 scaled pixels. With box height 0 the width is 0,
			// left to the list, and the height is the larger of the name or 16 pixels, plus 4.
			// Otherwise, unscaled with FontHeight 13, a 30 by 30 box with its name asks for 76 by
			// 47.
			int text = m_showName ? FontHeight + Constants.DPIScaleY(4) : 0;
			if (m_boxSize.Height <= 0)
				return new Size(0, Math.Max(text, Constants.DPIScaleY(16)) + Constants.DPIScaleY(4));
			return new Size(Math.Max(m_boxSize.Width, m_showName ? Constants.DPIScaleX(76) : 0), m_boxSize.Height + text);
		}

		protected override void OnPaint(UIPaintEventArgs e, Rectangle rect)
		{
			Rectangle box, text;
			if (m_boxSize.Height <= 0)
			{
				box = new Rectangle(rect.X, rect.Y, m_boxSize.Width, rect.Height);
				text = new Rectangle(box.Right + Constants.DPIScaleX(4), rect.Y, rect.Right - box.Right - Constants.DPIScaleX(4), rect.Height);
			}
			else
			{
				box = new Rectangle(rect.X + (rect.Width - m_boxSize.Width) / 2, rect.Y, m_boxSize.Width, m_boxSize.Height);
				text = new Rectangle(rect.X, box.Bottom, rect.Width, rect.Bottom - box.Bottom);
			}
			using (SolidBrush b = new SolidBrush(m_color))
				e.Graphics.FillRectangle(b, box);
			// Width and height less 1 keep the outline's right and bottom edges inside the box.
			e.Graphics.DrawRectangle(SystemPens.ControlDark, box.X, box.Y, box.Width - 1, box.Height - 1);
			if (m_showName && text.Width > 0)
			{
				// Below the box the name is centred; beside it, the alignment is left as it was.
				if (m_boxSize.Height > 0)
					m_textAlignment = Alignment.TopCenter;
				DrawString(e.Graphics, Text, text, DrawStringOptions.Ellipsis);
			}
		}

		private Color m_color;
		private Size m_boxSize;
		private bool m_showName;
	}

	/// <summary>
	/// A row of the shades of a colour set; the selected template marks the selected shade.
	/// </summary>
	public class UIColorSet : UIControl, IDataTemplate
	{
		internal UIColorSet(ColorInterface colors, bool selected)
		{
			m_colors = colors;
			// selected marks the template used for the selected row; only that template shows the
			// chosen shade.
			m_selected = selected;
			Padding = new Thickness(Constants.DPIScaleX(2));
		}

		public int SelectedIndex
		{
			// Write-only; SetData overwrites it on each bind.
			set
			{
				m_selectedIndex = value;
				Invalidate();
			}
		}

		public void SetPosition(Point location, Size size)
		{
			SetBounds(new Rectangle(location, size));
		}

		/// <summary>The shade at x, y (in the coordinates of the location given to SetPosition), or -1.</summary>
		public int GetCellAtPoint(int x, int y)
		{
			Rectangle c = ContentRectangle;
			x -= Bounds.X + c.X;
			y -= Bounds.Y + c.Y;
			// Bounds and content offsets are removed first, then x is split into boxes of the box
			// width plus a 2-pixel gap. Unscaled with 30-pixel boxes the step is 32: x = 40 gives
			// 40 % 32 = 8, shade 1; x = 31 falls in the gap and gives -1.
			int step = m_colors.m_colorBoxSize.Width + Constants.DPIScaleX(2);
			if (m_set == null || x < 0 || y < 0 || y >= c.Height || x % step >= m_colors.m_colorBoxSize.Width)
				return -1;
			int i = x / step;
			// Anything past the last shade, the name area included, gives -1.
			return i < m_set.Count ? i : -1;
		}

		void IDataTemplate.SetData(UIListView owner, int index, object item)
		{
			m_set = ((ColorObject)item).ColorList;
			// Only the selected template on the owner's selected row shows m_selectionInSet; every
			// other row gets -1.
			m_selectedIndex = m_selected && index == owner.SelectedIndex ? m_colors.m_selectionInSet : -1;
		}

		/// <summary>Six shades and the set's name.</summary>
		protected override Size OnCalculateDesiredContentSize()
		{
			Size box = m_colors.m_colorBoxSize;
			// Unscaled with 30-pixel boxes: 6 × 32 + 60 = 252 wide and 30 high.
			return new Size(6 * (box.Width + Constants.DPIScaleX(2)) + Constants.DPIScaleX(60), box.Height);
		}

		protected override void OnPaint(UIPaintEventArgs e, Rectangle rect)
		{
			Size box = m_colors.m_colorBoxSize;
			int step = box.Width + Constants.DPIScaleX(2), n = m_set != null ? m_set.Count : 0;
			for (int i = 0; i < n; i++)
			{
				// Each shade fills the full row height, not the box height.
				Rectangle r = new Rectangle(rect.X + i * step, rect.Y, box.Width, rect.Height);
				using (SolidBrush b = new SolidBrush(m_set[i]))
					e.Graphics.FillRectangle(b, r);
				// The chosen shade gets a black outline with a white one inside it, so the mark
				// shows on both dark and light shades.
				e.Graphics.DrawRectangle(i == m_selectedIndex ? Pens.Black : SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - 1);
				if (i == m_selectedIndex)
					e.Graphics.DrawRectangle(Pens.White, r.X + 1, r.Y + 1, r.Width - 3, r.Height - 3);
			}
			// The name starts 4 pixels after the last shade.
			Rectangle text = new Rectangle(rect.X + n * step + Constants.DPIScaleX(4), rect.Y, rect.Right - rect.X - n * step, rect.Height);
			DrawString(e.Graphics, Text, text, DrawStringOptions.Ellipsis | DrawStringOptions.NoWordWrap);
		}

		private ColorInterface m_colors;
		private bool m_selected;
		private ColorList m_set;
		private int m_selectedIndex = -1;
	}
}
