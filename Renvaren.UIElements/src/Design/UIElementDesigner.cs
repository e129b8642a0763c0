using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design.Behavior;

namespace Renvaren.UIElements.Design
{
	/// <summary>
	/// Designer of an element: reaches the design services, places the element through the
	/// designer of its parent (which may stack templates) and paints design-time adornments.
	/// </summary>
	public class UIElementDesigner : ComponentDesigner
	{
		public enum ConvertTemplateBoundsType
		{
			ContainerBoundsToDesignPosition,
		}

		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			if (ComponentChangeService != null)
				ComponentChangeService.ComponentChanged += new ComponentChangedEventHandler(OnElementChanged);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (ComponentChangeService != null)
					ComponentChangeService.ComponentChanged -= new ComponentChangedEventHandler(OnElementChanged);
				if (m_paddingPen != null)
					m_paddingPen.Dispose();
			}
			base.Dispose(disposing);
		}

		private UIElement Element
		{
			get { return Component as UIElement; }
		}

		/// <summary>The designer of the parent element, which owns this element's template slot.</summary>
		private UIElementDesigner ParentDesigner
		{
			get { return ParentElement == null || DesignerHost == null ? null : DesignerHost.GetDesigner(ParentElement) as UIElementDesigner; }
		}

		private void OnElementChanged(object sender, ComponentChangedEventArgs e)
		{
			if (e.Component == Component && e.Member != null && (e.Member.Name == "Layout" || e.Member.Name == "Size" || e.Member.Name == "AutoSize" || e.Member.Name == "Padding"))
				OnLayoutChanged(sender, e);
		}

		protected virtual void OnLayoutChanged(object sender, EventArgs e)
		{
			Invalidate();
		}

		#region Template support
		/// <summary>The parent's designer filters the properties of the element it holds as a template.</summary>
		protected override void PreFilterProperties(IDictionary properties)
		{
			base.PreFilterProperties(properties);
			UIElementDesigner parent = ParentDesigner;
			if (parent != null)
				parent.PreFilterTemplateProperties(this, properties);
		}

		/// <summary>Returns true when elementDesigner is a template of this element and was filtered.</summary>
		protected virtual bool PreFilterTemplateProperties(UIElementDesigner elementDesigner, IDictionary properties)
		{
			return false;
		}

		protected virtual void UpdateTemplateLayout(UIElementDesigner templateDesigner)
		{
		}

		protected virtual Rectangle ConvertTemplateBounds(UIElementDesigner templateDesigner, Rectangle bounds, ConvertTemplateBoundsType type)
		{
			return bounds;
		}
		#endregion

		#region Element
		public IComponent ParentElement
		{
			get { return Element == null ? null : Element.Parent; }
		}

		public ElementLayout ComponentLayout
		{
			get { return Element.Layout; }
			set { TypeDescriptor.GetProperties(Component)["Layout"].SetValue(Component, value); }
		}

		/// <summary>The element's bounds in its parent's content area, as the parent's designer places it.</summary>
		public Rectangle Bounds
		{
			get
			{
				Rectangle r = Element.Bounds;
				if (Element.Parent == null)
					return r;
				Point content = Element.Parent.ContentRectangle.Location;
				r.Offset(-content.X, -content.Y);
				UIElementDesigner parent = ParentDesigner;
				return parent == null ? r : parent.ConvertTemplateBounds(this, r, ConvertTemplateBoundsType.ContainerBoundsToDesignPosition);
			}
		}

		/// <summary>Bounds in the client coordinates of the host control, where a scrolled parent paints it; a template keeps its design position.</summary>
		public Rectangle BoundsInContainer
		{
			get
			{
				Rectangle r = Bounds;
				UIControl parent = Element.Parent;
				if (parent != null)
				{
					r.Offset(parent.HostLocation);
					r.Offset(parent.ContentRectangle.Location);
					UIScrollView view = parent as UIScrollView;
					if (view != null && !Element.IsTemplate)
						r.Offset(-view.ScrollPosition.X, -view.ScrollPosition.Y);
				}
				return r;
			}
		}

		public Control ElementContainer
		{
			get { return Element == null ? null : Element.Host; }
		}

		/// <summary>The content area in the client coordinates of the host control.</summary>
		protected Rectangle ContentRectangle
		{
			get
			{
				Rectangle r = Element.ContentRectangle;
				r.Offset(BoundsInContainer.Location);
				return r;
			}
		}

		protected Point ScrollPosition
		{
			get
			{
				UIScrollView view = Component as UIScrollView;
				return view != null ? view.ScrollPosition : Point.Empty;
			}
		}

		protected Size DocumentSize
		{
			get
			{
				UIScrollView view = Component as UIScrollView;
				return view != null ? view.ContentSize : ContentRectangle.Size;
			}
		}

		protected Color BackColor
		{
			get
			{
				UIControl control = Component as UIControl;
				return control != null ? control.BackColor : Color.Empty;
			}
		}

		protected IList Children
		{
			get
			{
				UIControl control = Component as UIControl;
				return control != null ? control.m_elements : null;
			}
		}

		public void Invalidate()
		{
			if (Element != null)
				Element.Invalidate();
		}
		#endregion

		#region Services
		protected IDesignerHost DesignerHost
		{
			get { return (IDesignerHost)GetService(typeof(IDesignerHost)); }
		}

		protected ISelectionService SelectionService
		{
			get { return (ISelectionService)GetService(typeof(ISelectionService)); }
		}

		protected IComponentChangeService ComponentChangeService
		{
			get { return (IComponentChangeService)GetService(typeof(IComponentChangeService)); }
		}

		protected BehaviorService BehaviorService
		{
			get { return (BehaviorService)GetService(typeof(BehaviorService)); }
		}
		#endregion

		#region Painting
		private Pen m_paddingPen;
		protected Pen PaddingPen
		{
			get
			{
				if (m_paddingPen == null)
				{
					m_paddingPen = new Pen(Color.Gray);
					m_paddingPen.DashStyle = DashStyle.Dash;
				}
				return m_paddingPen;
			}
		}

		/// <summary>Paints design-time marks over the element; pe is in the host's client coordinates.</summary>
		protected internal virtual void OnPaintAdornments(PaintEventArgs pe)
		{
		}

		/// <summary>Paints what the element shows only at design time, after the element itself.</summary>
		internal virtual void OnPaintElement(object sender, PaintEventArgs e, Rectangle rect)
		{
		}
		#endregion
	}

	public class UIControlDesigner : UIElementDesigner
	{
		public override void InitializeNewComponent(IDictionary defaultValues)
		{
			base.InitializeNewComponent(defaultValues);
			AddDefaultData();
		}

		/// <summary>Fills a newly dropped control with its starting content.</summary>
		protected virtual void AddDefaultData()
		{
		}
	}

	public class UIPanelDesigner : UIControlDesigner
	{
		/// <summary>The edges of the content area.</summary>
		public virtual SnapLine[] SnapLines
		{
			get
			{
				Rectangle r = ContentRectangle;
				return new SnapLine[] { new SnapLine(SnapLineType.Left, r.Left), new SnapLine(SnapLineType.Top, r.Top),
					new SnapLine(SnapLineType.Right, r.Right), new SnapLine(SnapLineType.Bottom, r.Bottom) };
			}
		}

		/// <summary>Makes newChild an element of the panel.</summary>
		public virtual void AddElement(IComponent newChild, IDictionary defaultValues, bool applyDefaults)
		{
			UIControl panel = Component as UIControl;
			UIElement child = newChild as UIElement;
			if (panel != null && child != null)
				panel.AddElement(child);
		}

		/// <summary>A panel outlines its content area, which shows nothing of its own.</summary>
		protected internal override void OnPaintAdornments(PaintEventArgs pe)
		{
			Rectangle r = ContentRectangle;
			pe.Graphics.DrawRectangle(PaddingPen, r.X, r.Y, r.Width - 1, r.Height - 1);
			base.OnPaintAdornments(pe);
		}
	}

	public class UIScrollViewDesigner : UIPanelDesigner
	{
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			UIScrollView view = component as UIScrollView;
			if (view != null)
				view.ScrollerChanged += new EventHandler(OnScrollerChanged);
		}

		protected override void Dispose(bool disposing)
		{
			UIScrollView view = Component as UIScrollView;
			if (disposing && view != null)
				view.ScrollerChanged -= new EventHandler(OnScrollerChanged);
			base.Dispose(disposing);
		}

		private void OnScrollerChanged(object sender, EventArgs e)
		{
			OnScrollerChanged(e);
		}

		/// <summary>The scroll position changed.</summary>
		protected virtual void OnScrollerChanged(EventArgs e)
		{
		}
	}
}
