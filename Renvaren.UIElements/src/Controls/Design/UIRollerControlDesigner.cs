/*
 * Provides two form designers for roller controls. UIRollerBaseDesigner takes away the vertical
 * resize handles, so in the designer only the width of a roller control can be dragged.
 * UIRollerPanelControlDesigner builds on it. When a new panel is dropped, it reads the Rollers
 * list and that property's collection editor through TypeDescriptor. It then creates one roller of
 * the editor's item type through the designer host, initializes the roller through its own
 * designer, marks it not design-time visible and adds it to Rollers. The same Rollers list is then
 * reported as the panel's associated components.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using Renvaren.UIElements.Design;

namespace Renvaren.UIElements.Controls.Design
{
    /// <summary>
    /// Designer for UIRollerBaseControl
    /// </summary>
    public class UIRollerBaseDesigner : UIElementControlDesigner
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UIRollerBaseDesigner"/> class.
        /// </summary>
        public UIRollerBaseDesigner()
            : base()
        {
        }

        /// <summary>
        /// Gets the selection rules that indicate the movement capabilities of a component.
        /// </summary>
        public override System.Windows.Forms.Design.SelectionRules SelectionRules
        {
            get
            {
                System.Windows.Forms.Design.SelectionRules toReturn = base.SelectionRules;
                // Only the top and bottom bits are cleared; for example, a base value of Visible,
                // Moveable and AllSizeable becomes Visible, Moveable, LeftSizeable and
                // RightSizeable, and rules the base never granted stay off.
                toReturn &= ~(System.Windows.Forms.Design.SelectionRules.TopSizeable |
                    System.Windows.Forms.Design.SelectionRules.BottomSizeable);
                return toReturn;
            }
        }
    }

    /// <summary>
    /// Class alows designing of UIRollerPanelControl on forms.
    /// </summary>
    public class UIRollerPanelControlDesigner : UIRollerBaseDesigner
    {
        /// <summary>
        /// Ctor
        /// </summary>
        public UIRollerPanelControlDesigner()
        {
        }
        
        /// <summary>
        /// Initializes the component.
        /// </summary>
        /// <param name="defaultValues"></param>
        public override void InitializeNewComponent(IDictionary defaultValues)
        {
            // Base setup runs first so the panel is initialized before a default roller is added.
            base.InitializeNewComponent(defaultValues);
            if (this.Component != null)
            {
                PropertyDescriptorCollection objPDs = TypeDescriptor.GetProperties(this.Component);
                if (objPDs != null)
                {
                    PropertyDescriptor objPD = objPDs["Rollers"];
                    if (objPD != null)
                    {
                        IList objRollers = objPD.GetValue(Component) as IList;
                        // The roller type comes from the property's editor rather than a fixed
                        // class, so the editor must be a UIRollerCollectionEditor; with any other
                        // editor, or none, no roller is added.
                        UIRollerCollectionEditor objRollerEditor = objPD.GetEditor(typeof(System.Drawing.Design.UITypeEditor)) as UIRollerCollectionEditor;

                        if (objRollers != null && objRollerEditor != null)
                        {
                            // ItemType supplies the class of roller to create; a null type skips
                            // the seeding.
                            Type type = objRollerEditor.ItemType; 
                            if (type != null)
                            {
                                IComponent objRoller = this.DesignerHost.CreateComponent(type);

                                if (this.DesignerHost != null && objRoller != null)
                                {
                                    // If the roller's designer implements IComponentInitializer,
                                    // it receives null defaults and applies its own.
                                    IComponentInitializer initializer = this.DesignerHost.GetDesigner(objRoller) as IComponentInitializer;
                                    if (initializer != null)
                                    {
                                        initializer.InitializeNewComponent(null);
                                    }

                                    // TypeDescriptor.AddAttributes attaches
                                    // DesignTimeVisible(false) to this roller instance only, so
                                    // the roller is kept off the designer surface while still held
                                    // in Rollers.
                                    TypeDescriptor.AddAttributes(objRoller, new DesignTimeVisibleAttribute(false));
                                    objRollers.Add(objRoller);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
		/// Gets an System.Collections.ICollection holding components this 
		/// designer's component manages.
		/// </summary>
		public override System.Collections.ICollection AssociatedComponents
		{
			get 
			{
                // Roller
                PropertyDescriptorCollection objPDs = TypeDescriptor.GetProperties(this.Component);
                PropertyDescriptor objPD = objPDs["Rollers"];
                if (objPD != null)
                {
                    IList objRollers = objPD.GetValue(Component) as IList;
                    if (objRollers != null)
                    {
                        // The Rollers list is returned as it is, with no copy, so the designer
                        // sees the rollers in the list's own order.
                        return objRollers;
                    }
                }
                // When there is no Rollers property, or its value is not an IList, the base
                // designer's components are used.
                return base.AssociatedComponents;
            }
		}
    }
}
