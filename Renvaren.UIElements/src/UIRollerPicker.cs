namespace Renvaren.UIElements
{
	/// <summary>
	/// A combo box whose drop-down is a roller of strings.
	/// </summary>
	public class UIRollerPicker : UIComboBox
	{
		protected override UIControl CreateDropDownContent()
		{
			return Watch(new UIRoller());
		}

		internal override int DropDownHeight(UIListView list)
		{
			return list.DefaultSize.Height;
		}
	}
}
