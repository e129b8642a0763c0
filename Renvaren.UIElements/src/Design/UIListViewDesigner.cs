/*
 * Design-time support for a list view with up to three data templates: DataTemplate,
 * AlternateDataTemplate and SelectedDataTemplate. In the property grid the template properties are
 * replaced by properties of this designer. These read and write the component by reflection and
 * pin each assigned template to top alignment with no top margin. Templates are painted inside the
 * list, stacked in that order, each offset by the heights of those before it and outlined with a
 * dashed pen. Layout and scroll changes make each template recompute itself, and a
 * ComponentChanged handler repaints the list whenever one of its descendants changes.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using Renvaren.UIElements.Design.UITypeEditor;

namespace Renvaren.UIElements.Design
{
	public class UIListViewDesigner : UIScrollViewDesigner
	{
		public UIListViewDesigner()
		{
		}

		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			if(this.ComponentChangeService != null)
				this.ComponentChangeService.ComponentChanged += new ComponentChangedEventHandler(OnComponentChanged);
		}

		protected override void Dispose(bool disposing)
		{
			// Unhooks the handler added in Initialize and releases the cached border pen.
			if(disposing && this.ComponentChangeService != null)
				this.ComponentChangeService.ComponentChanged -= new ComponentChangedEventHandler(OnComponentChanged);
			if(disposing && m_borderPen != null)
				m_borderPen.Dispose();
			base.Dispose(disposing);
		}

		#region Properties
		protected override void PreFilterProperties(IDictionary properties)
		{
			base.PreFilterProperties(properties);
			// Each template entry becomes a descriptor declared on this designer type. The grid
			// therefore edits the designer's own property of the same name, with its converter,
			// category and default, instead of the component's.
			PreFilterDataTemplateProperty(properties, "DataTemplate");
			PreFilterDataTemplateProperty(properties, "SelectedDataTemplate");
			PreFilterDataTemplateProperty(properties, "AlternateDataTemplate");
		}

		private void PreFilterDataTemplateProperty(IDictionary properties, string dataTemplateProperty)
		{
			properties[dataTemplateProperty] = TypeDescriptor.CreateProperty(typeof(UIListViewDesigner), dataTemplateProperty, typeof(IComponent), new Attribute[]{});
		}

        /// <summary>
        /// For the designer of one of this list's templates, AutoSize and VerticalAlignment are
        /// removed from its grid. Returns true when either the base or this override has filtered
        /// the properties.
        /// </summary>
        protected override bool PreFilterTemplateProperties(UIElementDesigner elementDesigner, IDictionary properties)
        {
            if (base.PreFilterTemplateProperties(elementDesigner, properties))
                return true;

            if (elementDesigner != null && elementDesigner.Component != null && this.AssociatedTemplates.Contains(elementDesigner.Component))
            {
                properties.Remove("AutoSize");
                properties.Remove("VerticalAlignment");
                return true;
            }

            return false;
        }

		protected override void UpdateTemplateLayout(UIElementDesigner templateDesigner)
		{
			if(templateDesigner != null && templateDesigner.Component != null && this.AssociatedTemplates.Contains(templateDesigner.Component))
			{
				// Keeps horizontal alignment, size and the other margins, but forces top alignment
				// and a zero top margin.
				ElementLayout layout = templateDesigner.ComponentLayout;
				Thickness thickness = layout.Margin;
				thickness.Top = 0;
				layout = new ElementLayout(layout.HorizontalAlignment, VAlignment.Top, thickness, layout.Size);
				templateDesigner.ComponentLayout = layout;
			}
		}
        protected override Rectangle ConvertTemplateBounds(UIElementDesigner templateDesigner, Rectangle bounds, UIElementDesigner.ConvertTemplateBoundsType type)
		{
			bounds = base.ConvertTemplateBounds (templateDesigner, bounds, type);
            IList templates = this.AssociatedTemplates;
            if (templateDesigner != null && templateDesigner.Component != null && templates.Contains(templateDesigner.Component))
			{
				// Sums the heights of the templates that come before this one in
				// AssociatedTemplates order. With DataTemplate 30 high and AlternateDataTemplate
				// 20 high, the selected template gets paddingTop = 50.
				int paddingTop = 0;
				foreach(object component in templates)
				{
					if(component == templateDesigner.Component)
						break;
					if (component is IComponent)
					{
						IComponent item = (IComponent)component;
						Rectangle itemBounds = (Rectangle)ReflectionHelper.GetProperty(item, "Bounds");
						paddingTop += itemBounds.Height;
					}
				}

                // Shifts down by that sum when converting container bounds to a design position
                // and up by it in the other direction, so the two conversions cancel out.
                bounds.Offset(0, type == UIElementDesigner.ConvertTemplateBoundsType.ContainerBoundsToDesignPosition ? paddingTop : -paddingTop);
			}
			return bounds;
		}

		[DefaultValue(null)]
		[Category("Templates")]
		[TypeConverter(typeof(DataTemplateConverter))]
		public IComponent DataTemplate
		{
			get		
			{
				// Only a template sited in design mode is exposed; any other value reads as null.
				IComponent result = ReflectionHelper.GetProperty(this.Component, "DataTemplate") as IComponent;
				if (result != null && result.Site != null && result.Site.DesignMode)
					return result;
				return null;
			}	
			set		
			{
				// The old template is read before the new one is stored, so a replaced template
				// can be re-parented to this list's ParentElement afterwards.
				IComponent template = this.DataTemplate;
				ReflectionHelper.SetProperty(this.Component, "DataTemplate", value);
				// Pins the new template's vertical layout through UpdateTemplateLayout; null is
				// ignored.
				ApplyTemplateLayout(value);
				if (template != null && template != value)
					ReflectionHelper.SetProperty(template, "Parent", this.ParentElement);
			}
		}

		[DefaultValue(null)]
		[Category("Templates")]
		[TypeConverter(typeof(DataTemplateConverter))]
		public IComponent AlternateDataTemplate
		{
			get	
			{
				IComponent result = ReflectionHelper.GetProperty(this.Component, "AlternateDataTemplate") as IComponent;
				if (result != null && result.Site != null && result.Site.DesignMode)
					return result;
				return null;
			}	
			set		
			{
				// Follows the same read-store-layout-reparent order as DataTemplate.
				IComponent template = this.AlternateDataTemplate;
				ReflectionHelper.SetProperty(this.Component, "AlternateDataTemplate", value);
				ApplyTemplateLayout(value);
				if (template != null && template != value)
					ReflectionHelper.SetProperty(template, "Parent", this.ParentElement);
			}
		}

		[Category("Templates")]
		[DefaultValue(null)]
		[TypeConverter(typeof(DataTemplateConverter))]
		public IComponent SelectedDataTemplate
		{
			get	
			{
				IComponent result = ReflectionHelper.GetProperty(this.Component, "SelectedDataTemplate") as IComponent;
				if (result != null && result.Site != null && result.Site.DesignMode)
					return result;
				return null;
			}
			set
			{
				// Follows the same read-store-layout-reparent order as DataTemplate.
				IComponent template = this.SelectedDataTemplate;
				ReflectionHelper.SetProperty(this.Component, "SelectedDataTemplate", value);
				ApplyTemplateLayout(value);
				if (template != null && template != value)
					ReflectionHelper.SetProperty(template, "Parent", this.ParentElement);
			}
		}
		#endregion

		private void OnComponentChanged(object sender, ComponentChangedEventArgs e)
		{
			// Walks up Parent links starting from the changed component's parent. If the walk
			// reaches this list, the list's area in its container is invalidated, so an edit
			// inside a template or any other descendant repaints it. A change to the list itself
			// is not matched, because the walk starts one level up.
			IComponent component = e.Component as IComponent;
			while(component != null)
			{
				component = ReflectionHelper.GetProperty(component, "Parent") as IComponent;
				if(component == this.Component && this.ElementContainer != null)
				{
					this.ElementContainer.Invalidate(this.BoundsInContainer);
					return;
				}
			}
		}

		internal override void OnPaintElement(object sender, PaintEventArgs e, Rectangle rect)
		{
			ICollection templates = this.AssociatedTemplates;
			foreach(object template in templates)
			{
				IComponent component = template as IComponent;
				if(component != null)
				{
					// Each template is painted through its own designer before the list's own
					// content.
					UIElementDesigner designer = this.DesignerHost.GetDesigner(component) as UIElementDesigner;
					if(designer != null)
					{
						Utils.DrawElement(designer, e, Rectangle.Empty);
					}
				}
			}

			base.OnPaintElement (sender, e, rect);
		}

		protected internal override void OnPaintAdornments(PaintEventArgs pe) 
		{
			Rectangle rect = ContentRectangle;
			ICollection templates = this.AssociatedTemplates;
			foreach(object template in templates)
			{
				IComponent component = template as IComponent;
				if(component != null)
				{
					UIElementDesigner designer = this.DesignerHost.GetDesigner(component) as UIElementDesigner;
					// Templates whose designer is a UIPanelDesigner get no dashed outline.
					if(designer != null && !(designer is UIPanelDesigner))
					{
						Rectangle borderRect = designer.Bounds;
						borderRect.Offset(rect.Location);
						// DrawRectangle covers one pixel beyond width and height, so both are
						// reduced to keep the outline inside the template's bounds.
						borderRect.Width--;
						borderRect.Height--;
						pe.Graphics.DrawRectangle(this.BorderPen, borderRect);
					}
				}
			}

			base.OnPaintAdornments(pe);
		}

		protected override void OnLayoutChanged(object sender, EventArgs e)
		{
			ICollection templates = this.AssociatedTemplates;
			foreach (object template in templates)
			{
				// Each template's bounds are recomputed by reflection after a layout change.
				ReflectionHelper.InvokeMethod(template, "RecalculateBounds", new Type[]{}, new object[]{});
			}

			base.OnLayoutChanged (sender, e);
		}

		protected override void OnScrollerChanged(EventArgs e)
		{
			IList templates = this.AssociatedTemplates;
			foreach (object template in templates)
			{
				// Each template's layout is recomputed; the list is then invalidated so the
				// templates redraw at the new scroll position.
				ReflectionHelper.InvokeMethod(template, "RecalculateLayout", null);
			}
			Invalidate();
			base.OnScrollerChanged(e);
		}

		public override ICollection AssociatedComponents
		{
			get	
			{
				// The base components come first, followed by the templates in AssociatedTemplates
				// order.
				ArrayList list = new ArrayList(base.AssociatedComponents);
				list.AddRange(this.AssociatedTemplates);
				return list.ToArray();
			}		
		}

		#region AssociatedTemplates 
		protected virtual IList AssociatedTemplates
		{
			get
			{
				// The Data, Alternate, Selected order fixes the stacking used by
				// ConvertTemplateBounds. Templates without a UIElementDesigner are left out.
				ArrayList templates = new ArrayList(3);
				this.AddTemplate(templates, this.DataTemplate);
				this.AddTemplate(templates, this.AlternateDataTemplate);
				this.AddTemplate(templates, this.SelectedDataTemplate);
				return templates;
			}
		}
		#endregion

		private Pen m_borderPen;
		protected virtual Pen BorderPen
		{
			get
			{
				// The color is lightened on dark backgrounds (brightness below 0.5) and darkened
				// on light ones. It is recomputed on every access so it follows BackColor.
				Color color = (this.BackColor.GetBrightness() < 0.5) ? ControlPaint.Light(this.BackColor) : ControlPaint.Dark(this.BackColor);
				// The pen is created once as dashed and reused; later accesses only update its
				// color.
				if(m_borderPen == null)
				{
					m_borderPen = new Pen(color);
					m_borderPen.DashStyle = DashStyle.Dash;
				}
				else
					m_borderPen.Color = color;

				return m_borderPen; 
			}
		}

		private void AddTemplate(ArrayList list, IComponent template)
		{
			if(template != null)
			{
				UIElementDesigner designer = this.DesignerHost.GetDesigner(template) as UIElementDesigner;
				if(designer != null)
					list.Add(template);
			}
		}

		private void ApplyTemplateLayout(IComponent template)
		{
			if(template == null)
				return;
			// A template whose designer is not a UIElementDesigner keeps its layout.
			UIElementDesigner designer = this.DesignerHost.GetDesigner(template) as UIElementDesigner;
			if(designer != null)
				UpdateTemplateLayout(designer);
		}

	}
}
