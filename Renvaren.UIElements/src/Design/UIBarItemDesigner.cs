/*
 * Design-time support for a bar item component. When a new item is dropped, its Text is seeded
 * from the site name. When the property grid asks for properties, each one for which a shared
 * DesignStyle supplies a value is wrapped in a StyledPropertyDescriptor that carries that value as
 * its default. The DesignStyle and the designer host are each looked up once and then cached on
 * the designer.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Renvaren.UIElements;
using Renvaren.UIElements.Design.UITypeEditor;
using Renvaren.UIElements.Design.Theme;

namespace Renvaren.UIElements.Design
{
	public class UIBarItemDesigner : ComponentDesigner
	{
		private IDesignerHost m_designerHost = null;
		private DesignStyle m_itemStyle;


		public UIBarItemDesigner()
		{
		}

		public override void InitializeNewComponent(IDictionary defaultValues)
		{
            // Without a site there is no generated name to copy, so Text is left untouched.
            ISite site = Component.Site;
            if (site != null)
            {
                PropertyDescriptor descriptor = TypeDescriptor.GetProperties(Component)["Text"];
                // Only a writable, browsable string Text is seeded, so components without such a
                // property go straight to the base initialization.
                if (descriptor != null && descriptor.PropertyType == typeof(string) && !descriptor.IsReadOnly && descriptor.IsBrowsable)
                {
                    descriptor.SetValue(Component, site.Name);
                }
            }
			base.InitializeNewComponent (defaultValues);
		}

		protected override void PostFilterProperties(IDictionary properties)
		{
            // The keys are snapshotted because entries are replaced inside the loop, which would
            // break enumeration over the live key collection.
            object[] keys = new object[properties.Count];
            properties.Keys.CopyTo(keys, 0);
			DesignStyle style = GetOptionItemStyle(this.Component, properties);
			foreach(object property in keys)
			{
				PropertyDescriptor propertyDescriptor = properties[property] as PropertyDescriptor;
				string name = Convert.ToString(property);
				if (propertyDescriptor != null)
				{
					object defaultValue = style[name];
					if (defaultValue != null)
					{
                        DefaultValueAttribute defaultValueAttribute = new DefaultValueAttribute(defaultValue);
						// The original descriptor is kept inside the wrapper and gains a
						// DefaultValueAttribute, so the grid treats the style's value as the
						// property's default.
						properties[property] = new StyledPropertyDescriptor(propertyDescriptor, this.DesignerHost, new Attribute[] { defaultValueAttribute });
					}
				}               
			}                      
			base.PostFilterProperties (properties);
		}

		protected DesignStyle GetOptionItemStyle(object component, IDictionary properties)
		{
            // Built on the first call and reused afterwards, so the style reflects the component
            // and properties passed at that first filtering.
            if (m_itemStyle == null)
            {
                m_itemStyle = new DesignStyle(Component.Site, component, properties);
			}
            return m_itemStyle;
		}

		protected IDesignerHost DesignerHost
		{
			get
			{
                // Resolved lazily through GetService and kept; if no host service is available it
                // stays null and is looked up again on the next access.
                if (m_designerHost == null)
					m_designerHost = (IDesignerHost)GetService(typeof(IDesignerHost));
				return m_designerHost;
			}
		}
	}
}
