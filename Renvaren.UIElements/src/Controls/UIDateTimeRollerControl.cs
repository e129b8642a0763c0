namespace Renvaren.UIElements.Controls
{
	using System;
	using System.ComponentModel.Design;
	using System.ComponentModel.Design.Serialization;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Windows.Forms;
	using System.Xml.Serialization;
	using Renvaren.UIElements;
	using Renvaren.UIElements.Controls;

	[Designer(typeof(Renvaren.UIElements.Controls.Design.UIRollerBaseDesigner), typeof(IDesigner))]
	public class UIDateTimeRollerControl : UIRollerPanelControl
	{
		///<summary>
		///Creates a new instance of the <see cref="UIDateTimeRollerControl" /> class in default mode.
		///</summary>
		public UIDateTimeRollerControl() : base( new Renvaren.UIElements.UIDateTimeRoller())
		{
			// Every constructor finishes with InitializeComponent, after the inner roller has its
			// format and range, so the roller's own layout runs once against the final settings.
			InitializeComponent();
		}

		///<summary>
		///Creates a new instance of the <see cref="UIDateTimeRollerControl" /> class with predefined <see cref="Format" />.
		///</summary>
		///<param name="format"> One of the  <see cref="DateTimePickerFormat" /> values. </param>
		public UIDateTimeRollerControl(DateTimePickerFormat format) : base( new Renvaren.UIElements.UIDateTimeRoller())
		{
			((UIDateTimeRoller)m_rollerPanel).Format = format;
			InitializeComponent();
		}

		///<summary>
		///Creates a new instance of the <see cref="UIDateTimeRollerControl" /> class with custom format.
		///</summary>
		///<param name="customFormat"> The custom format string. </param>
		public UIDateTimeRollerControl(string customFormat) : base( new Renvaren.UIElements.UIDateTimeRoller())
		{
			((UIDateTimeRoller)m_rollerPanel).Format = DateTimePickerFormat.Custom;
			((UIDateTimeRoller)m_rollerPanel).CustomFormat = customFormat;
			InitializeComponent();
		}

		///<summary>
		///Creates a new instance of the <see cref="UIDateTimeRollerControl" /> class with custom format.
		///</summary>
		///<param name="customFormat"> The custom format string. </param>
		///<param name="enableDayMonthRoller"> Enable Day/Month rollers
		/// </param>
		public UIDateTimeRollerControl(string customFormat, bool enableDayMonthRoller) : base( new Renvaren.UIElements.UIDateTimeRoller())
		{		
			// The cast always succeeds because the base constructor was just given a
			// UIDateTimeRoller; other members rely on the same cast.
			Renvaren.UIElements.UIDateTimeRoller roller = (Renvaren.UIElements.UIDateTimeRoller)m_rollerPanel;
			if (enableDayMonthRoller)
			{
				// The range is taken from midnight of today, so the time of day the control is
				// built does not move the bounds.
				DateTime now = System.DateTime.Now;
				roller.MinDate = new System.DateTime(now.Year, now.Month, now.Day);
				// MaxDate is set before MinDate is moved back. With today at 2 March, MaxDate
				// becomes today plus 182 days and MinDate becomes MaxDate minus 365 days, 183 days
				// before today, so the window covers one year around today.
				roller.MaxDate = roller.MinDate.AddDays(182);
				// MinDate is lowered only after MaxDate is set, so at no step does MinDate lie
				// above MaxDate.
				roller.MinDate = roller.MaxDate.AddDays(-365);
			}
			// The merge flag is set before Format and CustomFormat, so both are applied while the
			// merged day/month mode is already on.
			roller.EnableMergedDayMonthRoller = enableDayMonthRoller;	
			// Custom is set before CustomFormat so the custom string takes effect at once.
			roller.Format = DateTimePickerFormat.Custom;
			roller.CustomFormat = customFormat;
			InitializeComponent();
		}

		/// <summary>
		/// Initializes style - used by designer.
		/// </summary>
		protected void InitializeComponent()
		{	
			this.SuspendElementLayout();
			((UIDateTimeRoller)m_rollerPanel).InitializeComponent();
			this.ResumeElementLayout(true);
		}

		/// <summary>
		/// Returns a date time roller with given type.
		/// </summary>
		public Renvaren.UIElements.UIDateTimeValueRoller GetDateTimeRoller(DateTimeValueType type)
		{
			return ((Renvaren.UIElements.UIDateTimeRoller)m_rollerPanel).GetDateTimeRoller(type);
		}

		/// <summary>
		/// Gets or sets the format of the date and time displayed in the control. 
		/// </summary>
		[Description("Format of the date displayed in the control.")]
		[Category("DateTime Settings")]
		public DateTimePickerFormat Format
		{
			get { return ((Renvaren.UIElements.UIDateTimeRoller)m_rollerPanel).Format; }
			set { ((Renvaren.UIElements.UIDateTimeRoller)m_rollerPanel).Format = value; }
		}

		/// <summary>
		/// Gets or sets the custom date/time format string. 
		/// </summary>
		[Description("The custom format string used to format the date and/or time displayed in the control.")]
		[DefaultValue("")]
		[RefreshProperties(RefreshProperties.All)]
		[Category("DateTime Settings")]
		[Localizable(true)]
		public string CustomFormat
		{
			get { return ((Renvaren.UIElements.UIDateTimeRoller)m_rollerPanel).CustomFormat;}
			set {((Renvaren.UIElements.UIDateTimeRoller)m_rollerPanel).CustomFormat = value;}
		}
		/// <summary>
		/// Enables day/month merged roller. If format contains "...M d..." or "...d M...", day and month will be displayed as one single roller.
		/// </summary>
		[Category("DateTime Settings")]
		[Description("If format contains \"...M d...\" or \"...d M...\", day and month will be displayed as one single roller.")]
		public bool EnableMergedDayMonthRoller
		{
			get { return ((Renvaren.UIElements.UIDateTimeRoller)m_rollerPanel).EnableMergedDayMonthRoller; }
			set { ((Renvaren.UIElements.UIDateTimeRoller)m_rollerPanel).EnableMergedDayMonthRoller = value; }
		}

		///<summary> <see cref="DateTimePicker.MaxDate" /> </summary>
		[Category("DateTime Settings"), Description("Maximum date and time that can be selected in the control.")]
		public System.DateTime MaxDate
		{
			get { return ((Renvaren.UIElements.UIDateTimeRoller)m_rollerPanel).MaxDate; }
			set { ((Renvaren.UIElements.UIDateTimeRoller)m_rollerPanel).MaxDate = value; }
		}

		///<summary> <see cref="DateTimePicker.MinDate" /> </summary>
		[Category("DateTime Settings"), Description("Minimum date and time that can be selected in the control.")]
		public System.DateTime MinDate
		{
			get { return ((Renvaren.UIElements.UIDateTimeRoller)m_rollerPanel).MinDate; }
			set { ((Renvaren.UIElements.UIDateTimeRoller)m_rollerPanel).MinDate = value; }
		}

		///<summary> <see cref="DateTimePicker.Value" /> </summary>
		[Description("Select date/time value.")]
		[Category("DateTime Settings")]
		public System.DateTime Value
		{
			get { return ((Renvaren.UIElements.UIDateTimeRoller)m_rollerPanel).Value; }
			set { ((Renvaren.UIElements.UIDateTimeRoller)m_rollerPanel).Value = value; }
		}

		///<summary> <see cref="UIPicker.DefaultValue" /> </summary>
		[Category("DateTime Settings")]
		public System.DateTime DefaultValue
		{
			get{ return ((Renvaren.UIElements.UIDateTimeRoller)this.m_rollerPanel).DefaultValue;}
			set{
			((Renvaren.UIElements.UIDateTimeRoller)this.m_rollerPanel).DefaultValue = value;
			}
		}

		/// <summary>
		/// Returns true if <see cref="DefaultValue" /> has been changed from its default value.
		/// </summary>
		protected virtual bool ShouldSerializeDefaultValue()
		{
			// The type test keeps the reflection call limited to a UIDateTimeRoller. For any other
			// roller panel, or when the method cannot be found, false is returned and the designer
			// leaves DefaultValue out of the generated code.
			if (this.RollerPanel is Renvaren.UIElements.UIDateTimeRoller)
			{
				// this method is not public in UIDateTimeRoller, use reflection here
				System.Reflection.MethodInfo mi = typeof(Renvaren.UIElements.UIDateTimeRoller).GetMethod(
					"ShouldSerializeDefaultValue",
					System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
				if (mi != null)
					return (bool)mi.Invoke(this.RollerPanel, new object[0]);
			}
			return false;
		}		

		/// <summary>
		/// Resets the <see cref="DefaultValue" /> property.
		/// </summary>
		public virtual void ResetDefaultValue()
		{
			// This does nothing when the inner panel is not a UIDateTimeRoller, which matches
			// ShouldSerializeDefaultValue returning false in that case.
			if (this.m_rollerPanel is UIDateTimeRoller)
				((Renvaren.UIElements.UIDateTimeRoller)this.m_rollerPanel).ResetDefaultValue();
		}

		///<summary> <see cref="UIDateTimeRoller.MinuteInterval" /> </summary>
		[Category("DateTime Settings")]
		public int MinuteInterval
		{
			get { return ((Renvaren.UIElements.UIDateTimeRoller)m_rollerPanel).MinuteInterval;}
			set {((Renvaren.UIElements.UIDateTimeRoller)m_rollerPanel).MinuteInterval = value;}
		}

		///<summary> <see cref="UIDateTimeRoller.DefaultValueColor" /> </summary>
		[Description("Actual text color. (e.g.: Today's color).")]
		[Category("Appearance - Special Colors")]
		public Color DefaultValueColor 
		{
			get {return ((Renvaren.UIElements.UIDateTimeRoller)m_rollerPanel).DefaultValueColor ;}
			set { ((Renvaren.UIElements.UIDateTimeRoller)m_rollerPanel).DefaultValueColor = value; }
		}

		///<summary> <see cref="UIDateTimeRoller.SaturdayColor" /> </summary>
		[Category("Appearance - Special Colors")]
		[Description("Saturday color for day roller.")]
		public Color SaturdayColor 
		{
			get {return ((Renvaren.UIElements.UIDateTimeRoller)m_rollerPanel).SaturdayColor ;}
			set { ((Renvaren.UIElements.UIDateTimeRoller)m_rollerPanel).SaturdayColor = value; }
		}

		///<summary> <see cref="UIDateTimeRoller.SundayColor" /> </summary>
		[Description("Sunday color for day roller.")]
		[Category("Appearance - Special Colors")]
		public Color SundayColor 
		{
			get {return ((Renvaren.UIElements.UIDateTimeRoller)m_rollerPanel).SundayColor ;}
			set { ((Renvaren.UIElements.UIDateTimeRoller)m_rollerPanel).SundayColor = value; }
		}

		///<summary> <see cref="UIDateTimeRoller.Set(DateTime,int)" /> </summary>
		public void Set(DateTime tm, int animationTime)
		{
			((Renvaren.UIElements.UIDateTimeRoller)m_rollerPanel).Set(tm, animationTime);
		}

		/// <summary>
		/// Gets the rollers of the UIDateTimeRoller Control.
		/// </summary>

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		new public Renvaren.UIElements.UIRollerPanel.UIRollerCollection Rollers
		{
			// This returns the inner panel's own collection. The attributes hide it from the
			// designer and from serialization, because the date/time roller builds its rollers
			// from Format and CustomFormat.
			get { return m_rollerPanel.Rollers; }
		}
	}
}
