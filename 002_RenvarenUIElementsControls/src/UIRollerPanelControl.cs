using System.ComponentModel;

namespace Renvaren.UIElements.Controls
{
    /// <summary>
    /// Control hosting a <see cref="UIRollerPanel"/>: rollers side by side.
    /// </summary>
    public class UIRollerPanelControl : UIElementControl
    {
        internal UIRollerPanel m_rollerPanel;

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
        public UIRollerPanel.UIRollerCollection Rollers
        {
            get { return m_rollerPanel.Rollers; }
        }
    }
}
