using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Renvaren.UIElements
{
	/// <summary>Represents check box option item. This item consists of an option label and a checkbox bitmap.</summary>	
	public class OptionCheckBox : OptionLabel
	{
		/// <summary>Initializes a new instance of OptionCheckBox class.</summary>
		public OptionCheckBox()
		{
			// New check boxes toggle when the whole row is clicked by default.
			m_flags |= InternalOptionItemFlags.FullRowCheck;
		}
		/// <summary>Gets or sets a value indicating whether the item is checked.</summary>
		/// <remarks>This property holds the state of the UICheckBox right control.</remarks>
		[XmlAttribute, Category("Behavior"), DefaultValue(false)]
		[Description("Indicates whether the option is checked.")]
		public virtual bool Checked
		{
			get
			{
				UIElement el = RightControl;
				// Checked reads true when there is no button right control, so a check box without
				// its button always reports checked.
				if (el == null || !(el is UIButton))
					return true;
				return ((UIButton)el).IsPressed;
			}
			set
			{
				// OnItemChanging can cancel the change or replace the new value; the value
				// actually written is the one returned in vce.NewValue.
				bool oldValue = this.Checked;
				if (oldValue != value)
				{
					UIOptionItemChangingEventArgs vce = new UIOptionItemChangingEventArgs(this, oldValue, value);
					OnItemChanging(vce);
					if (vce.Cancel)
						return;
					
					value = (bool)vce.NewValue;
					UIElement el = RightControl;
					if (el != null && el is UIButton)
					{
						((UIButton)el).Check = value;
                        Invalidate();
					}
					OnItemChanged(new UIOptionActionEventArgs(this));
				}
			}
		}

		/// <summary>Gets or sets a value indicating whether the button is checked by clicking on entire row
		/// or by clicking on button element only.</summary>
		/// <value>true if check the control by clicking on entire row; false to check the control only by clicking on button element.</value>
		[Category("Behavior"), XmlIgnore]
		[Description("Indicates whether the button is checked by clicking on entire row or by clicking on button element only.")]
		public bool FullRowCheck
		{
			get { return (m_flags & InternalOptionItemFlags.FullRowCheck) != 0; }
			set 
			{
				if (value)
				{
					m_flags |= InternalOptionItemFlags.FullRowCheck;
				}
				else
				{
					m_flags &= ~InternalOptionItemFlags.FullRowCheck;
				}
			}
		}

		/// <summary>Creates the control that is drawn at the right position of this OptionLabel.</summary>
		protected override UIElement OnCreateElement()
		{
			UICheckBox checkbox = new UICheckBox();
			checkbox.CheckAlign = Renvaren.Drawing.Alignment.Center;
			checkbox.IsFocusable = false;
			checkbox.AutoSize = false;
			checkbox.FocusedBackground.BorderThickness = 0;
			// The check box is fixed at its checked-image size plus border and padding,
			// right-aligned and centred vertically in the row.
			Size sz = checkbox.CheckedBoxImage != null ? checkbox.CheckedBoxImage.Size : checkbox.DefaultSize;
			checkbox.AddBorderAndPadding(ref sz);
			checkbox.Layout = new ElementLayout(HAlignment.Right, VAlignment.Center, Thickness.Empty, sz);
			return checkbox;
		}
	}
}
