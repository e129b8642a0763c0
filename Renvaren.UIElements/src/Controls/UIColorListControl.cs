using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Renvaren.UIElements.Design;
using System.ComponentModel.Design;

namespace Renvaren.UIElements.Controls
{
    /// <summary>
    /// UIColorListControl
    /// </summary>
    public class UIColorListControl : UIListViewControl
    {
        /// <summary>
        /// Inicialization
        /// </summary>
        public UIColorListControl()
            : base(new UIColorList())
        {

        }

        /// <summary>
        /// Gets or sets the colorlist element.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public UIColorList ColorListElement
        {
            // The cast holds because the constructor always passes a UIColorList to the base.
            get { return (UIColorList)m_listView; }
        }

        /// <summary>
        /// Gets or sets selected color from list of predefined colors.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Color SelectedColor
        {
            // Hidden and not serialized, so the selection is set only at run time.
            get { return ((UIColorList)m_listView).SelectedColor; }
            set { ((UIColorList)m_listView).SelectedColor = value; }
        }

        /// <summary>
        /// Gets selected color name according the color available in the color table of predefined colors.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public string SelectedColorName
        {
            // Read-only and derived by the element from the selected color.
            get { return ((UIColorList)m_listView).SelectedColorName; }
        }

        /// <summary>
        /// Gets or sets size of color sample.
        /// </summary>
        [Category("Color Properties")]
        public Size ColorBoxSize
        {
            // This size, the mode and the name flag are browsable and serialized with the form,
            // unlike the selection.
            get { return ((UIColorList)m_listView).ColorBoxSize; }
            set { ((UIColorList)m_listView).ColorBoxSize = value; }
        }

        /// <summary>
        /// Gets or sets mode of displaying colors.
        /// </summary>
        [Category("Color Properties")]
        public ColorPickerMode ColorMode
        {
            get { return ((UIColorList)m_listView).ColorMode; }
            set { ((UIColorList)m_listView).ColorMode = value; }
        }

        /// <summary>
        /// Gets or sets whether the control should display name of the color.
        /// </summary>
        [Category("Color Properties")]
        public bool ShowColorName
        {
            get { return ((UIColorList)m_listView).ShowColorName; }
            set { ((UIColorList)m_listView).ShowColorName = value; }
        }

        #region Methods

        /// <summary>
        /// Selects specified color in the color list.
        /// </summary>
        /// <param name="value">Color value</param>
        /// <param name="ensureVisible">Specifies whether the element should be scrolled accordingly to ensure that the element will be visible.</param>
        /// <param name="animationDelay">Specifies duration of the change animation in milliseconds.</param>
        public void SelectColor(Color value, bool ensureVisible, int animationDelay)
        {
            ((UIColorList)m_listView).SelectColor(value, ensureVisible, animationDelay);
        }

        #endregion
    }
}
