/*
 * Design-time support for a button bar whose buttons live in an Items list. A new bar gets three
 * default buttons. Each one is created through the designer host with the item type named by the
 * Items property's collection editor, initialized by its own designer, hidden from the component
 * tray and appended to Items. The bar also reports its items, last first, as its associated
 * components.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Drawing.Design;
using Renvaren.UIElements.Design.UITypeEditor;

namespace Renvaren.UIElements.Design
{
	public class UIBaseButtonBarDesigner : UIControlDesigner
	{
		public UIBaseButtonBarDesigner()
		{
		}

		protected override void AddDefaultData()
		{
			AddEmptyButton();
			AddEmptyButton();
			AddEmptyButton();
		}

		public override ICollection AssociatedComponents
		{
			get
			{
				IList items = this.Items;
				if(items != null)
				{
					object[] components = new object[items.Count];
					for(int index = 0; index < items.Count; ++index)
					{
						// Reverse copy: for Items [A, B, C], index 0 reads items[3 - 0 - 1] = C,
						// which gives [C, B, A].
						components[index] = items[items.Count - index - 1];
					}
					return components;
				}
				// Without an Items list the base set of associated components is used.
				return base.AssociatedComponents;
			}
		}


		public IList Items
		{
			get
			{
				// Read through TypeDescriptor, so any component exposing an "Items" IList works;
				// null when the property is absent.
				PropertyDescriptor property = TypeDescriptor.GetProperties(Component)["Items"];
				if(property != null)
					return (IList)property.GetValue(Component);
				return null;
			}
		}

		private void AddEmptyButton()
		{
			if(Component != null)
			{
				PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(Component);
				if(properties != null)
				{
					PropertyDescriptor property = properties["Items"];
					if(property != null)
					{
						IList items = (property.GetValue(Component) as IList); // Items
						// The item type comes from the property's editor, so buttons are only
						// added when that editor is a UIBarItemCollectionEditor.
						UIBarItemCollectionEditor editor = property.GetEditor(typeof(System.Drawing.Design.UITypeEditor)) as UIBarItemCollectionEditor;
						if (items != null && editor != null)
						{
							Type itemType = editor.ItemType;
                            if (itemType != null)
                            {
                                // CreateComponent sites the new button on the design surface, so
                                // it gets a name and a designer of its own.
                                IComponent component = this.DesignerHost.CreateComponent(itemType);
                                if (DesignerHost != null && component != null)
                                {
                                    IComponentInitializer componentInitializer = DesignerHost.GetDesigner(component) as IComponentInitializer;
                                    if (componentInitializer != null)
                                    {
                                        // Passing null supplies no default values; the button's
                                        // designer applies its own new-component setup.
                                        componentInitializer.InitializeNewComponent(null);
                                    }
                                    // Marks the button as not design-time visible, so it does not
                                    // show up as a separate component in the tray.
                                    TypeDescriptor.AddAttributes(component, new DesignTimeVisibleAttribute(false));
                                    items.Add(component);
                                }
                            }
						}
					}
				}
			}
		}
	}
}
