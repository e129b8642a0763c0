using System.ComponentModel;

namespace Renvaren.UIElements.Controls
{
    /// <summary>
    /// Control hosting a <see cref="UIRollerPanel"/>: rollers side by side.
    /// </summary>
    [Designer(typeof(Renvaren.UIElements.Controls.Design.UIRollerPanelControlDesigner))]
    public class UIRollerPanelControl : UIElementControl
    {
        internal UIRollerPanel m_rollerPanel;

        public UIRollerPanelControl()
            : this(new UIRollerPanel())
        {
        }

        public UIRollerPanelControl(UIRollerPanel panel)
            : base(panel)
        {
            m_rollerPanel = panel;
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UIRollerPanel RollerPanel
        {
            get { return m_rollerPanel; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor(typeof(Renvaren.UIElements.Design.UIRollerCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public UIRollerPanel.UIRollerCollection Rollers
        {
            get { return m_rollerPanel.Rollers; }
        }
    }
}
