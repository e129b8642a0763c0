/*
 * A date-and-time picker control that shows a DateTime, or a "none" state, as text in a
 * combo-box-style element and edits it through a drop-down UIDateTimeForm that contains a roller.
 * The value, the none flag and the two format settings are kept in this class. Most other
 * properties read and write straight through to the form, its button bar or its roller. On
 * drop-down, OnDroppingDown copies Value and IsNone into the form and sizes it. Button presses and
 * OnCloseUp copy the form's result back and raise ValueChanged. ToString turns the stored state
 * into the displayed text according to Format, or returns the form's none text.
 */
using System.Collections.Generic;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Security;
namespace Renvaren.UIElements
{
    public class UIDateTimePicker : UIBaseComboBox, IDateTimeElement
    {
        /// <summary>
        /// When true, ToString shows the form's NoneValueText instead of the date; _DateTime keeps
        /// its last value meanwhile.
        /// </summary>
        private bool _IsNone;
        /// <summary>
        /// Starts as the local time at construction, so a new picker shows that moment until Value
        /// is assigned.
        /// </summary>
        private DateTime _DateTime = System.DateTime.Now;
        /// <summary>
        /// ToString uses this only for the Custom format; the Long, Short and Time cases format
        /// with the current culture through the DateTime methods.
        /// </summary>
        private DateTimeFormatInfo _DateTimeFormat = DateTimeFormatInfo.CurrentInfo;
        /// <summary>
        /// m_format and m_customFormat are linked: the CustomFormat setter rewrites m_format, and
        /// ToString reads m_customFormat only when m_format is Custom.
        /// </summary>
        private System.Windows.Forms.DateTimePickerFormat m_format = System.Windows.Forms.DateTimePickerFormat.Long;
        private string m_customFormat = string.Empty;
        /// <summary>
        /// DropDown is set here, and ShouldSerializeDropDownStyle treats it as the default, so the
        /// designer writes the style only when it differs.
        /// </summary>
        public UIDateTimePicker() : base()
        {
            DropDownStyle = UIComboBoxStyle.DropDown;
        }
        /// <summary>
        /// Backing delegate for the public ValueChanged event; OnValueChanged invokes it.
        /// </summary>
        event EventHandler ValueChangedEvent;
        protected override bool ShouldSerializeDropDownStyle()
        {
            return DropDownStyle != UIComboBoxStyle.DropDown;
        }
        /// <summary>
        /// Handlers are combined into or removed from ValueChangedEvent by hand rather than through
        /// a field-like event.
        /// </summary>
        public event EventHandler ValueChanged
        {
            add { this.ValueChangedEvent = (EventHandler)Delegate.Combine(this.ValueChangedEvent, value); }
            remove { this.ValueChangedEvent = (EventHandler)Delegate.Remove(this.ValueChangedEvent, value); }
        }
        /// <summary>
        /// Has an effect only when the content element is a UIDateTimeLabel; otherwise the call
        /// does nothing.
        /// </summary>
        public void GoToEditMode()
        {
            if (this.ContentElement is UIDateTimeLabel)
            {
                ((UIDateTimeLabel)this.ContentElement).GoToEditMode();
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UIDateTimeForm DateTimeForm
        {
            // Returns null when the drop-down content is missing or is not a UIDateTimeForm. The
            // many forwarding properties below dereference this result without a check, so they
            // throw in that case.
            get { return this.DropDownContent != null && this.DropDownContent is UIDateTimeForm ? this.DropDownContent as UIDateTimeForm : null; }
            // Replacing the form raises ValueChanged even though Value and IsNone stay the same.
            set { if (this.DropDownContent != value) { this.DropDownContent = value; this.OnValueChanged(); } }
        }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UIDateTimeRoller DropDownRoller
        {
            get 
            { 
                // Reads through DateTimeForm, so it throws when no UIDateTimeForm is the drop-down
                // content.
                return this.DateTimeForm.DateTimeRoller; 
            }
        }

        #region DateTimeForm dependency

        [Category("DropDown"), System.Xml.Serialization.XmlAttribute, RefreshProperties(RefreshProperties.All)]
        public DateTimeTitleMode DropDownTitleMode { get { return this.DateTimeForm.TitleMode; } set { this.DateTimeForm.TitleMode = value; } }
        /// <summary>
        /// Lets the designer skip the title mode while it is Default; ResetDropDownTitleMode
        /// restores that state.
        /// </summary>
        protected virtual bool ShouldSerializeDropDownTitleMode()
        {
            return DropDownTitleMode != DateTimeTitleMode.Default;
        }
        public virtual void ResetDropDownTitleMode()
        {
            DropDownTitleMode = DateTimeTitleMode.Default;
        }

        [Category("DropDown"), System.Xml.Serialization.XmlAttribute, RefreshProperties(RefreshProperties.All), DefaultValue("{1}"), Localizable(true)]
        [Description("The custom format string used to format the title displayed in the touch picker.")]
        public string DropDownTitleFormat { get { return this.DateTimeForm.TitleFormat; } set { this.DateTimeForm.TitleFormat = value; } }
        [Category("DropDown"), System.Xml.Serialization.XmlAttribute, Localizable(true), DefaultValue("")]
        [Description("The custom format string used to format the date and/or time displayed in the touch picker.")]
        public string DropDownCustomFormat { get { return this.DateTimeForm.CustomFormat; } set { this.DateTimeForm.CustomFormat = value; } }
        [Category("DropDown"), System.Xml.Serialization.XmlAttribute, DefaultValue(65)]
        public int DropDownButtonWidth { get { return this.DateTimeForm.ButtonBar.ButtonWidth; } set { this.DateTimeForm.ButtonBar.ButtonWidth = value; } }
        [Category("DropDown"), System.Xml.Serialization.XmlAttribute, DefaultValue(DateTimeButtons.Default)]
        public DateTimeButtons DropDownButtons { get { return this.DateTimeForm.FormButtons; } set { this.DateTimeForm.FormButtons = value; } }

        [Category("DropDown"), System.Xml.Serialization.XmlAttribute]
        [Description("The color used to display the background within the touch picker.")]
        public Color DropDownBackColor { get { return this.DateTimeForm.BackColor; } set { this.DateTimeForm.BackColor = value; } }
        /// <summary>
        /// Leaves the serialization decision to the form's own check for its back color.
        /// </summary>
        protected virtual bool ShouldSerializeDropDownBackColor()
        {
            return this.DateTimeForm.ShouldSerializeBackColor();
        }

        [Category("DropDown"), System.Xml.Serialization.XmlAttribute, DefaultValue(false)]
        [Description("If format contains \"...M d...\" or \"...d M...\", day and month will be displayed as one single roller.")]
        public bool EnableMergedDayMonthRoller { get { return this.DateTimeForm.EnableMergedDayMonthRoller; } set { this.DateTimeForm.EnableMergedDayMonthRoller = value; } }
        [Category("DropDown"), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string DropDownTitleText { get { return this.DateTimeForm.TitleText; } }

        [Category("Appearance - Roller"), System.Xml.Serialization.XmlAttribute]
        [Description("The color used to display the text within the touch picker.")]
        public Color RollerForeColor { get { return this.DropDownRoller.ForeColor; } set { this.DropDownRoller.ForeColor = value; } }
        /// <summary>
        /// Follows the roller's own rule for whether its fore color is worth serializing.
        /// </summary>
        protected virtual bool ShouldSerializeRollerForeColor()
        {
            return this.DropDownRoller.ShouldSerializeForeColor();
        }

        [Category("Appearance - Roller"), System.Xml.Serialization.XmlAttribute]
        [Description("The font used to display the text within the touch picker.")]
        public Font RollerFont { get { return this.DropDownRoller.Font; } set { this.DropDownRoller.Font = value; } }
        /// <summary>
        /// Like the other ShouldSerialize methods, this defers to the roller's own rule, here for
        /// its font.
        /// </summary>
        private bool ShouldSerializeRollerFont()
        {
            return this.DropDownRoller.ShouldSerializeFont();
        }

        [Category("Appearance - Roller"), System.Xml.Serialization.XmlAttribute, DefaultValue(typeof(Color), "#FF4169E1")]
        [Description("The font used to display the active text within the touch picker.")]
        public Color RollerDefaultValueColor { get { return this.DropDownRoller.DefaultValueColor; } set { this.DropDownRoller.DefaultValueColor = value; } }

        [Category("Appearance - Roller"), System.Xml.Serialization.XmlAttribute, DefaultValue(typeof(Color), "Transparent")]
        [Description("The color used to display the selected text within the touch picker.")]
        public Color RollerSelectedForeColor { get { return this.DropDownRoller.SelectedForeColor; } set { this.DropDownRoller.SelectedForeColor = value; } }

        [Category("DropDown"), System.Xml.Serialization.XmlAttribute, DefaultValue(5)]
        [Description("Specifies the minute interval for the Minute roller.")]
        public int MinuteInterval { get { return this.DropDownRoller.MinuteInterval; } set { this.DropDownRoller.MinuteInterval = value; } }

        [Category("DropDown"), System.Xml.Serialization.XmlAttribute, Localizable(true), DefaultValue("None")]
        [Description("The NONE text displayed on the None Button.")]
        public string NoneText
        {
            get
            {
                // ButtonCustom2 is the button that OnButtonPressed handles by setting IsNone.
                UIButton noneButton = this.DateTimeForm.ButtonBar.Button(FormButtonsType.ButtonCustom2);
                // Reading the property writes "None" into the button when its text is empty, so a
                // getter call can change the button.
                if (noneButton != null && string.IsNullOrEmpty(noneButton.Text))
                    noneButton.Text = "None";
                return noneButton.Text;
            }
            set { this.DateTimeForm.ButtonBar.Button(FormButtonsType.ButtonCustom2).Text = value; }
        }
        [Category("DropDown"), System.Xml.Serialization.XmlAttribute, Localizable(true), DefaultValue("Today")]
        [Description("The TODAY text displayed on the Today Button.")]
        public string TodayText
        {
            get
            {
                // ButtonCustom1 is the button that OnButtonPressed handles by copying the form's
                // value.
                UIButton todayButton = this.DateTimeForm.ButtonBar.Button(FormButtonsType.ButtonCustom1);
                // Same side effect as NoneText: an empty button text is replaced with "Today" on
                // read.
                if (todayButton != null && string.IsNullOrEmpty(todayButton.Text))
                    todayButton.Text = "Today";
                return todayButton.Text;                
            }
            set { this.DateTimeForm.ButtonBar.Button(FormButtonsType.ButtonCustom1).Text = value; }
        }

        [System.Xml.Serialization.XmlIgnore, Browsable(false), Obsolete("Use property \"DropDownButtons\" instead of \"ShowNone\" ", false)]
        public bool ShowNone { get { return this.DateTimeForm.ShowNone; } set { this.DateTimeForm.ShowNone = value; } }
        [Category("DropDown"), System.Xml.Serialization.XmlAttribute, Localizable(true), DefaultValue("None")]
        [Description("The NONE text displayed on the control.")]
        public string NoneValueText
        {
            // This is the text ToString returns while IsNone is true. It lives on the form, so it
            // needs the form to exist.
            get { return this.DateTimeForm.NoneValueText; }
            set
            {
                this.DateTimeForm.NoneValueText = value;
            }
        }
        #endregion
        
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UIControl DateTimeLabel
        {
            // Another name for ContentElement, which CreateContentElement fills with a
            // UIDateTimeLabel.
            get { return this.ContentElement; }
            set { this.ContentElement = value; }
        }
        [Category("Appearance"), System.Xml.Serialization.XmlAttribute, DefaultValue(System.Windows.Forms.DateTimePickerFormat.Long),
        Description("Determines whether dates and times are displayed using standard or custom formatting.")]
        public System.Windows.Forms.DateTimePickerFormat Format
        {
            get { return m_format; }
            set
            {
                // Only a real change proceeds, so assigning the current format neither invalidates
                // nor touches the form.
                if (m_format != value)
                {
                    System.Windows.Forms.DateTimePickerFormat oldFormat = m_format;
                    m_format = value;
                    this.Invalidate();
                    UIDateTimeForm f = DateTimeForm;
                    // The form follows only if its format still equals the old value, so a format
                    // set on the form by itself is kept. Example: picker and form are both Long
                    // and Short is assigned, so the form becomes Short. Had the form been Time, it
                    // would stay Time.
                    if (f != null && oldFormat == f.Format)
                        f.Format = m_format;
                }
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), System.Xml.Serialization.XmlIgnore]
        public override string Text
        {
            // Reading Text always yields the formatted value from ToString, whatever was last
            // written to base.Text.
            get { return this.ToString(); }
            set { base.Text = value; }
        }
        [Category("Appearance"), System.Xml.Serialization.XmlAttribute, DefaultValue(""), Localizable(true)
        ,Description("The custom format string used to format the date and/or time displayed in the control.")]
        public string CustomFormat
        {
            get { return m_customFormat; }
            set
            {
                // Even an unchanged string goes through when the format is not Custom, so
                // assigning the current custom string switches the control to Custom.
                if (value != m_customFormat || m_format != System.Windows.Forms.DateTimePickerFormat.Custom)
                {
                    string oldFormat = m_customFormat;
                    m_customFormat = value;
                    // An empty or null string falls back to Long only when the format is already
                    // Custom; every other assignment that gets here sets Custom. Example: with
                    // Format Long and CustomFormat "", assigning "" again leaves Format Custom
                    // with an empty pattern.
                    if (string.IsNullOrEmpty(m_customFormat) && m_format == System.Windows.Forms.DateTimePickerFormat.Custom)
                        m_format = System.Windows.Forms.DateTimePickerFormat.Long;
                    else
                        m_format = System.Windows.Forms.DateTimePickerFormat.Custom;
                    this.Invalidate();
                    if (m_format == System.Windows.Forms.DateTimePickerFormat.Custom)
                    {
                        UIDateTimeForm f = DateTimeForm;
                        // As with Format, the form's custom format follows only if it still
                        // matched the previous one. string.Compare treats two nulls as equal.
                        if (f != null && string.Compare(oldFormat, f.CustomFormat) == 0)
                            f.CustomFormat = m_customFormat;
                    }
                }
            }
        }

        [Category("Data"), Description(""), System.Xml.Serialization.XmlAttribute, DefaultValue(false)]
        public bool IsNone
        {
            get { return this._IsNone; }
            set
            {
                // On a real change, the label text is refreshed through ToString before
                // ValueChanged fires, so handlers see the new text.
                if (this._IsNone != value)
                {
                    this._IsNone = value;
                    UIControl content = this.DateTimeLabel;
                    if (content != null)
                        content.Text = ToString();
                    this.OnValueChanged();
                }
            }
        }
        [Category("Data"), Description(""), System.Xml.Serialization.XmlIgnore]
        public DateTime Value
        {
            get { return this._DateTime; }
            set
            {
                // The event is held back while the control is none, because the displayed text
                // does not change then.
                if (this._DateTime != value)
                {
                    this._DateTime = value;
                    if (!this.IsNone)
                        this.OnValueChanged();

                    Invalidate();
                }
                // Any assignment clears IsNone, even one with an equal date. Example: IsNone is
                // true and a new date is set. The first block raises no event, then this line
                // raises exactly one through the IsNone setter.
                IsNone = false;
            }
        }

        [Category("Behavior"), Description("Gets or sets the maximum date and time that can be selected in the control.")]
        [System.Xml.Serialization.XmlAttribute, DefaultValue(typeof(DateTime), "12/31/2050 00:00:00")]
        public DateTime MaxDate { get { return this.DateTimeForm.DateTimeRoller.MaxDate; } set { this.DateTimeForm.DateTimeRoller.MaxDate = value; } }

        [Category("Behavior"), Description("Gets or sets the minimum date and time that can be selected in the control.")]
        [System.Xml.Serialization.XmlAttribute, DefaultValue(typeof(DateTime), "01/01/1900 00:00:00")]
        public DateTime MinDate { get { return this.DateTimeForm.DateTimeRoller.MinDate; } set { this.DateTimeForm.DateTimeRoller.MinDate = value; } }

        [Category("Appearance"), Description("Gets or sets the selected background color.")]
        [System.Xml.Serialization.XmlAttribute, DefaultValue(typeof(System.Drawing.Color), "Highlight")]
        public Color SelectedBackColor
        {
            get
            {
                // Reports Transparent and ignores writes whenever the content element is not a
                // UIDateTimeLabel; the three color properties below follow the same rule.
                return !(this.ContentElement is UIDateTimeLabel) ? Color.Transparent : ((UIDateTimeLabel)this.ContentElement).SelectedBackColor;
            }
            set
            {
                if (this.ContentElement is UIDateTimeLabel)
                    ((UIDateTimeLabel)this.ContentElement).SelectedBackColor = value;
            }
        }
        
        [Category("Appearance"), Description("Gets or sets the selected foreground color.")]
        [System.Xml.Serialization.XmlAttribute, DefaultValue(typeof(System.Drawing.Color), "HighlightText")]
        public Color SelectedForeColor
        {
            get
            {
                return !(this.ContentElement is UIDateTimeLabel) ? Color.Transparent : ((UIDateTimeLabel)this.ContentElement).SelectedForeColor;
            }
            set
            {
                if (this.ContentElement is UIDateTimeLabel)
                    ((UIDateTimeLabel)this.ContentElement).SelectedForeColor = value;
            }
        }

        [Category("Appearance"), Description("Gets or sets the Saturday color.")]
        [System.Xml.Serialization.XmlAttribute, DefaultValue(typeof(System.Drawing.Color), "Transparent")]
        public Color SaturdayColor 
        {
            get
            {
                return !(this.ContentElement is UIDateTimeLabel) ? Color.Transparent : ((UIDateTimeLabel)this.ContentElement).SaturdayColor;
            }
            set
            {
                if (this.ContentElement is UIDateTimeLabel)
                    ((UIDateTimeLabel)this.ContentElement).SaturdayColor = value;
            }
        }

        [Category("Appearance"), Description("Gets or sets the Sunday color.")]
        [System.Xml.Serialization.XmlAttribute, DefaultValue(typeof(System.Drawing.Color), "Transparent")]
        public Color SundayColor
        {
            get
            {
                return !(this.ContentElement is UIDateTimeLabel) ? Color.Transparent : ((UIDateTimeLabel)this.ContentElement).SundayColor;
            }
            set
            {
                if (this.ContentElement is UIDateTimeLabel)
                    ((UIDateTimeLabel)this.ContentElement).SundayColor = value;
            }
        }

        [Category("DropDown"), Description("Gets or sets the Saturday color for day roller.")]
        [System.Xml.Serialization.XmlAttribute, DefaultValue(typeof(System.Drawing.Color), "Transparent")]
        public Color RollerSaturdayColor
        {
            get
            {
                // Unlike the label colors above, the roller colors have no type check and need the
                // form to exist.
                return this.DateTimeForm.DateTimeRoller.SaturdayColor;
                
            }
            set
            {
                    this.DateTimeForm.DateTimeRoller.SaturdayColor = value;
                
            }
        }

        [Category("DropDown"), Description("Gets or sets the Sunday color for day roller.")]
        [System.Xml.Serialization.XmlAttribute, DefaultValue(typeof(System.Drawing.Color), "Transparent")]
        public Color RollerSundayColor
        {
            get
            {
                 return this.DateTimeForm.DateTimeRoller.SundayColor;
            }
            set
            {
                    this.DateTimeForm.DateTimeRoller.SundayColor = value;
            }
        }
        
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTimeFormatInfo DateTimeFormatInfo
        {
            get { return this._DateTimeFormat; }
            set
            {
                // Kept locally for ToString and also pushed to the form, so the closed and the
                // dropped-down display use the same culture data for custom formats.
                this._DateTimeFormat = value;
                this.DateTimeForm.DateTimeFormatInfo = value;
            }
        }
        
        #region Methods
        protected override UIControl CreateContentElement()
        {
            // The label's initial text comes from ToString, so it matches the state at creation.
            return new UIDateTimeLabel(this) { Layout = new ElementLayout(0, 0, this.ArrowElement.Width, 0), Text = ToString() };
        }
        protected override UIControl CreateDropDownContent()
        {
            // The form starts with the picker's formats, so the "follow only if unchanged" checks
            // in the Format and CustomFormat setters begin in step.
            UIDateTimeForm f = new UIDateTimeForm() { Format = Format, CustomFormat = CustomFormat };
            // The form's buttons and outside clicks are routed to this control's handlers, which
            // copy values back and close the drop-down.
            f.ButtonPressed += new FormButtonPressedHandler(OnButtonPressed);
            f.ClickOutside += new EventHandler(OnClickOutside);
            return f;
        }
        protected override void OnMouseDownOutsideDropDown(System.Windows.Forms.MouseEventArgs e)
        {
            // The form is told about the outside click before the drop-down is closed.
            UIDateTimeForm f = DateTimeForm;
            if (f != null)
                f.OnClickOutside(EventArgs.Empty);
            DroppedDown = false;
        }
        void OnClickOutside(object sender, EventArgs e)
        {
            DroppedDown = false;
        }
        void OnButtonPressed(object sender, FormButtonPressedEventArgs e)
        {
            UIDateTimeForm f = DateTimeForm;
            if (f == null)
                return;

            // Button types not listed here are ignored and leave the drop-down open.
            switch (e.ButtonsType)
            {
                case FormButtonsType.ButtonCustom2://none
                    // The date stays unchanged; only the none flag is set, and that raises
                    // ValueChanged if it was false.
                    IsNone = true;
                    DroppedDown = false;
                    break;
                case FormButtonsType.ButtonCancel: //cancel
                    DroppedDown = false;
                    break;
                case FormButtonsType.ButtonCustom1://today
                    // The Value setter already clears IsNone, so the following assignment has no
                    // further effect in this case.
                    Value = f.Value;
                    IsNone = false;
                    DroppedDown = false;
                    break;
                case FormButtonsType.ButtonOK: //OK
                    // The none flag is cleared first, then the form's value is copied; a changed
                    // date raises its own ValueChanged.
                    IsNone = false;
                    Value = f.Value;
                    DroppedDown = false;
                    break;
            }
        }
        public override string ToString()
        {
            // Reads the none text from the form, so it needs a UIDateTimeForm drop-down even when
            // the control is only displayed.
            if (IsNone)
                return DateTimeForm.NoneValueText;

            switch (Format)
            {
                case System.Windows.Forms.DateTimePickerFormat.Long:
                    return _DateTime.ToLongDateString();
                case System.Windows.Forms.DateTimePickerFormat.Short:
                    return _DateTime.ToShortDateString();
                case System.Windows.Forms.DateTimePickerFormat.Time:
                    return _DateTime.ToShortTimeString();
                case System.Windows.Forms.DateTimePickerFormat.Custom:
                    // Only this case uses the stored DateTimeFormatInfo together with
                    // m_customFormat.
                    return _DateTime.ToString(m_customFormat, DateTimeFormatInfo);
                default:
                    // Any Format value outside the four known ones yields an empty display string.
                    return string.Empty;
            }
        }
        protected override void OnDropDownStyleChanged()
        {
            // The label receives the TransparentMouse flag only in DropDownList style and loses it
            // in the other styles.
            ContentElement.SetFlags(ElementInternalFlags.TransparentMouse, DropDownStyle == UIComboBoxStyle.DropDownList);
        }
        protected override void OnDroppingDown(CancelEventArgs args)
        {
            UIDateTimeForm f = DateTimeForm;
            if (f != null)
            {
                // The form is loaded with the picker's current state before it is built, so the
                // roller opens on the shown value or in the none state.
                f.Value = Value;
                f.IsNone = IsNone;
                f.InitializeComponent(Size.Empty);
                f.DateTimeRoller.Focus();
                Size size = f.DesiredSize;
                // The form is at least as wide as the picker, and its desired height is kept.
                // Example: desired 180x240 on a 220-wide picker gives 220x240; at 160 wide the
                // form is left as it is.
                if (size.Width < Width)
                    f.Size = new Size(Width, size.Height);
                // The roller is initialized only after focus and the final size are set.
                f.DateTimeRoller.InitializeComponent();
            }
            // Any text selection in the label is dropped before the form appears.
            if (this.ContentElement is UIDateTimeLabel)
                ((UIDateTimeLabel)this.ContentElement).CancelSelection();
            base.OnDroppingDown(args);
        }
        protected override void OnCloseUp(EventArgs args)
        {
            UIDateTimeForm f = DateTimeForm;
            if (f != null)
            {
                // The form closes before its values are read, so the values read back are whatever
                // it holds after CloseUp.
                f.CloseUp();
                // The date is copied only when the form is not none, so a none result keeps the
                // previous date.
                if (!f.IsNone)
                    Value = f.Value;
                // This comes after the value copy because the Value setter clears IsNone. Doing it
                // last restores the form's none state.
                IsNone = f.IsNone;
            }
            base.OnCloseUp(args);
        }
        protected internal override void OnLostFocus()
        {
            // The label selection is cleared before the base focus handling runs.
            if (this.ContentElement is UIDateTimeLabel)
                ((UIDateTimeLabel)this.ContentElement).CancelSelection();
            base.OnLostFocus();
        }
        protected virtual void OnValueChanged()
        {
            // Raised with EventArgs.Empty by the IsNone and Value setters and when DateTimeForm is
            // replaced.
            if (this.ValueChangedEvent != null)
                this.ValueChangedEvent(this, EventArgs.Empty);
        }
        #endregion
    }
}
