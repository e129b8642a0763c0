/*
 * Seeds a newly dropped option-view control with one section holding a label, a check box and a
 * switch button, and tells the designer which sections the control owns. InitializeNewComponent
 * runs the base setup and then AddDefaultOptionItems. That method reaches the Sections and Items
 * lists only through TypeDescriptor properties and finds the item types by their full names, so a
 * missing property, list or type quietly stops the seeding. Every object it creates goes through
 * CreateOption, which makes it a component of the designer host and runs that component's own
 * designer initializer. AssociatedComponents reads the same Sections list through the Sections
 * property and returns it in reverse order.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using Renvaren.UIElements.Controls;

namespace Renvaren.UIElements.Controls.Design
{
    /// <summary>
    /// Class alows designing of UIOptionViewControl on forms.
    /// </summary>
    public class UIOptionViewControlDesigner : UIElementControlDesigner
    {
        /// <summary>
        /// Ctor
        /// </summary>
        public UIOptionViewControlDesigner()
        {
        }

        /// <summary>
        /// Initializes the component.
        /// </summary>
        /// <param name="defaultValues"></param>
        public override void InitializeNewComponent(IDictionary defaultValues)
        {
            // Base setup runs first so the component is fully initialized before default sections
            // are added to it.
            base.InitializeNewComponent(defaultValues);
            if (this.Component != null)
            {
                this.AddDefaultOptionItems();
            }
        }

        /// <summary>
        /// Adds the default items.
        /// </summary>
        protected virtual void AddDefaultOptionItems()
        {
            // Each lookup below returns early when a piece is missing; whatever was added before
            // stays, so a failure after the section is added leaves an empty section in place.
            PropertyDescriptorCollection objPDs = TypeDescriptor.GetProperties(this.Component);
            if (objPDs == null)
            {
                return;
            }
            // Section
            PropertyDescriptor objPD = objPDs["Sections"];
            if (objPD == null)
            {
                return;
            }
            IList objSections = objPD.GetValue(this.Component) as IList;
            if (objSections == null)
            {
                return;
            }

            // The type is resolved by full name in the assembly that declares the Sections
            // property type; GetType returns null when that assembly has no such type, which ends
            // the seeding.
            Type sectionType = objPD.PropertyType.Assembly.GetType("Renvaren.UIElements.OptionSection");
            if (sectionType == null)
            {
                return;
            }

            object objSection = this.CreateOption(sectionType);
            if (objSection == null)
            {
                return;
            }
            // The section joins Sections before its items are created, so the items are added to a
            // section the control already holds.
            objSections.Add(objSection);

            // From here, properties are read from the new section instead of the control.
            objPDs = TypeDescriptor.GetProperties(objSection);
            if (objPDs == null)
            {
                return;
            }
            // Items
            objPD = objPDs["Items"];
            if (objPD == null)
            {
                return;
            }
            IList objOptions = objPD.GetValue(objSection) as IList;
            if (objOptions == null)
            {
                return;
            }

            // Label
            Type labelType = objPD.PropertyType.Assembly.GetType("Renvaren.UIElements.OptionLabel");
            // The item types are looked up in the assembly of the Items property type, because
            // objPD now refers to Items; each item is checked on its own, so a missing type skips
            // only that item.
            if (labelType != null)
            {
                object objOption = this.CreateOption(labelType);
                if (objOption != null)
                {
                    objOptions.Add(objOption);
                }
            }

            // Check box
            Type checkBoxType = objPD.PropertyType.Assembly.GetType("Renvaren.UIElements.OptionCheckBox");
            if (checkBoxType != null)
            {
                object objOption = this.CreateOption(checkBoxType);
                if (objOption != null)
                {
                    objOptions.Add(objOption);
                }
            }

            // Switch button
            Type switchType = objPD.PropertyType.Assembly.GetType("Renvaren.UIElements.OptionSwitchButton");
            if (switchType != null)
            {
                object objOption = this.CreateOption(switchType);
                if (objOption != null)
                {
                    objOptions.Add(objOption);
                }
            }
        }

        /// <summary>
		/// Gets an System.Collections.ICollection holding components this 
		/// designer's component manages.
		/// </summary>
		public override ICollection AssociatedComponents
		{
			get 
			{
                IList col = this.Sections;
                if (col != null)
                {
                    // A new array is built so the order can be reversed without changing Sections
                    // itself; with sections A, B, C the result is C, B, A.
                    object[] ret = new object[col.Count];
                    for (int i = 0; i < col.Count; i++)
                    {
                        ret[i] = col[col.Count - i - 1]; // fake the designer to use reverse collection
                    }
                    return ret;
                }
                // When the control has no Sections property, or its value is not an IList, the
                // base designer's components are used.
                return base.AssociatedComponents;
            }
		}

        /// <summary>
        /// Gets components Sections.
        /// </summary>
        public IList Sections
        {
            get
            {
                // Section
                PropertyDescriptor objPD = TypeDescriptor.GetProperties(Component)["Sections"];
                // The descriptor is looked up on every call, so the result reflects the control's
                // current list; a value that is not an IList yields null through the as cast.
                if (objPD != null)
                {
                    return objPD.GetValue(Component) as IList;
                }
                return null;
            }
        }

        /// <summary>
        /// Called to create the option object.
        /// </summary>
        /// <returns></returns>
        private IComponent CreateOption(Type type)
        {
            // CreateComponent makes the object through the designer host, so it belongs to the
            // design document like any dropped component.
            IComponent objOption = this.DesignerHost.CreateComponent(type);
            IComponentInitializer objInitializer = this.DesignerHost.GetDesigner(objOption) as IComponentInitializer;
            if (objInitializer != null)
            {
                // Null default values are passed, so the child's designer applies its own
                // defaults.
                objInitializer.InitializeNewComponent(null);
            }
            return objOption;
        }
    }
}
