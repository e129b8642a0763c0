using Renvaren.Controls;
using Renvaren.UIElements.Themes;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Renvaren.UIElements
{
	/// <summary>
	/// A control that displays a list of colors.
	/// </summary>
    public class UIColorList : UIListView
    {
        /// <summary>
        /// Gets or sets the currently selected color object.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual ColorObject SelectedColorObject
		{
			get
			{
				return m_colorInterface.GetSelectedColorObject(this.BindingManager);
			}
			set
			{
				this.SelectColor(value.Color, true, 0);
			}
		}

        /// <summary>
        /// Gets or sets the currently selected color.
        /// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual Color SelectedColor
		{
			get
			{
				return m_colorInterface.GetSelectedColor(this.BindingManager);
			}
			set
			{
				this.SelectColor(value, true, 0);
			}
        }

        /// <summary>
        /// Gets the name of the currently selected color.
        /// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SelectedColorName
		{
			get
			{
				ColorObject c = this.SelectedColorObject;
				if (c.ColorName != null)
						return c.ColorName;
				return string.Empty;
			}
        }

        /// <summary>
        /// Selects the given color; if the given color is not found, the color with the smallest distance is selected.
        /// </summary>
        /// <param name="value">Desired color.</param>
        /// <param name="ensureVisible">Whether the selected color should be made visible.</param>
        /// <param name="animationDelay">Delay of the scrolling animation.</param>
		public void SelectColor(Color value, bool ensureVisible, int animationDelay)
		{
			m_colorInterface.SelectColor(this.BindingManager, value, ensureVisible, animationDelay);
        }

        /// <summary>
        /// Converts the given color to a color object.
        /// </summary>
        public ColorObject ColorToObject(Color value)
        {
            return m_colorInterface.ColorToObject(this.BindingManager, value);
        }

		/// <summary>
		/// Gets or sets the size of the color box.
		/// </summary>
		[XmlAttribute, Category("Appearance")]
        public Size ColorBoxSize
        {
            get { return m_colorInterface.ColorBoxSize; }
            set
            {
                m_colorInterface.ColorBoxSize = value;
            }
        }

		/// <summary>
		/// Shall be serialized.
		/// </summary>
		/// <returns></returns>
        protected virtual bool ShouldSerializeColorBoxSize()
        {
            // The default compared here must match the value ResetColorBoxSize restores, or the
            // designer will serialize a reset size.
            return m_colorInterface.ColorBoxSize != Constants.DPIScaleSize(ColorInterface.DefaultColorBoxSize.Width, ColorInterface.DefaultColorBoxSize.Height);
        }

		/// <summary>
		/// Resets the color box size to its default value.
		/// </summary>
        public virtual void ResetColorBoxSize()
        {
            this.ColorBoxSize = Constants.DPIScaleSize(ColorInterface.DefaultColorBoxSize.Width, ColorInterface.DefaultColorBoxSize.Height);
        }

		private ColorInterface m_colorInterface;
		/// <summary>
		/// Templates are built by m_colorInterface, so before OnInitializeStyle has created it no
		/// default template exists and null is returned.
		/// </summary>
		protected override UIControl CreateDefaultDataTemplate(UIListView.TemplateType type)
		{
			if (null != m_colorInterface)
			{
				UIControl template = null;
				switch (type)
				{
					case UIListView.TemplateType.Normal:
						template = m_colorInterface.CreateDataTemplate();
						break;
					case UIListView.TemplateType.Selected:
						template = m_colorInterface.CreateSelectedDataTemplate();
						break;
					default:
						return null;
				}
				// Templates pass mouse input through, so clicks reach the list itself and OnClick
				// can hit-test cells.
				template.SetFlags(ElementInternalFlags.TransparentMouse, true);
				return template;
			}
			return null;
		}

        /// <summary>
        /// Gets or sets the color mode.
        /// </summary>
		[XmlAttribute, Category("Behavior"), DefaultValue(ColorPickerMode.SimpleList)]
		public ColorPickerMode ColorMode
		{
			get
			{
				return m_colorInterface.m_colorPickerMode;
			}
			set
			{
				if (m_colorInterface.m_colorPickerMode != value)
				{
					// UserDefined mode takes its colors from CustomColorList, while the other
					// modes build their colors from the mode value alone.
					if (value == ColorPickerMode.UserDefined)
					{
						// A new ColorInterface is created on every mode change; the current box
						// size is passed on so a scaled or customized size survives the switch.
						m_colorInterface = new ColorInterface(this, this.CustomColorList, m_colorInterface.ColorBoxSize);
					}
					else
					{
						m_colorInterface = new ColorInterface(this, value, m_colorInterface.ColorBoxSize);
					}
					// Only Normal and Selected templates are rebuilt, because
					// CreateDefaultDataTemplate returns null for any other type.
					for (TemplateType i = TemplateType.Normal; i <= TemplateType.Selected; i++)
					{
						UIControl old_template = this.m_templates[(int)i];
						if (old_template != null)
						{
							Renvaren.UIElements.Themes.UIStyle s = old_template.Style;
							// remove template
							this.m_templates[(int)i] = null;
							// remove children
							if (this.m_defaultRowTemplates[(int)i] != null)
							{
								this.m_defaultRowTemplates[(int)i].Dispose();
								this.m_defaultRowTemplates[(int)i] = null;
							}

							switch (i)
							{
								case TemplateType.Normal:
									// Reading the property here creates the replacement template,
									// and the old template's style is then reapplied to it.
									old_template = this.DataTemplate;
									break;
								case TemplateType.Selected:
									old_template = this.SelectedDataTemplate;
									break;
								default:
									old_template = this.AlternateDataTemplate;
									break;
							}
							if (s != null)
								s.ApplyStyle(old_template);
						}
					}
					// Cell size depends on the template and box size of the new mode, so it is
					// recomputed after the templates change.
					this.ResetAutoCellSize(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets the data source; it must be a <see cref="ColorList"/>.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), XmlIgnore, EditorBrowsable(EditorBrowsableState.Never)]
		public override object DataSource
		{
			get
			{
				return base.DataSource;
			}
			set
			{
				// Any other type throws, including null; set CustomColorList to change the colors
				// shown.
				if (!(value is ColorList))
					throw new ArgumentException("Data source must be ColorList type");
				base.DataSource = value;
			}
		}

        /// <summary>
        /// Gets or sets the color list that is displayed when the <see cref="UIColorList.ColorMode"/> property is set to <see cref="ColorPickerMode.UserDefined"/>.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ColorList CustomColorList
		{
			get
			{
				return (ColorList)base.DataSource;
			}
			set
			{
				// Null is rejected here as well, so CustomColorList never holds a null list
				// through this setter.
				if (value == null)
					throw new ArgumentException("Data source must be ColorList type");

				// The interface is replaced before the base data source is set, so binding events
				// raised by the base see the new list.
				m_colorInterface = new ColorInterface(this, value, m_colorInterface.ColorBoxSize);
				base.DataSource = value;
			}
		}

		private void SetTemplate(UIControl item, UIElement oldTemplate)
		{
			if (oldTemplate != null)
			{
				Renvaren.UIElements.Themes.UIStyle style = oldTemplate.Style;
				if (style != null && style != item.Style)
					style.ApplyStyle(item);
			}
        }


        /// <summary>
        /// Gets or sets a value indicating whether the text is drawn below color box.
        /// </summary>
		[XmlAttribute, Category("Appearance"), DefaultValue(true)]
		public bool ShowColorName
		{
			get { return m_colorInterface.ShowColorName; }
			set
			{
				m_colorInterface.ShowColorName = value;
			}
		}

        public UIColorList() : this(null, null)
        {
        }
        internal UIColorList(Renvaren.UIElements.Themes.UIStyle style, string name)
            : base(style, name)
        {
			this.BindingContext = new BindingContext();
        }

        protected override void OnInitializeStyle(Renvaren.UIElements.Themes.UIStyle style, string styleName)
        {
			// The interface must exist before base.OnInitializeStyle runs, since styling reads the
			// color box size and builds templates through it.
			this.m_colorInterface = new ColorInterface(this, ColorPickerMode.SimpleList, ColorInterface.DefaultColorBoxSize);
            base.OnInitializeStyle(style, styleName); // after colorbox size is set
            this.SetFlags(ElementInternalFlags.LayoutUpdated, true);
        }

		protected override void ScaleElement(System.Drawing.SizeF factor, BoundsSpecified specified)
		{
			base.ScaleElement(factor, specified);
			if (specified != BoundsSpecified.None)
			{
				Size s = m_colorInterface.ColorBoxSize;
				// The backing field is written directly. For example, a 30x30 box scaled by 1.5 x
				// 1.25 becomes 45x37, truncated toward zero.
				this.m_colorInterface.m_colorBoxSize = new Size((int)(s.Width * factor.Width), (int)(s.Height * factor.Height));
                this.SetFlags(ElementInternalFlags.LayoutUpdated, true);
			}
        }

		/// <summary>
		/// Index of the clicked color within a color set, or -1 when nothing in a set is selected.
		/// </summary>
		internal int m_selectionInSet = -1;
		protected internal override void OnClick(UIMouseEventArgs e)
		{
			bool changeSelectionInSet = false;
			int old_index = this.SelectedIndex, old_subindex = m_selectionInSet;
			// Reset on every click, so outside ColorSets mode or on a miss it stays -1.
			m_selectionInSet = -1;

			if (this.ColorMode == ColorPickerMode.ColorSets)
			{
				Point mousePt = e.ContentLocation;
				int cell = this.GetCellAtPoint(mousePt);
				if (cell >= 0 && this.SelectedDataTemplate is Renvaren.UIElements.Templates.UIColorSet)
				{
					Rectangle cellBounds = this.GetCellBounds(cell);
					Renvaren.UIElements.Templates.UIColorSet set = (Renvaren.UIElements.Templates.UIColorSet)this.SelectedDataTemplate;

					// The selected template is shared by all cells, so it is loaded with this
					// cell's data and moved to the cell bounds before hit-testing.
					SelectTemplateData(set, cell);
					set.SetPosition(cellBounds.Location, cellBounds.Size);
					m_selectionInSet = set.GetCellAtPoint(mousePt.X, mousePt.Y);
					changeSelectionInSet = (old_subindex != m_selectionInSet);
					set.SelectedIndex = m_selectionInSet;
					this.m_colorInterface.SetSelectionInColorSet(this.BindingManager, m_selectionInSet);
				}
			}

			base.OnClick(e);

			int new_index = this.SelectedIndex;
			// The base only raises SelectedIndexChanged when the row changes; a new color inside
			// the same set would otherwise go unreported.
			if (old_index == new_index && changeSelectionInSet)
			{
				Invalidate(new_index);
				this.OnSelectedIndexChanged(new SelectedIndexChangedEventArgs(new_index, old_index, ChangeAction.Mouse));
			}
            if (ElementContainer != null)
                ElementContainer.Update(); // update all dirty elements (as cell can send invals that don't get up the container)
		}
        #region Make inherited properties hidden
        /// <summary>
        /// Make Images property hidden.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        public new ImageListEx ImageList
        {
            get
            {
                return base.ImageList;
            }
            set
            {
                base.ImageList = value;
            }
        }

        /// <summary>
        /// Make DataSourceMember property hidden.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        public new string DataSourceMember
        {
            get
            {
                return base.DataSourceMember;
            }
            set
            {
                base.DataSourceMember = value;
            }
        }

        /// <summary>
        /// Make StringData property hidden.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        public new string[] StringData
        {
            get
            {
                return base.StringData;
            }
            set
            {
                base.StringData = value;
            }
        }

        /// <summary>
        /// Make DisplayMember property hidden.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        public override string DisplayMember
        {
            get
            {
                return base.DisplayMember;
            }
            set
            {
                base.DisplayMember = value;
            }
        }

        /// <summary>
        /// Make ValueMember property hidden.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        public override string ValueMember
        {
            get
            {
                return base.ValueMember;
            }
            set
            {
                base.ValueMember = value;
            }
        }

        /// <summary>
        /// Make ImageMember property hidden.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        public override string ImageMember
        {
            get
            {
                return base.ImageMember;
            }
            set
            {
                base.ImageMember = value;
            }
        }

        /// <summary>
        /// Make SelectedValue property hidden.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        public override object SelectedValue
        {
            get
            {
                return base.SelectedValue;
            }
            set
            {
                base.SelectedValue = value;
            }
        }

        /// <summary>
        /// Hide property in UI designer
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override UIControl DataTemplate
        {
            get
            {
                return base.DataTemplate;
            }
            set
            {
                base.DataTemplate = value;
            }
        }

        /// <summary>
        /// Hide property in UI designer
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override UIControl SelectedDataTemplate
        {
            get
            {
                return base.SelectedDataTemplate;
            }
            set
            {
                base.SelectedDataTemplate = value;
            }
        }
        #endregion //Make inherited properties hidden
    }
}
