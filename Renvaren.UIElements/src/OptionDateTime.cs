/*
 * Holds one DateTime value, shows it as text according to Format and CustomFormat, and lets the
 * user edit it in a picker form that is created on first use. GetForm builds the picker once and
 * copies the format settings into it. On every call it refreshes the picker's value, container and
 * size. OnButtonPressed writes the picker's value back through Value, which raises the changing
 * and changed events, and then returns the view to its previous page. The Format, CustomFormat and
 * DateTimeFormatInfo setters update an existing picker.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;

namespace Renvaren.UIElements
{
    [Designer(typeof(Renvaren.UIElements.Design.OptionPageDesigner), typeof(IDesigner))]
    public class OptionDateTime : OptionBasePage
    {
        //ITEM /////////////////////////////////////////////////////
        #region Constructor, Destructor
        public OptionDateTime()
            : base()
        {
        }

        public OptionDateTime(string title)
            : base(title)
        {
        }

        public OptionDateTime(OptionLabelType type, string title, string subtitle)
            : base(type, title, subtitle)
        {
        }

        /// <summary>
        /// Releases the picker built by GetForm. Clearing the field means a later GetForm call
        /// builds a fresh picker instead of reusing the disposed one.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && _DateTimeForm != null)
            {
                _DateTimeForm.Dispose();
                _DateTimeForm = null;
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Properties and methods
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string Text
        {
            // Reads are computed from Value and Format, so the displayed label follows the date.
            // Writes still go to the base text.
            get { return ToString(); }
            set { base.Text = value; }
        }

        internal override string DisplayText
        {
            get { return ToString(); }
        }

        private UIDateTimeForm _DateTimeForm;
        /// <summary>
        /// Starts at the current local time when the item is constructed.
        /// </summary>
        private DateTime _DateTime = DateTime.Now;
        private DateTimeFormatInfo _DateTimeFormat = DateTimeFormatInfo.CurrentInfo;


        [Description(""), XmlIgnore, Category("Appearance")]
        public DateTime Value
        {
            get { return _DateTime; }
            set
            {
                // Only a real change does anything. The changing handler gets the old and new
                // dates and can cancel the change or substitute another value. The item is redrawn
                // only after the new value is stored.
                if (_DateTime != value)
                {
                    UIOptionItemChangingEventArgs e = new UIOptionItemChangingEventArgs(this, this._DateTime, value);
                    OnItemChanging(e);
                    if (e.Cancel)
                        return;

                    // The handler's NewValue is cast back to DateTime, so a handler that puts in
                    // another type makes this cast throw InvalidCastException.
                    value = (DateTime)e.NewValue;
                    this._DateTime = value;
                    this.Invalidate();
                    OnItemChanged(new UIOptionActionEventArgs(this));
                }
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTimeFormatInfo DateTimeFormatInfo
        {
            get { return _DateTimeFormat; }
            set
            {
                _DateTimeFormat = value;
                // An already-created picker follows the new culture info; a picker created later
                // takes it in GetForm.
                if (this.DateTimeForm != null)
                    this.DateTimeForm.DateTimeFormatInfo = value;
            }
        }

        private string m_customFormat = string.Empty;
        private DateTimePickerFormat m_format = DateTimePickerFormat.Long;


        [XmlAttribute, Category("Appearance")]
        [Description("Determines whether dates and times are displayed using standard or custom formatting.")]
        [DefaultValue(DateTimePickerFormat.Long)]
        public DateTimePickerFormat Format
        {
            get
            {
                return m_format;
            }
            set
            {
                if (this.m_format != value)
                {
                    // The old format is kept so the picker is updated only when its Format still
                    // equals that old value. A picker whose Format was set separately keeps its
                    // own setting.
                    DateTimePickerFormat format = this.m_format;
                    this.m_format = value;
                    this.Invalidate();
                    UIDateTimeForm form = this.DateTimeForm;
                    if (form != null && format == form.Format)
                    {
                        form.Format = this.m_format;
                    }
                }
            }
        }

        [
            DefaultValue(""),
            Localizable(true),
            XmlAttribute, Category("Appearance"),
            Description("The custom format string used to format the date and/or time displayed in the option item.")
        ]
        public string CustomFormat
        {
            get
            {
                return m_customFormat;
            }
            set
            {
                // Runs even for an unchanged string whenever Format is not Custom, so any
                // assignment switches Format to Custom. For example, with Format Long, setting
                // "HH:mm" gives Format Custom. Clearing the string while Format is Custom falls
                // back to Long. An empty string assigned while Format is something else takes the
                // else branch and sets Custom.
                if ((value != m_customFormat) || (m_format != DateTimePickerFormat.Custom))
                {
                    string customFormat = this.m_customFormat;
                    m_customFormat = value;
                    if (string.IsNullOrEmpty(m_customFormat) && m_format == DateTimePickerFormat.Custom)
                    {
                        // The field is written directly rather than through Format, so an existing
                        // picker's Format is not touched by this setter.
                        m_format = DateTimePickerFormat.Long;
                    }
                    else
                    {
                        m_format = DateTimePickerFormat.Custom;
                    }

                    this.Invalidate();
                    if (m_format == DateTimePickerFormat.Custom)
                    {
                        UIDateTimeForm form = this.DateTimeForm;
                        // As in Format, the picker's custom string is replaced only if it still
                        // matches the previous one.
                        if (form != null && string.Compare(customFormat, form.CustomFormat) == 0)
                        {
                            form.CustomFormat = this.m_customFormat;
                        }
                    }
                }
            }
        }

        public override string ToString()
        {
            // The three standard formats use DateTime's own methods with the current culture. Only
            // Custom uses the stored DateTimeFormatInfo. Example: Custom with "HH:mm" gives the
            // hour and minute only.
            switch (Format)
            {
                case DateTimePickerFormat.Long:
                    return _DateTime.ToLongDateString();
                case DateTimePickerFormat.Short:
                    return _DateTime.ToShortDateString();
                case DateTimePickerFormat.Time:
                    return _DateTime.ToShortTimeString();
                case DateTimePickerFormat.Custom:
                    return _DateTime.ToString(m_customFormat, this.DateTimeFormatInfo);
                default:
                    // Reached only for enum values outside the four named formats.
                    return string.Empty;
            }
        }

        private UIDateTimeForm DateTimeForm
        {
            get { return _DateTimeForm; }
        }
        #endregion

        #region Drawing
        /// <summary>
        /// The picker is created once. Its Value is reset on each call, so it opens at the item's
        /// current date even after a Cancel.
        /// </summary>
        protected internal override UIBaseForm GetForm(UIOptionView view)
        {
            if (_DateTimeForm == null)
            {
                _DateTimeForm = new UIDateTimeForm()
                {
                    Visible = false,
                    Format = Format,
                    CustomFormat = CustomFormat,
                    DateTimeFormatInfo = DateTimeFormatInfo,
                    FormButtons = DateTimeButtons.Buttons_OKTodayCancel
                };

                // Subscribed only at creation, so repeated GetForm calls never add duplicate
                // handlers.
                _DateTimeForm.ButtonPressed += new FormButtonPressedHandler(OnButtonPressed);
            }
            _DateTimeForm.Value = Value;

            // Remembers the view for OnButtonPressed and re-parents the picker only when the view
            // differs from last time.
            if (m_optionView != view)
            {
                m_optionView = view;
                _DateTimeForm.SetContainer(view.ElementContainer, null);
            }

            // Run on every call with the view's current size, after the container is set.
            _DateTimeForm.InitializeComponent(view.Size);
            return _DateTimeForm;
        }
        #endregion

        #region Events

        private UIOptionView m_optionView;

        /// <summary>
        /// Needs GetForm to have run first, because it uses m_optionView and _DateTimeForm. Cancel
        /// leaves Value alone. OK and the two custom button types copy the picker's date into
        /// Value. Any other button type is ignored and the page stays open.
        /// </summary>
        private void OnButtonPressed(object sender, FormButtonPressedEventArgs e)
        {
            switch (e.ButtonsType)
            {
                case FormButtonsType.ButtonCancel:
                    m_optionView.BackToPreviousPage();
                    break;
                case FormButtonsType.ButtonOK:
                case FormButtonsType.ButtonCustom1:
                case FormButtonsType.ButtonCustom2:
                    // Assigning through Value lets a changing handler veto the date. The page is
                    // closed either way.
                    Value = _DateTimeForm.Value;
                    m_optionView.BackToPreviousPage();
                    break;
                default:
                    break;
            }
        }
        #endregion
    }
    
}
