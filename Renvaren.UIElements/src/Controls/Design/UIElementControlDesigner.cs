using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;

namespace Renvaren.UIElements.Controls.Design
{
    /// <summary>
    /// Base designer of the controls that host elements.
    /// </summary>
    public class UIElementControlDesigner : ControlDesigner
    {
        /// <summary>
        /// Initializes a newly dropped control. Mono's ControlDesigner does not implement this
        /// (it throws), so there the control keeps the state its constructor gave it.
        /// </summary>
        public override void InitializeNewComponent(IDictionary defaultValues)
        {
            if (Type.GetType("Mono.Runtime") == null)
                base.InitializeNewComponent(defaultValues);
        }

        /// <summary>
        /// Gets the designer host of the component.
        /// </summary>
        protected IDesignerHost DesignerHost
        {
            get { return (IDesignerHost)GetService(typeof(IDesignerHost)); }
        }
    }
}
