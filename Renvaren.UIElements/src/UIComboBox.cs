using System.ComponentModel;
using System.Drawing;

namespace Renvaren.UIElements
{
	/// <summary>
	/// A combo box whose drop-down is a list of strings; the chosen string shows in the box, and
	/// choosing one with the mouse closes the drop-down.
	/// </summary>
	public class UIComboBox : UIBaseComboBox
	{
		/// <summary>The drop-down list.</summary>
		[Browsable(false)]
		public UIListView ListView
		{
			get { return DropDownContent as UIListView; }
		}

		public string[] StringData
		{
			get { return ListView.StringData; }
			set
			{
				ListView.StringData = value;
				UpdateText();
			}
		}

		protected override UIControl CreateDropDownContent()
		{
			return Watch(new UIListView());
		}

		internal UIListView Watch(UIListView list)
		{
			list.SelectedIndexChanged += delegate(object sender, SelectedIndexChangedEventArgs e)
			{
				UpdateText();
				if (e.ChangeAction == ChangeAction.Mouse || e.ChangeAction == ChangeAction.Return)
					DroppedDown = false;
			};
			return list;
		}

		private void UpdateText()
		{
			UIListView l = ListView;
			Text = l.SelectedIndex >= 0 ? l.GetItemText(l.SelectedIndex) : null;
			ContentElement.Text = Text;
		}

		/// <summary>Up to eight rows of the list.</summary>
		internal virtual int DropDownHeight(UIListView list)
		{
			return System.Math.Min(System.Math.Max(list.ItemCount, 1), 8) * list.CellSize.Height + list.Height - list.ContentRectangle.Height;
		}

		/// <summary>The list drops down as wide as the box, scrolled to the chosen row.</summary>
		protected override void OnDroppingDown(CancelEventArgs args)
		{
			UIListView l = ListView;
			l.Size = new Size(Width, DropDownHeight(l));
			base.OnDroppingDown(args);
			if (DroppedDown)
			{
				l.Focus();
				if (l.SelectedIndex >= 0)
					l.EnsureIndexVisible(l.SelectedIndex, 0);
			}
		}
	}
}
