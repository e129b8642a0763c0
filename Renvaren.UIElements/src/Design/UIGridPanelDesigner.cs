/*
 * Design-time support for a grid panel whose column and row lines are GridLinePosition objects,
 * held in the Columns and Rows lists, each with a Location offset. A new empty panel gets two
 * columns and two rows. Adornment painting draws the lines shifted by the scroll position. An
 * element dropped with a Location is assigned, through the panel's SetGridPosition, to the cell
 * under the drop point. Initialize and Dispose pair a reference on the host's
 * GridLocationExtenderProvider with a ComponentChanged subscription that repaints when Columns or
 * Rows change.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Renvaren.UIElements.Design.UITypeEditor;

namespace Renvaren.UIElements.Design
{
	public class UIGridPanelDesigner : UIPanelDesigner
	{
		public UIGridPanelDesigner()
		{
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				// Undoes what Initialize did: removes the handler and releases the provider
				// reference taken there.
				if(ComponentChangeService != null)
					ComponentChangeService.ComponentChanged -= new ComponentChangedEventHandler(OnComponentChanged);
				if(DesignerHost != null)
					GridLocationExtenderProvider.Release(DesignerHost);
			}
			base.Dispose (disposing);
		}

		public override void Initialize(IComponent component)
		{
			base.Initialize (component);

			// Each designer instance adds one reference, balanced by the single Release in
			// Dispose.
			if(DesignerHost != null)
				GridLocationExtenderProvider.AddRef(DesignerHost);
			if(ComponentChangeService != null)
				ComponentChangeService.ComponentChanged += new ComponentChangedEventHandler(OnComponentChanged);
		}

		public override void InitializeNewComponent(IDictionary defaultValues)
		{
			base.InitializeNewComponent (defaultValues);
			// Only a panel with no lines at all is seeded, so a component that already has grid
			// definitions keeps them.
			if(this.Rows != null && this.Rows.Count == 0 && this.Columns != null && this.Columns.Count == 0)
			{
				CreateEmptyGrid();
			}
		}

		protected internal override void OnPaintAdornments(PaintEventArgs pe)
		{
			if (Component != null && Component.Site != null)
			{
				IList mColumns = Columns;
				IList mRows = Rows;

				if (mColumns != null && mRows != null)
				{
					Point pScroll = this.ScrollPosition;
					Rectangle rect = this.ContentRectangle;
					// Starts at 1, so the first line in each list is never drawn. Lines left of
					// the view are skipped, and the loop stops at the first line past the right
					// edge, which assumes Locations ascend. For Location 120 and scroll X 40, the
					// line is drawn at rect.Left + 80.
					for (int i = 1; i < mColumns.Count; ++i)
					{
						int pos = (int)ReflectionHelper.GetProperty(mColumns[i], "Location") - pScroll.X;
						if(pos < 0)
							continue;
						if (pos > rect.Width)
							break;
						pe.Graphics.DrawLine(this.PaddingPen, rect.Left + pos, rect.Top, rect.Left + pos, rect.Bottom);
					}

					for (int i = 1; i < mRows.Count; ++i)
					{
						int pos = (int)ReflectionHelper.GetProperty(mRows[i], "Location") - pScroll.Y;
						if (pos < 0)
							continue;
						if (pos > rect.Height)
							break;
						pe.Graphics.DrawLine(this.PaddingPen, rect.Left, rect.Top + pos, rect.Right, rect.Top + pos);
					}
				}	
			}

			base.OnPaintAdornments(pe);
		}

		public override void AddElement(IComponent newChild, System.Collections.IDictionary defaultValues, bool applyDefaults)
		{
			bool isLocationSet = defaultValues != null && defaultValues.Contains("Location");
			if(applyDefaults)
			{
				// The child is placed into a cell only when defaults are applied and a drop
				// location is supplied; otherwise only the base placement applies.
				if(isLocationSet)
				{
					Point pos = (Point)defaultValues["Location"];
					Point index = GetGridLocation(pos);
					// UIElement is found by name in the assembly that defines the Columns
					// collection. SetGridPosition is then called by reflection with the child and
					// the column and row indices.
					Type uielementType = this.Columns.GetType().Assembly.GetType("Renvaren.UIElements.UIElement");
					ReflectionHelper.InvokeMethod(this.Component, "SetGridPosition", new Type[]{uielementType, typeof(int), typeof(int)}, new object[]{newChild, index.X, index.Y});
				}
			}
			base.AddElement (newChild, defaultValues, applyDefaults);
		}

		private void CreateEmptyGrid()
		{
			if (Component != null)
			{
				Type lineType = this.Columns.GetType().Assembly.GetType("Renvaren.UIElements.GridLinePosition");
				if(lineType != null)
				{
					// Each line is created through TypeDescriptor with the designer host as the
					// service provider, using the parameterless constructor.
					object value = TypeDescriptor.CreateInstance(this.DesignerHost, lineType, new Type[]{}, new object[]{});
					this.Columns.Add(value);
					value = TypeDescriptor.CreateInstance(this.DesignerHost, lineType, new Type[]{}, new object[]{});
					this.Columns.Add(value);
					value = TypeDescriptor.CreateInstance(this.DesignerHost, lineType, new Type[]{}, new object[]{});
					this.Rows.Add(value);
					value = TypeDescriptor.CreateInstance(this.DesignerHost, lineType, new Type[]{}, new object[]{});
					this.Rows.Add(value);
				}
			}
		}

		private Point GetGridLocation(Point location)
		{
			Point result = Point.Empty;
			if (Component != null && Component.Site != null)
			{
				IList mColumns = Columns;
				IList mRows = Rows;
				if(mColumns != null && mRows != null)
				{
					// The result is the last index from 1 whose line Location does not exceed the
					// point. With column Locations 0, 100, 200 and X = 150, i = 1 sets X = 1 and i
					// = 2 breaks, so the column is 1. A point before every line after the first
					// stays at 0. Locations are compared without any scroll adjustment.
					for (int i = 1; i < mColumns.Count; ++i)
					{
						int val = (int)ReflectionHelper.GetProperty(mColumns[i], "Location");
						if(val > location.X)
							break;
						result.X = i;
					}
                    for (int i = 1; i < mRows.Count; ++i)
					{
						int val = (int)ReflectionHelper.GetProperty(mRows[i], "Location");
						if(val > location.Y)
							break;
						result.Y = i;
					}

				}
			}
			return result;
		}

		private void OnComponentChanged(object sender, ComponentChangedEventArgs e)
		{
			// Only changes to this panel's own Columns or Rows trigger a repaint of the grid
			// lines.
			if(e.Component == this.Component && e.Member != null)
			{
				if(e.Member.Name == "Columns" || e.Member.Name == "Rows")
				{
					Invalidate();
				}
			}
		}

        public IList Columns
		{
			get
			{
				// Read through TypeDescriptor; null if the component has no such property.
				PropertyDescriptor property = TypeDescriptor.GetProperties(Component)["Columns"];
				if(property != null)
					return (IList)property.GetValue(Component);
				return null;
			}
		}

        public IList Rows
		{
			get
			{
				PropertyDescriptor property = TypeDescriptor.GetProperties(Component)["Rows"];
				if(property != null)
					return (IList)property.GetValue(Component);
				return null;
			}
		}
	}
}
