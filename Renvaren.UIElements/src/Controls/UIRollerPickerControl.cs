/*
 * Wraps a UIRollerPicker created in the constructor and passed to the base class, exposing its
 * drop-down roller and string data by casting the base class's m_comboBox field.
 */
namespace Renvaren.UIElements.Controls
{
	using System.ComponentModel.Design;
	using System.ComponentModel.Design.Serialization;
	using System.ComponentModel;
	using System.Drawing.Design;
	using System.Windows.Forms;
	using System.Xml.Serialization;
	using Renvaren.UIElements;
	using Renvaren.UIElements.Controls;

	public class UIRollerPickerControl : UIBaseComboBoxControl
	{
		public UIRollerPickerControl() : base(new Renvaren.UIElements.UIRollerPicker())
		{
		}

		/// <summary>
		/// Gets UIRoller data of UIRollerPicker
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Renvaren.UIElements.UIRoller DropDownElement
		{
			// Casts twice: the picker's ListView is read and returned as a UIRoller.
			get { return  (Renvaren.UIElements.UIRoller)((UIRollerPicker)this.m_comboBox).ListView; }
		}

		[Category("Data")]
		public string[] StringData
		{
			// Reads and writes the same picker object, cast to UIComboBox.
			get{return ((UIComboBox)m_comboBox).StringData;}
			set{((UIComboBox)m_comboBox).StringData = value;}
		}
	}
}
