/*
 * A scrollable list shows the items of a bound data source as a grid of cells, reading them
 * through a CurrencyManager from its BindingContext. Nothing is created per item: to paint a cell,
 * one shared template control is loaded with that item's data, sized to the cell and drawn at the
 * cell's place. The cell size is measured from the data template and cached until
 * ResetAutoCellSize clears it. Columns are as many as fit the content width, and rows cover the
 * item count. With LoopScroll, rows repeat endlessly in both directions. A selection change can be
 * cancelled by a Changing handler; if it goes ahead, the binding position is synced, the old and
 * new cells are repainted and a Changed event follows.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Renvaren.Controls;
using Renvaren.UIElements.Themes;

namespace Renvaren.UIElements
{
	/// <summary>How a selection was made.</summary>
	public enum ChangeAction
	{
		Code,
		Mouse,
		Return,
	}

	public class SelectedIndexChangedEventArgs : EventArgs
	{
		public SelectedIndexChangedEventArgs(int newIndex, int oldIndex, ChangeAction action)
		{
			m_action = action;
		}

		public ChangeAction ChangeAction { get { return m_action; } }

		private ChangeAction m_action;
	}

	public delegate void SelectedIndexChangedEventHandler(object sender, SelectedIndexChangedEventArgs e);

	/// <summary>Raised before the selection changes; setting Cancel keeps the old row.</summary>
	public class SelectedIndexChangingEventArgs : CancelEventArgs
	{
	}

	public delegate void SelectedIndexChangingEventHandler(object sender, SelectedIndexChangingEventArgs e);

	/// <summary>The data bindings of an element.</summary>
	public class ElementBindingsCollection
	{
	}

	/// <summary>Implemented by templates that show more of an item than its text.</summary>
	internal interface IDataTemplate
	{
		void SetData(UIListView owner, int index, object item);
	}

	/// <summary>
	/// A scrollable list of the items of a data source, each painted by stamping a template:
	/// the data template, the selected-row template or, for odd rows, the alternate template.
	/// Cells are laid out in rows of as many columns as fit.
	/// </summary>
	[Designer(typeof(Renvaren.UIElements.Design.UIListViewDesigner))]
	public class UIListView : UIScrollView
	{
		/// <summary>
		/// The values index m_templates and m_defaultRowTemplates, so they must stay 0 to 2;
		/// DataTemplate is only another name for Normal.
		/// </summary>
		public enum TemplateType
		{
			Normal = 0,
			Selected = 1,
			Alternate = 2,
			DataTemplate = Normal,
		}

		public UIListView()
			: this(null, null)
		{
		}

		internal UIListView(UIStyle style, string name)
			: base(style, name)
		{
			ScrollBarsVisibility = ScrollBars.Vertical;
		}

		internal override void SetDefaultAppearance(UIElementAppearance p, UIStyle style)
		{
			style.DefaultColors.DefaultControlAppearance(p, 1, false);
		}

		#region Templates
		/// <summary>The template of type; a null slot is filled by CreateDefaultDataTemplate.</summary>
		internal UIControl GetTemplate(TemplateType type)
		{
			int i = (int)type;
			// A default is created only for an empty slot. CreateDefaultDataTemplate returns null
			// for Alternate, so that slot stays empty and the factory is tried again on each call.
			if (m_templates[i] == null)
				m_templates[i] = m_defaultRowTemplates[i] = CreateDefaultDataTemplate(type);
			return m_templates[i];
		}

		private void SetTemplate(TemplateType type, UIControl value)
		{
			// The old template is released first, so it goes back to being an ordinary element.
			if (m_templates[(int)type] != null)
				m_templates[(int)type].ReleaseTemplate();
			m_templates[(int)type] = value;
			if (value != null)
			{
				// The new template is detached from any parent, then registered with this list as
				// its owner, so it is painted only as a stamp.
				value.Parent = null;
				value.RegisterAsTemplate(this);
			}
			ResetAutoCellSize(true);
		}

		protected virtual UIControl CreateDefaultDataTemplate(TemplateType type)
		{
			if (type == TemplateType.Alternate)
				return null;
			UILabel l = new UILabel();
			l.TextPadding = Constants.DPIScaleThickness(4, 0, 4, 0);
			l.AutoEllipsis = true;
			l.WordWrap = false;
			if (type == TemplateType.Selected)
			{
				l.BackColor = SystemColors.Highlight;
				l.ForeColor = SystemColors.HighlightText;
			}
			return l;
		}

		[Browsable(false)]
		public virtual UIControl DataTemplate
		{
			get { return GetTemplate(TemplateType.Normal); }
			set { SetTemplate(TemplateType.Normal, value); }
		}

		[Browsable(false)]
		public virtual UIControl SelectedDataTemplate
		{
			get { return GetTemplate(TemplateType.Selected); }
			set { SetTemplate(TemplateType.Selected, value); }
		}

		[Browsable(false)]
		public UIControl AlternateDataTemplate
		{
			get { return GetTemplate(TemplateType.Alternate); }
			set { SetTemplate(TemplateType.Alternate, value); }
		}

		public Color SelectedBackColor
		{
			get { return SelectedDataTemplate.BackColor; }
			set { SelectedDataTemplate.BackColor = value; }
		}

		public Color SelectedForeColor
		{
			get { return SelectedDataTemplate.ForeColor; }
			set { SelectedDataTemplate.ForeColor = value; }
		}

		public Font SelectedFont
		{
			get { return SelectedDataTemplate.Font; }
			set
			{
				SelectedDataTemplate.Font = value;
				ResetAutoCellSize(true);
			}
		}

		/// <summary>Loads the item at index into template, before it is painted or hit-tested.</summary>
		internal void SelectTemplateData(UIControl template, int index)
		{
			// Callers reuse one template for many cells, so every value shown has to be set again
			// here for each index.
			object item = GetItem(index);
			template.Text = GetItemText(index);
			IDataTemplate t = template as IDataTemplate;
			if (t != null)
				t.SetData(this, index, item);
			UILabel l = template as UILabel;
			if (l != null && m_imageList != null)
			{
				l.ImageList = m_imageList;
				// Without an ImageMember, the image index is the row index; otherwise the member's
				// value is converted to an int.
				l.ImageIndex = string.IsNullOrEmpty(m_imageMember) ? index : Convert.ToInt32(GetMember(item, m_imageMember));
			}
			OnTemplateData(template, index);
		}

		internal virtual void OnTemplateData(UIControl template, int index)
		{
		}
		#endregion

		#region Data
		public BindingContext BindingContext
		{
			get
			{
				if (m_bindingContext == null)
					m_bindingContext = new BindingContext();
				return m_bindingContext;
			}
			set
			{
				m_bindingContext = value;
				// A new context changes which binding manager is used, so the cells and the scroll
				// position are reset.
				OnDataChanged();
			}
		}

		[Browsable(false)]
		public BindingManagerBase BindingManager
		{
			// The manager is looked up by source and member, with a null member passed as an empty
			// string. A string array is an IList, so it gets a CurrencyManager too.
			get { return m_dataSource == null ? null : BindingContext[m_dataSource, m_dataSourceMember ?? string.Empty]; }
		}

		[AttributeProvider(typeof(IListSource))]
		public virtual object DataSource
		{
			get { return m_dataSource; }
			set
			{
				m_stringData = null;
				SetDataSource(value);
			}
		}

		private void SetDataSource(object value)
		{
			m_dataSource = value;
			// The selection is cleared without raising SelectedIndexChanging or
			// SelectedIndexChanged.
			m_selectedIndex = -1;
			OnDataChanged();
		}

		public string DataSourceMember
		{
			get { return m_dataSourceMember; }
			set
			{
				m_dataSourceMember = value;
				// Setting the member again goes through SetDataSource, so changing it also clears
				// the selection and resets the cells.
				SetDataSource(m_dataSource);
			}
		}

		/// <summary>A plain list of strings as the data.</summary>
		public string[] StringData
		{
			get { return m_stringData; }
			set
			{
				// The array itself becomes the data source. Setting DataSource later clears this
				// field again.
				SetDataSource(value);
				m_stringData = value;
			}
		}

		[TypeConverter(typeof(Renvaren.UIElements.Design.DataMemberConverter))]
		public virtual string DisplayMember
		{
			get { return m_displayMember; }
			set
			{
				m_displayMember = value;
				Invalidate();
			}
		}

		[TypeConverter(typeof(Renvaren.UIElements.Design.DataMemberConverter))]
		public virtual string ValueMember
		{
			get { return m_valueMember; }
			set { m_valueMember = value; }
		}

		[TypeConverter(typeof(Renvaren.UIElements.Design.DataMemberConverter))]
		public virtual string ImageMember
		{
			get { return m_imageMember; }
			set
			{
				m_imageMember = value;
				Invalidate();
			}
		}

		public ImageListEx ImageList
		{
			get { return m_imageList; }
			set
			{
				m_imageList = value;
				Invalidate();
			}
		}

		[Browsable(false)]
		public ElementBindingsCollection DataBindings
		{
			get
			{
				if (m_dataBindings == null)
					m_dataBindings = new ElementBindingsCollection();
				return m_dataBindings;
			}
		}

		internal virtual int ItemCount
		{
			get
			{
				// Without a data source, or when the manager is not a CurrencyManager, the list
				// has no items.
				CurrencyManager cm = BindingManager as CurrencyManager;
				return cm != null ? cm.Count : 0;
			}
		}

		internal virtual object GetItem(int index)
		{
			return ((CurrencyManager)BindingManager).List[index];
		}

		internal virtual string GetItemText(int index)
		{
			return Convert.ToString(GetMember(GetItem(index), m_displayMember));
		}

		private static object GetMember(object item, string member)
		{
			// An empty member means the item itself, and a null item stays null. A member name the
			// item lacks gives null.
			if (string.IsNullOrEmpty(member) || item == null)
				return item;
			PropertyDescriptor pd = TypeDescriptor.GetProperties(item)[member];
			return pd != null ? pd.GetValue(item) : null;
		}

		/// <summary>The data changed: cells, scroll position and painting start again.</summary>
		internal virtual void OnDataChanged()
		{
			ResetAutoCellSize(true);
			ResetScroll();
		}

		[Browsable(false)]
		public virtual object SelectedValue
		{
			get { return m_selectedIndex >= 0 && m_selectedIndex < ItemCount ? GetMember(GetItem(m_selectedIndex), m_valueMember) : null; }
			set
			{
				// The search is linear, and the first item whose value matches wins. object.Equals
				// handles null values; if nothing matches, the selection stays as it is.
				for (int i = 0; i < ItemCount; i++)
					if (Equals(GetMember(GetItem(i), m_valueMember), value))
					{
						SetSelectedIndex(i, ChangeAction.Code, true, 0);
						return;
					}
			}
		}
		#endregion

		#region Cells
		/// <summary>The size of one cell, measured from the data template.</summary>
		internal Size CellSize
		{
			get
			{
				// The measured width is cached, but the content width is read on every call, so
				// the returned size follows resizing.
				int w = ContentRectangle.Width;
				if (m_cellSize.IsEmpty)
				{
					UIControl t = DataTemplate;
					if (t == null)
						return new Size(w, 1);
					Size d = t.DesiredSize;
					// When the template has no desired height, it falls back to the font height
					// plus the vertical padding plus 8 pixels scaled for DPI. The result is kept
					// at 1 or more so later divisions are safe.
					if (d.Height <= 0)
						d.Height = t.FontHeight + t.Padding.Vertical + Constants.DPIScaleY(8);
					m_cellSize = new Size(d.Width, Math.Max(1, d.Height));
				}
				int cw = m_cellSize.Width;
				// One column, a template width of 0, or a width wider than the view all make the
				// cell fill the content width. Example: a 300 px view with 100 px templates gives
				// three 100 px cells; with a 0 width it gives one 300 px cell.
				return new Size(Columns == 1 || cw <= 0 || cw > w ? w : cw, m_cellSize.Height);
			}
		}

		internal virtual int Columns
		{
			get
			{
				// CellSize fills m_cellSize before it reads Columns, so this call cannot recurse
				// more than once.
				int cw = m_cellSize.IsEmpty ? CellSize.Width : m_cellSize.Width;
				return cw > 0 ? Math.Max(1, ContentRectangle.Width / cw) : 1;
			}
		}

		internal int Rows
		{
			// This is the item count divided by the columns, rounded up. Example: 10 items in 3
			// columns gives 4 rows.
			get { return (ItemCount + Columns - 1) / Columns; }
		}

		/// <summary>Where row 0 starts, in document coordinates.</summary>
		internal virtual int FirstRowOffset
		{
			get { return 0; }
		}

		internal override Size ContentSize
		{
			get
			{
				Size c = CellSize;
				return new Size(Columns * c.Width, FirstRowOffset + Rows * c.Height);
			}
		}

		/// <summary>Measures the cells again from the template.</summary>
		internal void ResetAutoCellSize(bool invalidate)
		{
			m_cellSize = Size.Empty;
			if (invalidate)
				Invalidate();
		}

		internal override void OnArrangeChildren()
		{
			base.OnArrangeChildren();
			SetScroll(ScrollPosition, false);
		}

		private static int Mod(int a, int n)
		{
			// The remainder is never negative, e.g. Mod(-1, 4) is 3. It is 0 when n is 0 or less.
			return n <= 0 ? 0 : ((a % n) + n) % n;
		}

		/// <summary>The item under p (content coordinates, scrolled view), or -1.</summary>
		public int GetCellAtPoint(Point p)
		{
			Size c = CellSize, v = ContentRectangle.Size;
			int cols = Columns, rows = Rows;
			if (p.X < 0 || p.Y < 0 || p.Y >= v.Height || p.X >= cols * c.Width || rows == 0)
				return -1;
			Point s = ScrollPosition;
			int y = p.Y + s.Y - FirstRowOffset;
			// Math.Floor is used because integer division would round -5/20 up to row 0 rather
			// than row -1. Example: height 20, scroll 50, p.Y 15 gives y 65, so row 3.
			int row = (int)Math.Floor(y / (double)c.Height);
			if (LoopScroll)
				row = Mod(row, rows);
			else if (y < 0 || row >= rows)
				return -1;
			// Example: 3 columns of 100 px, row 3, p.X 130 gives index 10, which becomes -1 if
			// there are only 10 items.
			int index = row * cols + (p.X + s.X) / c.Width;
			return index < ItemCount ? index : -1;
		}

		/// <summary>The bounds of the cell of index in content coordinates of the scrolled view.</summary>
		public Rectangle GetCellBounds(int index)
		{
			Size c = CellSize;
			int cols = Columns;
			Point s = ScrollPosition;
			int y = FirstRowOffset + index / cols * c.Height - s.Y;
			if (LoopScroll)
			{
				// The copy of the row nearest to the middle of the view.
				int total = Rows * c.Height, mid = (ContentRectangle.Height - c.Height) / 2;
				// This picks the copy of y within half the total height of the middle of the view.
				// Example: 5 rows of 20 (total 100) in a 60 px view (mid 20) at scroll 90: row 0
				// goes from -90 to 10, right after row 4 at -10.
				y = mid + Mod(y - mid + total / 2, total) - total / 2;
			}
			return new Rectangle(index % cols * c.Width - s.X, y, c.Width, c.Height);
		}

		public void Invalidate(int index)
		{
			// -1, such as the old index when nothing was selected, has no cell to repaint.
			if (index < 0)
				return;
			Rectangle r = GetCellBounds(index);
			// Cell bounds are in content coordinates; Invalidate(Rectangle) expects element
			// coordinates.
			r.Offset(ContentRectangle.Location);
			Invalidate(r);
		}

		/// <summary>Scrolls the cell of index into view.</summary>
		internal virtual void EnsureIndexVisible(int index, int animationMs)
		{
			Rectangle r = GetCellBounds(index);
			// Adding the scroll position back turns the bounds into document coordinates for
			// ScrollIntoView.
			r.Offset(ScrollPosition);
			ScrollIntoView(r, animationMs);
		}

		protected override void OnPaint(UIPaintEventArgs e, Rectangle rect)
		{
			Size c = CellSize;
			int cols = Columns, rows = Rows, n = ItemCount;
			Point s = ScrollPosition;
			int top = s.Y - FirstRowOffset;
			// first and last are the rows the clip rectangle can touch, floored so that rows above
			// the start come out negative.
			int first = (int)Math.Floor(top / (double)c.Height), last = (int)Math.Floor((top + rect.Height) / (double)c.Height);
			for (int r = first; r <= last && rows > 0; r++)
			{
				if (!LoopScroll && (r < 0 || r >= rows))
					continue;
				int row = Mod(r, rows);
				for (int col = 0; col < cols; col++)
				{
					int i = row * cols + col;
					if (i >= n)
						break;
					UIControl t = i == m_selectedIndex ? SelectedDataTemplate : null;
					// The odd-row test uses the wrapped data row, so alternation follows the items
					// rather than the screen copy.
					if (t == null && row % 2 == 1)
						t = m_templates[(int)TemplateType.Alternate];
					if (t == null)
						t = DataTemplate;
					if (t == null)
						continue;
					// The order matters: data is loaded, then bounds are set, then the template is
					// drawn. Because the same template instance serves every cell, drawing before
					// loading would show the previous cell's item.
					SelectTemplateData(t, i);
					t.SetBounds(new Rectangle(Point.Empty, c));
					t.DrawElement(e, new Point(rect.X + col * c.Width - s.X, rect.Y + r * c.Height - top));
				}
			}
			// The base runs after the cells, so anything it paints lands on top of them.
			base.OnPaint(e, rect);
		}
		#endregion

		#region Selection
		[Browsable(false)]
		public int SelectedIndex
		{
			get { return m_selectedIndex; }
		}

		/// <summary>Selects index unless it is the selected one or a SelectedIndexChanging handler cancels.</summary>
		internal void SetSelectedIndex(int index, ChangeAction action, bool ensureVisible, int animationMs)
		{
			int old = m_selectedIndex;
			// A negative index is allowed and clears the selection. Indices at or past the item
			// count are ignored.
			if (index == old || index >= ItemCount)
				return;
			SelectedIndexChangingEventArgs ce = new SelectedIndexChangingEventArgs();
			if (SelectedIndexChanging != null)
				SelectedIndexChanging(this, ce);
			if (ce.Cancel)
				return;
			m_selectedIndex = index;
			m_selectionAction = action;
			CurrencyManager cm = BindingManager as CurrencyManager;
			// The binding position is only moved for a real row. Clearing the selection leaves it
			// where it was.
			if (cm != null && index >= 0)
				cm.Position = index;
			Invalidate(old);
			Invalidate(index);
			if (ensureVisible && index >= 0)
				EnsureIndexVisible(index, animationMs);
			OnSelectedIndexChanged(new SelectedIndexChangedEventArgs(index, old, action));
		}

		protected void OnSelectedIndexChanged(SelectedIndexChangedEventArgs e)
		{
			if (SelectedIndexChanged != null)
				SelectedIndexChanged(this, e);
		}

		protected internal override void OnClick(UIMouseEventArgs e)
		{
			int i = GetCellAtPoint(e.ContentLocation);
			if (i >= 0)
				SetSelectedIndex(i, ChangeAction.Mouse, true, 150);
			base.OnClick(e);
		}

		public event SelectedIndexChangingEventHandler SelectedIndexChanging;
		public event SelectedIndexChangedEventHandler SelectedIndexChanged;
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				foreach (UIControl t in m_defaultRowTemplates)
					if (t != null)
						t.Dispose();
			base.Dispose(disposing);
		}

		internal UIControl[] m_templates = new UIControl[3];
		internal UIControl[] m_defaultRowTemplates = new UIControl[3];
		internal ChangeAction m_selectionAction;
		internal int m_selectedIndex = -1;
		private Size m_cellSize;
		private BindingContext m_bindingContext;
		private object m_dataSource;
		private string m_dataSourceMember;
		private string[] m_stringData;
		private string m_displayMember, m_valueMember, m_imageMember;
		private ImageListEx m_imageList;
		private ElementBindingsCollection m_dataBindings;
	}
}
