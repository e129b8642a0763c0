using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel.Design;

namespace Renvaren.UIElements.Controls
{
    /// <summary>
    /// User control containing :Renvaren.UIElements.UIColorRoller element.
    /// </summary>
    [Docking(DockingBehavior.Never)]
    [Designer(typeof(global::Renvaren.UIElements.Controls.Design.UIRollerBaseDesigner))]
    public class UIColorRollerControl : UIListViewControl
    {
        /// <summary>
        /// Inicialization
        /// </summary>
        public UIColorRollerControl()
            : base(new UIColorRoller())
        {

        }

        /// <summary>
        /// Gets or sets the colorlist element.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public UIColorRoller ColorRollerElement
        {
            // The cast holds because the constructor always passes a UIColorRoller to the base.
            get { return (UIColorRoller)m_listView; }
        }

        #region Roller titles

        /// <summary>
        /// Show or hide roller's title.
        /// </summary>
        [Category("Appearance - Roller Titles")]
        [Description("Show or hide roller's title.")]
        public bool ShowRollerTitles
        {
            get { return ((UIColorRoller)m_listView).ShowRollerTitles; }
            set { ((UIColorRoller)m_listView).ShowRollerTitles = value; }
        }

        /// <summary>
        /// Set roller's title background color.
        /// </summary>
        [Category("Appearance - Roller Titles")]
        [Description("Set roller's title background color.")]
        public Color TitleBackColor
        {
            // Title colors and font are kept in the roller's title template, shared by its roller
            // titles.
            get { return ((UIColorRoller)m_listView).TitleTemplate.BackColor; }
            set
            {
                ((UIColorRoller)m_listView).TitleTemplate.BackColor = value;
                // The control is repainted explicitly after a template change.
                Invalidate();
            }
        }

        /// <summary>
        /// Set roller's title fore color.
        /// </summary>
        [Category("Appearance - Roller Titles")]
        [Description("Set roller's title fore color.")]
        public Color TitleForeColor
        {
            get { return ((UIColorRoller)m_listView).TitleTemplate.ForeColor; }
            set
            {
                ((UIColorRoller)m_listView).TitleTemplate.ForeColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Set roller's title font.
        /// </summary>
        [Category("Appearance - Roller Titles")]
        [Description("Set roller's title font.")]
        public Font TitleFont
        {
            get { return ((UIColorRoller)m_listView).TitleTemplate.Font; }
            set
            {
                ((UIColorRoller)m_listView).TitleTemplate.Font = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Set roller's title text.
        /// </summary>
        [Category("Appearance - Roller Titles")]
        [Description("Set roller's title text.")]
        public string Title
        {
            get { return ((UIColorRoller)m_listView).Title; }
            set { ((UIColorRoller)m_listView).Title = value; }
        }
        #endregion

        /// <summary>
        /// Enables or disables Loop scrolling.
        /// </summary>
        [Category("Scrollbars")]
        public bool EnableLoopScroll
        {
            // Loop scrolling is passed straight through to the roller element.
            get { return ((UIColorRoller)m_listView).EnableLoopScroll; }
            set { ((UIColorRoller)m_listView).EnableLoopScroll = value; }
        }

        /// <summary>
        /// Sets selected color from list of predefined colors.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Color SelectedColor
        {
            // Maps to SelectedColorValue on the element, not to a property named SelectedColor.
            get { return ((UIColorRoller)m_listView).SelectedColorValue; }
            set { ((UIColorRoller)m_listView).SelectedColorValue = value; }
        }

        /// <summary>
        /// Gets selected color name according the color available in the color table of predefined colors.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public string SelectedColorName
        {
            get { return ((UIColorRoller)m_listView).SelectedColorName; }
        }

        #region Color properties public variables

        /// <summary>
        /// Sets size of color sample.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Size ColorBoxSize
        {
            // Hidden and not serialized here, unlike ColorBoxSize on the color list control.
            get { return ((UIColorRoller)m_listView).ColorBoxSize; }
            set { ((UIColorRoller)m_listView).ColorBoxSize = value; }
        }

        /// <summary>
        /// Sets whether the control should display name of the color.
        /// </summary>
        [Category("Appearance")]
        public bool ShowColorName
        {
            get { return ((UIColorRoller)m_listView).ShowColorName; }
            set { ((UIColorRoller)m_listView).ShowColorName = value; }
        }
        #endregion
        #region Methods

        /// <summary>
        /// Selects specified color in the color list.
        /// </summary>
        /// <param name="value">Color value</param>
        /// <param name="ensureVisible">Specifies whether the element should be scrolled accordingly to ensure that the element will be visible.</param>
        /// <param name="animationDelay">Specifies duration of the change animation in milliseconds.</param>
        public void SelectColor(Color value, bool ensureVisible, int animationDelay)
        {
            ((UIColorRoller)m_listView).SelectColor(value, ensureVisible, animationDelay);
        }
        #endregion
    }
}
