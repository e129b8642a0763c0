using System;
using System.ComponentModel;
using Renvaren.UIElements;

namespace Renvaren.UIElements.Design
{
	/// <summary>
	/// Note most of the converters derrives from BaseElementConverter that filters base members.
	/// If you derrive only from TypeConverter it is most probable that you are overriding something that should not be because of control inheritance.
	/// </summary>
    public class UIArrowElementConverter : BaseElementConverter
    {
        /// <summary>
        /// Names that BaseElementConverter hides from the property grid for this sub-element.
        /// </summary>
        private static readonly string[] FilterProperties = new string[] {
			"Enabled", "TabIndex", "Visible",
			"Name", "AutoSize",
			"IsPressed", "Margin", "Size", "Location", "HorizontalAlignment", "VerticalAlignment",
			"IsFocusable", "FocusedBackground"}; 

        public UIArrowElementConverter()
            : base(FilterProperties)
        {
        }
    }

	/// <summary>
	/// Show data context in the property editor
	/// </summary>
	public class UIBaseScrollerConverter : UIElementConverter
	{
		/// <summary>
		/// The type argument is ignored and UIBaseScroller is passed to the base.
		/// </summary>
		public UIBaseScrollerConverter(Type type)
			: base(typeof(UIBaseScroller))//always return false for recursion
		{
		}
	}

    #region UIButtonConverter
    public class UIButtonConverter : BaseElementConverter
    {
        /// <summary>
        /// Properties hidden for the button sub-element. Some names appear in these lists more than
        /// once.
        /// </summary>
        private static readonly string[] FilterProperties = new string[] {
			"DataBindings",//can bind only to AutoCheck, AutoEllipsis...
			"AppearanceStyle",//free text box has no support
			"BorderColor",//dtto
			"BorderThickness",//dtto
			"TabIndex", 
			"Enabled",
			"HorizontalAlignment", "AutoCheck",
			"Margin", "Size", "Location", "Visible",			
			"AutoSize", 
			"VerticalAlignment", 
			"Image",//there are images in the elements structure, dimension does not count
			"ImageAlignment", "ImageIndex", "ImageList", 
			"ImageTranspatentColor", 
			"Tag", "Text", 
			"IsFocusable",
			"FocusedBackground",//not supported by free text box  
			"FocusedText",//not supported by free text box
			"FocusedImage",//not supported by free text box
			"PressedImage",//not supported by free text box
			"TextImageRelation",
			"RoundedCornerRadius",
			"RoundedCornerStyles"};//not supported by free text box

        public UIButtonConverter()
            : base(FilterProperties)
        {
        }
    }
    #endregion

    #region UINumericUpDownSpinButtonConverter
    public class UINumericUpDownSpinButtonConverter : BaseElementConverter
    {
        /// <summary>
        /// Properties hidden for the numeric up-down spin button sub-element.
        /// </summary>
        private static readonly string[] FilterProperties = new string[] {
			"TabIndex",
			"Enabled",
			"HorizontalAlignment",
			"DataBindings",
			"AutoCheck", 
			"Margin", "Size", "Location", "Visible",			
			"AutoSize", 
			"VerticalAlignment", 
			"IsHitTestVisible",//not supported by free text box  
			"IsFocusable",//dtto
			"FocusedBackground",//not supported by free text box
			"FocusedText"};

        public UINumericUpDownSpinButtonConverter()
            : base(FilterProperties)
        {
        }
    }
    #endregion

    #region UIScrollThumbConverter
    public class UIScrollThumbConverter : BaseElementConverter
    {
        /// <summary>
        /// Properties hidden for the scroll thumb, including its text, font and focus settings.
        /// </summary>
        private static readonly string[] FilterProperties = new string[] {
			"DataBindings",//can bind only to AutoCheck, AutoEllipsis...
			"AppearanceStyle",//free text box has no support
			"TabIndex", 
			"Enabled",
			"HorizontalAlignment", "AutoCheck",
			"Margin", "Size", "Location", "Visible",			
			"AutoSize", 
			"VerticalAlignment", 
			"Tag", "Text", 
			"AutoEllipsis",
			"ContextMenu",
			"IsHitTestVisible",
			"TabStop",
			"WordWrap",
			"TextImageRelation", "TextImageSpacing", 
			"TextFormat", "TextAlignment", "TextPadding", 
			"Font", "PressedText", "DisabledText", 
			"ForeShadow", "ForeColor",
			"IsFocusable",//not supported by free text box
			"FocusedText"};//not supported by free text box

        public UIScrollThumbConverter()
            : base(FilterProperties)
        {
        }
    }
    #endregion

    #region UIScrollBarSpinButtonConverter
    public class UIScrollBarSpinButtonConverter : BaseElementConverter
    {
        /// <summary>
        /// Properties hidden for the scroll bar spin button, including its repeat timing settings.
        /// </summary>
        private static readonly string[] FilterProperties = new string[] {
			"DataBindings",//can bind only to AutoCheck, AutoEllipsis...
			"TabIndex", 
			"Enabled",
			"HorizontalAlignment", "AutoCheck",
			"AutoEllipsis", 
			"ContextMenu", 
			"Enabled", 
			"HorizontalAligment", 
			"VerticalAligment",
			"Location", 
			"IsHitTestVisible", 
			"Margin", 
			"Size",
			"RepeatDelay", 
			"RepeatIncreaseRate",
			"RepeatRate",
			"TabStop",
			"WordWrap", 
			"Visible", 
			"Tag",
			"Margin", "Size", "Location", "Visible",			
			"AutoSize", 
			"VerticalAlignment",
			"IsFocusable",
			"FocusedBackground",//not supported by free text box
			 "FocusedText"};//not supported by free text box

        public UIScrollBarSpinButtonConverter()
            : base(FilterProperties)
        {
        }
    }
    #endregion
	
	#region UITextBoxButtonHorizontalAlignmentConverter
    /// <summary>
    /// allow only left and right for the UITextBoxExspinbutton
    /// </summary>
    public class UITextBoxButtonHorizontalAlignmentConverter : System.ComponentModel.EnumConverter
    {
        #region UITextBoxButtonHorizontalAlignmentConverter(Type type)
        /// <summary>
        /// Narrows the HAlignment choices for the button to Left and Right.
        /// </summary>
        public UITextBoxButtonHorizontalAlignmentConverter(Type type)
            : base(type)
        {
        }
        #endregion

        #region public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            StandardValuesCollection stdCol = base.GetStandardValues(context);
            System.Collections.ArrayList newArray = new System.Collections.ArrayList(2);

            foreach (object enumValue in stdCol)
            {
                try
                {
                    // Values that fail the cast to HAlignment are kept rather than dropped.
                    HAlignment align = (HAlignment)enumValue;
                    if (align == HAlignment.Left || align == HAlignment.Right)
                    {
                        newArray.Add(enumValue);
                    }
                }
                catch
                {
                    newArray.Add(enumValue);
                }
            }

            return new StandardValuesCollection(newArray);

        }
        #endregion
	}
	#endregion
}
