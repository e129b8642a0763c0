using System.Drawing;
using System.ComponentModel;

namespace Renvaren.UIElements.Controls
{
    /// <summary>
    /// UIColorPickerControl
    /// </summary>
    public class UIColorPickerControl : UIBaseComboBoxControl
    {
        /// <summary>
        /// Inicialization
        /// </summary>
        public UIColorPickerControl()
            : base(new UIColorPicker())
        {
        }

        /// <summary>
        /// Gets or sets the UIColorPicker element.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public UIColorPicker ComboBoxElement { get { return (UIColorPicker)this.m_comboBox; } }

        /// <summary>
        /// Gets or sets the UIColorForm element.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public UIColorForm DropDownElement { get { return this.ComboBoxElement.ColorForm; } }

        /// <summary>
        /// Gets or sets color object associated with the control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public ColorObject ColorObject 
        {
            // ColorObject and Color both go through the picker element; which one a setter changes
            // first is decided by the element.
            get { return ComboBoxElement.ColorObject; }
            set { ComboBoxElement.ColorObject = value;}
        }

        /// <summary>
        /// Gets or sets color associated with the control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Color Color
        {
            get { return ComboBoxElement.Color; }
            set { ComboBoxElement.Color = value; }
        }


        /// <summary>
        /// Gets or sets size of color sample.
        /// </summary>
        [Category("DropDown")]
        public Size DropDownColorBoxSize
        {
            // The drop-down properties below reach through the color form into its color list, so
            // they edit the drop-down list itself, not the picker's button.
            get { return DropDownElement.ColorListElement.ColorBoxSize; }
            set { DropDownElement.ColorListElement.ColorBoxSize = value; }
        }

        /// <summary>
        /// Gets or sets mode of displaying colors.
        /// </summary>
        [Category("DropDown")]
        public ColorPickerMode DropDownColorMode
        {
            get { return DropDownElement.ColorListElement.ColorMode; }
            set { DropDownElement.ColorListElement.ColorMode = value; }
        }

        /// <summary>
        /// Gets or sets users custom list of colors.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public ColorList CustomColorList
        {
            // Hidden from the designer, so a custom color list has to be assigned in code.
            get { return DropDownElement.ColorListElement.CustomColorList; }
            set { DropDownElement.ColorListElement.CustomColorList = value; }
        }

        /// <summary>
        /// Show the name of the color in the drop-down element.
        /// </summary>
        [Category("DropDown")]
        public bool ShowDropDownColorName
        {
            get { return DropDownElement.ColorListElement.ShowColorName; }
            set { DropDownElement.ColorListElement.ShowColorName = value; }
        }

        /// <summary>
        /// Enables or disables saving user selected colors during the applications.
        /// </summary>
        [Category("DropDown")]
        public bool EnableColorHistory
        {
            // Stored on the picker element, not on the drop-down list.
            get { return ComboBoxElement.EnableColorHistory; }
            set { ComboBoxElement.EnableColorHistory = value; }
        }
    }
}
