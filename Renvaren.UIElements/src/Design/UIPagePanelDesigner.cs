/*
 * Design-time support for a paged panel, treating its document as a row of pages, each as wide as
 * the content rectangle. The designer turns on AllowNewPage and offers a vertical snap line at
 * each page boundary. It also draws the boundary visible at the current scroll. When a component
 * inside the panel is selected, the page that contains it becomes the selected page. The selection
 * handler added in Initialize is removed in Dispose.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.Collections;
using System.Drawing;

namespace Renvaren.UIElements.Design
{
	public class UIPagePanelDesigner : UIPanelDesigner
	{
        public UIPagePanelDesigner()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.SelectionService != null)
                    this.SelectionService.SelectionChanged -= new EventHandler(OnSelectionChanged);
            }
            base.Dispose(disposing);
        }

		public override void Initialize(System.ComponentModel.IComponent component)
		{
			base.Initialize (component);
			if (component != null)
        		ReflectionHelper.SetProperty(component, "AllowNewPage", true);
            if (this.SelectionService != null)
				this.SelectionService.SelectionChanged += new EventHandler(OnSelectionChanged);
		}

        public override SnapLine[] SnapLines
        {
            get
            {
                ArrayList list = new ArrayList(base.SnapLines);
                Rectangle rect = this.ContentRectangle;
                Point pScroll = this.ScrollPosition;
                Size size = this.DocumentSize;
                // The count is the number of inner boundaries. A 900-wide document in a 300-wide
                // view gives 900 / 300 - 1 = 2 lines, at Left + 300 and Left + 600, both shifted
                // left by the horizontal scroll.
                for (int i = size.Width / rect.Width - 1, j = 0; j < i; j++)
                {
                    int pos =  rect.Left + (j + 1) * rect.Width - pScroll.X;
                    list.Add(new SnapLine(SnapLineType.Vertical, pos, SnapLinePriority.Always));
                }
                return (SnapLine[])list.ToArray(typeof(SnapLine));
            }
        }

        protected internal override void OnPaintAdornments(PaintEventArgs pe)
        {
            if (Component != null && Component.Site != null)
            {
                Rectangle rect = ContentRectangle;
                Point pScroll = ScrollPosition;
                // Only the next boundary to the right is drawn. With width 300 and scroll X 450,
                // 450 % 300 = 150 puts it at Right - 150. At a scroll that is an exact multiple of
                // the width, pos equals Right and nothing is drawn.
                int pos = rect.Right - pScroll.X % rect.Width;
                
                if (pos > rect.Left && pos < rect.Right)
                    pe.Graphics.DrawLine(PaddingPen, pos, rect.Top, pos, rect.Bottom);
            }
            base.OnPaintAdornments(pe);
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
            if (this.SelectionService != null && this.DesignerHost != null)
            {
                IComponent component = this.SelectionService.PrimarySelection as IComponent;
                if (component != null)
                {
                    UIElementDesigner designer = this.DesignerHost.GetDesigner(component) as UIElementDesigner;
                    if (designer != null)
                    {
                                                
                        // Walks up the element chain from the selected component. When the parent
                        // reached is this panel, designer holds the panel's direct child, and that
                        // child's position in Children is the page index.
                        for (IComponent parent = designer.ParentElement; parent != null;)
                        {
                            if (parent == this.Component)
                            {
                                int index = this.Children.IndexOf(designer.Component);
                                // If the child reached is not in Children, the selected page stays
                                // unchanged.
                                if (index < 0)
                                    break;
                                this.SelectedPageIndex = index;
                                break;
                            }

                            designer = this.DesignerHost.GetDesigner (parent) as UIElementDesigner;
                            // The walk stops when an ancestor has no UIElementDesigner.
                            parent = (designer == null) ? null : designer.ParentElement;
                        }
                    }
                }
            }
        }

        public int SelectedPageIndex
        {
            get
            {
                return (int)ReflectionHelper.GetProperty(this.Component, "SelectedPageIndex"); ;
            }
            set
            {
                ReflectionHelper.SetProperty(this.Component, "SelectedPageIndex", value);
                // Resyncs the selection glyphs after the page switch, so they match the page now
                // shown.
                if (this.BehaviorService != null)
                    this.BehaviorService.SyncSelection();
            }
        }
    }
}
