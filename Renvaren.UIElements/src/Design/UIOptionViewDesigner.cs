/*
 * Design-time support for an option view whose content is held in a Sections list. A newly created
 * view gets one OptionSection added to Sections. That section's Items list then receives an
 * OptionLabel, an OptionCheckBox and an OptionSwitchButton, each created through the designer host
 * and initialized by its own designer. The option types are found by name in the assembly that
 * defines the relevant property's type. A missing property, list or section type ends the setup at
 * that point without error. Sections are also reported, last first, among the associated
 * components.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using Renvaren.UIElements.Design.UITypeEditor;


namespace Renvaren.UIElements.Design
{
	public class UIOptionViewDesigner : UIScrollViewDesigner
	{
		public UIOptionViewDesigner()
		{
		}

		public override void InitializeNewComponent(IDictionary defaultValues)
		{
			base.InitializeNewComponent (defaultValues);
			if (this.Component != null)
			{
				AddDefaultOptionItems();
			}
		}

		protected virtual void AddDefaultOptionItems()
		{
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(this.Component);
			if (properties == null)
				return;
			PropertyDescriptor sections = properties["Sections"];
			if (sections == null)
				return;
			IList list = sections.GetValue(this.Component) as IList;
			if (list == null)
				return;
			// Resolved by name from the assembly of the Sections property type.
			Type optionSectionType = sections.PropertyType.Assembly.GetType("Renvaren.UIElements.OptionSection");
			if(optionSectionType == null)
				return;
			object option = CreateOption(optionSectionType);
			if(option == null)
				return;
			list.Add(option);
			properties = TypeDescriptor.GetProperties(option);
			if (properties == null)
				return;
			PropertyDescriptor items = properties["Items"];
			if (items == null)
				return;
			list = items.GetValue(option) as IList;
			if (list == null)
				return;

			Type optionLabelType = items.PropertyType.Assembly.GetType("Renvaren.UIElements.OptionLabel");
			// Each item type is optional: one that cannot be found is skipped, and the remaining
			// ones are still added.
			if( optionLabelType != null)
			{
				IComponent optionLabel = CreateOption(optionLabelType);
				if (optionLabel != null)
					list.Add(optionLabel);
			}

			Type optionCheckBoxType = items.PropertyType.Assembly.GetType("Renvaren.UIElements.OptionCheckBox");
			if( optionCheckBoxType != null)
			{
				IComponent optionCheckBox = CreateOption(optionCheckBoxType);
				if (optionCheckBox != null)
					list.Add(optionCheckBox);
			}

			Type optionSwitchType = items.PropertyType.Assembly.GetType("Renvaren.UIElements.OptionSwitchButton");
			if( optionSwitchType != null )
			{
				IComponent optionSwitch = CreateOption(optionSwitchType);
				if (optionSwitch != null)
					list.Add(optionSwitch);
			}
		}

        public override ICollection AssociatedComponents
        {
            get
            {
                IList sections = this.Sections;
                if (sections != null)
                {
                    // Base components come first, then the sections in reverse, so Sections [S1,
                    // S2] yields the base entries followed by S2, S1.
                    ArrayList components = new ArrayList(base.AssociatedComponents);
                    for (int index = 0; index < sections.Count; ++index)
                    {
                        components.Add(sections[sections.Count - index - 1]);
                    }
                    return components.ToArray();
                }
                return base.AssociatedComponents;
            }
        }


		public IList Sections
		{
			get
			{
				// Null when the value read is not an IList.
				return ReflectionHelper.GetProperty(this.Component, "Sections") as IList;
			}
		}

		private IComponent CreateOption(Type type)
		{
			// Creating through the host sites the item, so it gets a name and a designer. That
			// designer, when it implements IComponentInitializer, applies its new-component setup.
			IComponent uiElement = this.DesignerHost.CreateComponent(type);
			IComponentInitializer componentInitializer = DesignerHost.GetDesigner(uiElement) as IComponentInitializer;
			if (componentInitializer != null)
			{
				componentInitializer.InitializeNewComponent(null);
			}
			return uiElement;
		}
	}
}
