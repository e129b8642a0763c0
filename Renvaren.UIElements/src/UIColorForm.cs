using System.Collections;
using System.ComponentModel;
using System.Drawing;

namespace Renvaren.UIElements
{
	/// <summary>
	/// The drop-down of a colour picker: a colour list, and above it a row of the colours chosen
	/// lately in any colour form of the application (the colour history).
	/// </summary>
	public class UIColorForm : UIBaseForm
	{
		public UIColorForm()
		{
			m_history = new UIColorList();
			m_history.CustomColorList = s_history;
			m_history.ShowColorName = false;
			m_history.ColorBoxSize = Constants.DPIScaleSize(20);
			m_history.ScrollBarsMode = ScrollBarsMode.None;
			m_history.SelectedIndexChanged += OnHistoryChanged;
			m_list = new UIColorList();
			m_list.BorderThickness = 0;
			m_list.SelectedIndexChanged += delegate(object sender, SelectedIndexChangedEventArgs e) { OnColorChanged(e); };
			AddElement(m_history);
			AddElement(m_list);
		}

		[Browsable(false)]
		public UIColorList ColorListElement
		{
			get { return m_list; }
		}

		[DefaultValue(true)]
		public bool EnableColorHistory { get; set; } = true;

		/// <summary>The list's object of colour c, or Empty.</summary>
		public ColorObject ColorToObject(Color c)
		{
			return m_list.ColorToObject(c);
		}

		/// <summary>Raised when the list's selection changes; ChangeAction tells how it was chosen.</summary>
		public event SelectedIndexChangedEventHandler ColorChanged;

		/// <summary>A colour chosen with the mouse or Return goes to the front of the history.</summary>
		private void OnColorChanged(SelectedIndexChangedEventArgs e)
		{
			if (EnableColorHistory && (e.ChangeAction == ChangeAction.Mouse || e.ChangeAction == ChangeAction.Return) && m_list.SelectedIndex >= 0)
			{
				Color c = m_list.SelectedColor;
				for (int i = s_history.Count - 1; i >= 0; i--)
					if (s_history[i].ToArgb() == c.ToArgb() || i >= HistorySize - 1)
						s_history.RemoveAt(i);
				((IList)s_history).Insert(0, new ColorObject(c, m_list.SelectedColorName));
			}
			if (ColorChanged != null)
				ColorChanged(this, e);
		}

		/// <summary>A colour of the history is chosen in the list, as if clicked there.</summary>
		private void OnHistoryChanged(object sender, SelectedIndexChangedEventArgs e)
		{
			if (e.ChangeAction != ChangeAction.Mouse)
				return;
			Color c = m_history.SelectedColor;
			m_history.SetSelectedIndex(-1, ChangeAction.Code, false, 0);
			int old = m_list.SelectedIndex;
			m_list.SelectColor(c, true, 0);
			OnColorChanged(new SelectedIndexChangedEventArgs(m_list.SelectedIndex, old, ChangeAction.Mouse));
		}

		/// <summary>Shows the history row when it is enabled and not empty.</summary>
		public override void InitializeComponent(Size size)
		{
			bool history = EnableColorHistory && s_history.Count > 0;
			int top = history ? m_history.DataTemplate.DesiredSize.Height + 2 * m_history.BorderOffset : 0;
			m_history.OnDataChanged();
			m_history.Visible = history;
			m_history.Layout = new ElementLayout(HAlignment.Stretch, VAlignment.Top, Thickness.Empty, new Size(0, top));
			m_list.Layout = new ElementLayout(0, top, 0, 0);
			base.InitializeComponent(size);
		}

		/// <summary>A new size keeps the chosen colour in view.</summary>
		internal override void OnArrangeChildren()
		{
			base.OnArrangeChildren();
			if (m_list.SelectedIndex >= 0)
				m_list.EnsureIndexVisible(m_list.SelectedIndex, 0);
		}

		/// <summary>One column and three rows of the list, under the history row.</summary>
		protected override Size OnCalculateDesiredContentSize()
		{
			Size cell = m_list.DataTemplate.DesiredSize;
			return new Size(cell.Width + m_list.VerticalScrollBarSize, m_list.Layout.Margin.Top + 3 * cell.Height);
		}

		private const int HistorySize = 8;
		private static readonly ColorList s_history = new ColorList();
		private UIColorList m_history;
		private UIColorList m_list;
	}
}
