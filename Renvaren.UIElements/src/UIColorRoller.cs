/*
 * UIColorRoller is a roller list whose rows are colors, with all color-specific work handed to a
 * ColorInterface. The interface is built when the style is initialised. From then on, the
 * selection and appearance properties forward to it, passing this element's BindingManager. Data
 * sources are limited to ColorList. Row templates come from the interface. A click that lands on
 * the already selected row is still reported as a selection change. Several inherited data-binding
 * members are hidden from the designer and from IntelliSense.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Xml.Serialization;
using Renvaren.Controls.CommonControls;
using Renvaren.Drawing;
using Renvaren.Localization;
using Renvaren.UIElements.MessageListView;
using Renvaren.UIElements.Themes;
using NativeMethods = Renvaren.NativeMethods;
namespace Renvaren.UIElements
{
	/// <summary>
	///	This element is compound control which allows to select color from
	///	animation roller formed by color squares.
	/// </summary>
	[System.ComponentModel.Description("A roller displaying colors.")]
	public class UIColorRoller : UIRoller
	{
		# region ROLLER

		ColorInterface m_colorInterface;

		public UIColorRoller()
		{
			// The element gets its own BindingContext. The selection accessors below read through
			// this.BindingManager.
			this.BindingContext = new System.Windows.Forms.BindingContext();
		}

		protected override void OnInitializeStyle(UIStyle style, string styleName)
		{
			// Until this runs m_colorInterface is null, so the forwarding properties below would
			// throw. CreateDefaultDataTemplate returns null in that state. The interface is
			// created before the base call, so it exists while the base initialises the style.
			m_colorInterface = new ColorInterface(this, ColorPickerMode.SimpleList, ColorInterface.DefaultColorBoxSize);
			base.OnInitializeStyle(style, styleName);
			SetFlags(ElementInternalFlags.LayoutUpdated, true);
		}

		internal ColorInterface Interface { get { return m_colorInterface; } }

		#region COLORPICKER SPECIFIC PROPERTIES
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual ColorObject SelectedColorObject 
		{
			get { return m_colorInterface.GetSelectedColorObject(this.BindingManager); }
			// The new color is always scrolled into view, with no animation delay.
			set { SelectColor(value.Color, true, 0); }
		}

		/// <summary>
		///	Gets and sets the ARGB of current selected color.
		/// </summary>
		[XmlIgnore]
		[Category("Appearance"), Description("Get or set selected color value.")]
		public virtual Color SelectedColorValue 
		{
			get { return m_colorInterface.GetSelectedColor(this.BindingManager); }
			set { SelectColor(value, true, 0); }
		}


		/// <summary>
		///	Gets the name of currently selected favorite color.
		/// </summary>
		[System.ComponentModel.Browsable( false )]
		[System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SelectedColorName 
		{
			get 
			{
				// An unnamed color yields an empty string rather than null.
				ColorObject co = this.SelectedColorObject;
				if ( co.ColorName != null )
					return co.ColorName;
				return string.Empty;
			}
		}

		/// <summary>
		/// Color selection function.
		/// </summary>
		/// <param name="value">Selected color.</param>
		/// <param name="ensureVisible">If true, the animation of roller will show selected item.</param>
		/// <param name="animationDelay">Animation delay in milliseconds.</param>
		public void SelectColor(Color value, bool ensureVisible, int animationDelay)
		{
			m_colorInterface.SelectColor(this.BindingManager, value, ensureVisible, animationDelay);
		}

		/// <summary>
		///	Gets and sets the flag indicating wether to show color name (if exists) instead of RGB.
		/// </summary>
		[System.ComponentModel.Description("Get or set flag indicating if color name should be displayed.")]
		[Category("Appearance"), DefaultValue(true), XmlAttribute]
		public bool ShowColorName 
		{
			get { return m_colorInterface.ShowColorName;}
			set 
			{ 
				// The auto-size is marked invalid first, so the next layout measures with the new
				// setting.
				SetAutoSizeInvalid();
				m_colorInterface.ShowColorName = value;
			}
		}


		/// <summary>
		///	Gets and sets the size of color squares.
		/// </summary>
		[Category("Appearance"), XmlAttribute, Description("Get or set color box size.")]
		public Size ColorBoxSize
		{
			get {return m_colorInterface.ColorBoxSize;}
			set 
			{
				SetAutoSizeInvalid();
				m_colorInterface.ColorBoxSize = value;
			}
		}

		protected bool ShouldSerializeColorBoxSize()
		{
			// The size is written only when it differs from the default box size after DPI
			// scaling, so a default-sized roller stores nothing.
			return ColorBoxSize != Constants.DPIScaleSize(ColorInterface.DefaultColorBoxSize.Width, ColorInterface.DefaultColorBoxSize.Height);
		}

		#endregion

		#region PRIVATE OVERRIDES
		protected override UIControl CreateDefaultDataTemplate(UIListView.TemplateType type)
		{
			if( m_colorInterface != null )
			{
				UIControl item = null;

				if( type == UIListView.TemplateType.DataTemplate )
					item = m_colorInterface.CreateDataTemplate();
				else
					item = m_colorInterface.CreateSelectedDataTemplate();
				
				// Every template item, normal or selected, gets the TransparentMouse flag.
				item.SetFlags(ElementInternalFlags.TransparentMouse, true);
				return item;
			}
			return null;
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override object DataSource
		{
			get	{return base.DataSource;}
			set
			{
				// A null value also fails this test, so clearing the data source throws
				// ArgumentException as well.
				if (!(value is ColorList))
					throw new ArgumentException("Data source must be ColorList type");
				
				base.DataSource = value;
			}
		}

		protected internal override Size DefaultSize
		{
			// The width is fixed at 150. The height follows the current theme's roller background
			// image.
			get {return new Size ( 150, UIElements.Themes.UIThemeManager.CurrentTheme.RollerBkgnd.Size.Height );}
		}
		#endregion

		protected override void ScaleElement(System.Drawing.SizeF factor, BoundsSpecified specified)
		{
			if (specified != BoundsSpecified.None)
			{
				Size s = m_colorInterface.ColorBoxSize;
				// The field is written directly, bypassing the ColorBoxSize setter and its
				// auto-size invalidation. Casting truncates each side, so a 15 by 15 box scaled by
				// 1.25 becomes 18 by 18.
				m_colorInterface.m_colorBoxSize = new System.Drawing.Size((int)(s.Width * factor.Width), (int)(s.Height * factor.Height));
				SetFlags(ElementInternalFlags.LayoutUpdated, true);
			}
			base.ScaleElement (factor, specified);
		}

		#region SELECTION HANDLING
		internal protected override void OnClick(UIMouseEventArgs e)
		{
			int oldIndex = this.SelectedIndex;
			base.OnClick (e);
			int idx = this.SelectedIndex;
			// When the click leaves the index unchanged, the row is repainted and
			// OnSelectedIndexChanged is still raised with equal new and old indices. This lets a
			// click on the current color be observed.
			if (oldIndex == idx) 
			{
				Invalidate(idx);
				if (ElementContainer != null) // repaint whole rolller if caption changes
					ElementContainer.Update();
				OnSelectedIndexChanged (new SelectedIndexChangedEventArgs(idx, oldIndex, this.m_selectionAction));
			}
		}
		#endregion
		#endregion

		internal override void SetDefaultAppearance(UIElementAppearance p, UIStyle style)
		{
			base.SetDefaultAppearance(p, style);
			// The roller's own text uses the style's title font in dim gray.
			UIText t = p.Text;
			t.Font = style.DefaultFonts.Title;
			t.ForeColor = Color.DimGray;

			if (style != null)
			{
				UIStyle s;
				// Both row templates get 1 by 2 padding, vertically centred text and a 30 by 0
				// ColorBoxSize entry. Only their text colours differ: black for the selected row
				// and dim gray for the others.
				if ((s = style.GetOrCreateElementStyle("SelectedDataTemplate")) != null) 
				{
					p = s.UIBaseAppearance;
					s.m_padding = new Thickness(1, 2);
					s.m_textAlignment = Alignment.VCenter;
					s.Add("ColorBoxSize", new Size(30, 0));
					p.Text.ForeColor = Color.Black;
				}

				if ((s = style.GetOrCreateElementStyle("DataTemplate")) != null) 
				{
					p = s.UIBaseAppearance;
					s.m_padding = new Thickness(1, 2);
					s.m_textAlignment = Alignment.VCenter;
					s.Add("ColorBoxSize", new Size(30, 0));
					p.Text.ForeColor = Color.DimGray;
				}
			}
		}

		#region BROWSABLE FALSE

		/// <summary>
		/// These inherited members stay callable but are hidden from the property grid, editor
		/// completion and designer serialization.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new ElementBindingsCollection DataBindings { get { return base.DataBindings; } }

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Renvaren.Controls.ImageListEx ImageList
		{
			get { return base.ImageList; }
			set { base.ImageList = value; }
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new string[] StringData
		{
			get { return base.StringData; }
			set { base.StringData = value; }
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string DisplayMember { get { return base.DisplayMember; } set { base.DisplayMember = value; } }
	
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string ValueMember { get { return base.ValueMember; } set { base.ValueMember = value; } }

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string ImageMember { get { return base.ImageMember; } set { base.ImageMember = value; } }
	
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override object SelectedValue { get { return base.SelectedValue; } set { base.SelectedValue = value; } }
		#endregion


	}
}
