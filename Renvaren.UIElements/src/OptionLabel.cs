using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Renvaren.UIElements
{
	/// <summary>Represents the base class for labeled option items inside the UIOptionView.</summary>
	public class OptionLabel : OptionItem
	{
		internal OptionLabelType m_optionRowType = OptionLabelType.Default;
		internal Bitmap m_icon;
		internal short m_imageIndex = -1;
		internal short m_labelWidth;
		internal short m_labelHeight;
		internal short m_textHeight;

		private string m_subTitle;

		/// <summary>An empty instance of the OptionLabel class.</summary>
		public static readonly OptionLabel Empty = new OptionLabel((string)null);

		/// <summary>Initializes a new instance of the OptionLabel class.</summary>
		public OptionLabel() : base((string)null)
		{
		}

		/// <summary>Initializes a new instance of the OptionLabel class.</summary>
		/// <param name="title">The value of the Title property.</param>
		public OptionLabel(string title) : base(title)
		{
		}

		/// <summary>Initializes a new instance of the OptionLabel class.</summary>
		/// <param name="type">The value of the OptionRowType property.</param>
		/// <param name="title">The value of the Title property.</param>
		/// <param name="subtitle">The value of the Label property.</param>
		public OptionLabel(OptionLabelType type, string title, string subtitle) : base(title) 
		{
			m_optionRowType = type;
			m_subTitle = subtitle;
		}

        /// <summary>Gets or sets the option type.</summary>
        [Category("Appearance"), XmlAttribute()]
        public OptionLabelType OptionLabelType
        {
            get { return m_optionRowType; }
			set
			{
				if (m_optionRowType != value)
				{
					m_optionRowType = value;
					if ((m_flags & InternalOptionItemFlags.AutoHeight) != 0)
						RefreshAutoHeight();
					else
						Invalidate();
				}
			}
        }
		/// <summary>Determines whether the OptionLabelType property should be serialized.</summary>
		protected virtual bool ShouldSerializeOptionLabelType()
		{
			return m_optionRowType != OptionLabelType.Default;
		}
		/// <summary>Resets the value of the OptionLabelType property to the default value.</summary>
		public virtual void ResetOptionLabelType()
		{
			OptionLabelType = OptionLabelType.Default;
		}

		/// <summary>Gets a value indicating whether the icon is loaded.</summary>
        [Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasIcon
		{
			get { return m_icon != null && m_icon.Width > 0; }
		}
        /// <summary>Gets or sets the index of the icon.</summary>
        /// <remarks>You can set the index from one of the pre-defined icons provided in the UIImageList.Global.ImageList, use a custom ImageList or create a custom icon by setting the Icon property.</remarks>
        [Category("Appearance"), XmlAttribute(), DefaultValue(-1)]
        public int ImageIndex
        {
            get { return m_imageIndex; }
            set
            {
                if (ImageIndex != value)
                {
                    m_imageIndex = (short)value;
                    Invalidate();
                }
            }
        }
        /// <summary>Gets or sets the icon bitmap of the option.</summary>
		[Category("Appearance")]
		public Bitmap Icon
		{
			get { return m_icon; }
			set
			{
				if (m_icon != value)
				{
					m_icon = value;
					Invalidate();
				}
			}
		}
		/// <summary>Determines whether the Icon property should be serialized.</summary>
		protected virtual bool ShouldSerializeIcon()
		{
			return m_icon != null;
		}
		/// <summary>Resets the value of the Icon property to the default value.</summary>
		public virtual void ResetIcon()
		{
			Icon = null;
		}

		/// <summary>Gets or sets the string that appear right from the Title property of the OptionView.</summary>
        /// <remarks>This is a useful text if you need to convey more about the option.</remarks>
		[Category("Appearance"), XmlAttribute(), DefaultValue("")]
		public string Label
		{
			get { return m_subTitle ?? string.Empty; }
			set
			{
				if (m_subTitle != value)
				{
					m_subTitle = value;
					if ((m_flags & InternalOptionItemFlags.AutoHeight) != 0)
						RefreshAutoHeight();
					else
						Invalidate();
				}
			}
		}
		/// <summary>Gets or sets the sub-title of the option.</summary>
		/// <remarks>This property is treated the same as Label property.</remarks>
		[Obsolete("Use property \"Label\" instead of \"SubTitle\"", false)]
		[XmlIgnore()]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string SubTitle 
		{
			get { return Label; }
			set { Label = value; }
		}

		/// <summary>Gets or sets a value indicating whether the text of the option is wrapped.</summary>
		[XmlAttribute(), Category("Behavior"), DefaultValue(false)]
		[Description("Wrap text string.")]
		public bool WrapText
		{
			get { return (m_flags & InternalOptionItemFlags.WrapText) != 0; }
			set
			{
				if (WrapText != value)
				{
					if (value)
						m_flags |= InternalOptionItemFlags.WrapText;
					else
						m_flags &= ~InternalOptionItemFlags.WrapText;

					if ((m_flags & InternalOptionItemFlags.AutoHeight) != 0)
						RefreshAutoHeight();
					else
						Invalidate();
				}
			}
		}
		/// <summary>Gets or sets a value indicating whether the label string is wrapped.</summary>
		[XmlAttribute(), Category("Behavior"), DefaultValue(false)]
		[Description("Wrap label string.")]
		public bool WrapLabel
		{
			get { return (m_flags & InternalOptionItemFlags.WrapLabel) != 0; }
			set
			{
				if (WrapLabel != value)
				{
					if (value)
						m_flags |= InternalOptionItemFlags.WrapLabel;
					else
						m_flags &= ~InternalOptionItemFlags.WrapLabel;
					if ((m_flags & InternalOptionItemFlags.AutoHeight) != 0)
						RefreshAutoHeight();
					else
						Invalidate();
				}
			}
		}

		/// <summary>Gets or sets a value indicating whether the OptionLabel automatically adjust its height based on the size of the text.</summary>
		/// <remarks>Note that when the AutoHeight property is set to true, the Height property is not used.</remarks>
		[XmlAttribute(), Category("Behavior"), DefaultValue(false)]
		[Description("Automatically change row height according to content")]
		public bool AutoHeight
		{
			get { return (m_flags & InternalOptionItemFlags.AutoHeight) != 0; }
			set
			{
				if (AutoHeight != value)
				{
					if (value)
						m_flags |= InternalOptionItemFlags.AutoHeight;
					else
						m_flags &= ~InternalOptionItemFlags.AutoHeight; 						
					RefreshAutoHeight();
				}
			}
		}
		/// <summary>Gets or sets the height of the OptionLabel.</summary>
		/// <remarks>Note that when the AutoHeight property is set to true, the Height property is not used.</remarks>
		[XmlAttribute(), Category("Appearance"), DefaultValue(-1)]
		public int Height
		{
			get 
			{
				// Height returns -1 unless a positive value was set explicitly; m_height can still
				// hold a value that is not positive.
				if ((m_flags & InternalOptionItemFlags.HeightSpecified) != 0)
					return m_height;
				return -1;
			}
			set
			{
                if (m_height != value)
                {
                    m_height = value;
                    // Setting Height turns AutoHeight off, and only a positive value counts as
                    // specified.
                    m_flags &= ~(InternalOptionItemFlags.HeightSpecified | InternalOptionItemFlags.AutoHeight);
                    if (m_height > 0)
                        m_flags |= InternalOptionItemFlags.HeightSpecified;
                    UpdateViewLayout();
                }
			}
		}
		/// <summary>Signals the container to be notified about a change</summary>
		/// <param name="e">See UIOptionItemChangingEventArgs.</param>
		protected virtual void OnItemChanging(UIOptionItemChangingEventArgs e)
		{
            if (ParentCollection != null && ParentCollection.Owner != null)
                ParentCollection.Owner.OnItemChanging(e);
		}
		/// <summary>Signals the container that the property has been changed.</summary>
		/// <param name="e">See UIOptionActionEventArgs.</param>
		protected virtual void OnItemChanged(UIOptionActionEventArgs e)
		{
            if (ParentCollection != null && ParentCollection.Owner != null)
                ParentCollection.Owner.OnItemChanged(e);
		}
	}
}
