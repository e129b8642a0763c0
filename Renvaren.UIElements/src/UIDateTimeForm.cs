using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Renvaren.Drawing;

namespace Renvaren.UIElements
{
	/// <summary>
	/// The drop-down of a date-time picker, or the page of a date-time option: a title, a
	/// <see cref="UIDateTimeRoller"/> and a button bar. It keeps its own copy of the value and the
	/// none state, which the buttons set before ButtonPressed: OK takes the rollers' value, Today
	/// today's date, None the none state; Cancel and a click outside leave them.
	/// </summary>
	public class UIDateTimeForm : UIBaseForm
	{
		public UIDateTimeForm()
		{
			m_title.Font = Style.DefaultFonts.Title;
			AddElement(m_title);
			AddElement(m_roller);
			AddElement(m_bar);
			m_roller.MinuteInterval = 5;
			m_roller.DefaultValueColor = Color.RoyalBlue;
			m_roller.MinDate = new DateTime(1900, 1, 1);
			m_roller.MaxDate = new DateTime(2050, 12, 31);
			for (int i = 0; i < 4; i++)
			{
				FormButtonsType type = (FormButtonsType)i;
				m_bar.Button(type).Click += delegate { OnButtonPressed(type); };
			}
			FormButtons = DateTimeButtons.Default;
		}

		public UIDateTimeRoller DateTimeRoller
		{
			get { return m_roller; }
		}

		public UIFormButtonBar ButtonBar
		{
			get { return m_bar; }
		}

		#region Format and title
		public DateTimePickerFormat Format
		{
			get { return m_roller.Format; }
			set { m_roller.Format = value; }
		}

		/// <summary>Setting a custom format selects Custom; clearing it goes back from Custom to Long.</summary>
		public string CustomFormat
		{
			get { return m_roller.CustomFormat; }
			set
			{
				m_roller.CustomFormat = value;
				if (!string.IsNullOrEmpty(value))
					m_roller.Format = DateTimePickerFormat.Custom;
				else if (m_roller.Format == DateTimePickerFormat.Custom)
					m_roller.Format = DateTimePickerFormat.Long;
			}
		}

		public bool EnableMergedDayMonthRoller
		{
			get { return m_roller.EnableMergedDayMonthRoller; }
			set { m_roller.EnableMergedDayMonthRoller = value; }
		}

		public DateTimeFormatInfo DateTimeFormatInfo
		{
			set { m_dateTimeFormat = value; }
		}

		public DateTimeTitleMode TitleMode { get; set; }

		/// <summary>{0} is the value, {1} the value in the form's format (or NoneValueText).</summary>
		public string TitleFormat { get; set; } = "{1}";

		public string TitleText
		{
			get
			{
				string text;
				switch (Format)
				{
					case DateTimePickerFormat.Short: text = m_value.ToShortDateString(); break;
					case DateTimePickerFormat.Time: text = m_value.ToShortTimeString(); break;
					case DateTimePickerFormat.Custom: text = m_value.ToString(CustomFormat, m_dateTimeFormat); break;
					default: text = m_value.ToLongDateString(); break;
				}
				return string.Format(TitleFormat, m_value, IsNone ? NoneValueText : text);
			}
		}
		#endregion

		#region Value and buttons
		/// <summary>The value, kept within the roller's MinDate..MaxDate; setting it turns the rollers.</summary>
		public DateTime Value
		{
			get { return m_value; }
			set
			{
				m_roller.Value = value;
				m_value = m_roller.Value;
			}
		}

		public bool IsNone { get; set; }

		public string NoneValueText { get; set; } = "None";

		public DateTimeButtons FormButtons
		{
			get { return m_formButtons; }
			set
			{
				m_formButtons = value;
				if (value == DateTimeButtons.Buttons_OKTodayCancel)
					m_bar.ShowButtons(FormButtonsType.ButtonOK, FormButtonsType.ButtonCustom1, FormButtonsType.ButtonCancel);
				else
					m_bar.ShowButtons(FormButtonsType.ButtonCustom2, FormButtonsType.ButtonCustom1, FormButtonsType.ButtonOK);
			}
		}

		public bool ShowNone
		{
			get { return m_bar.Button(FormButtonsType.ButtonCustom2).Visible; }
			set
			{
				m_bar.Button(FormButtonsType.ButtonCustom2).Visible = value;
				m_bar.OnArrangeChildren();
			}
		}

		public event FormButtonPressedHandler ButtonPressed;

		private void OnButtonPressed(FormButtonsType type)
		{
			switch (type)
			{
				case FormButtonsType.ButtonOK:
					m_value = m_roller.Value;
					IsNone = false;
					break;
				case FormButtonsType.ButtonCustom1:
					Value = DateTime.Today + m_roller.Value.TimeOfDay;
					IsNone = false;
					break;
				case FormButtonsType.ButtonCustom2:
					IsNone = true;
					break;
			}
			if (ButtonPressed != null)
				ButtonPressed(this, new FormButtonPressedEventArgs(type));
		}

		public event EventHandler ClickOutside;

		public void OnClickOutside(EventArgs e)
		{
			if (ClickOutside != null)
				ClickOutside(this, e);
		}

		/// <summary>The form closes: the rollers stop turning.</summary>
		public void CloseUp()
		{
			foreach (UIRoller r in m_roller.Rollers)
				r.StopScroll();
		}
		#endregion

		#region Layout
		/// <summary>Sizes the form (to its desired size when size is empty) and builds the rollers.</summary>
		public override void InitializeComponent(Size size)
		{
			m_title.Text = TitleText;
			base.InitializeComponent(size);
			OnArrangeChildren();
			m_roller.InitializeComponent();
		}

		protected override Size OnCalculateDesiredContentSize()
		{
			int buttons = 0;
			for (int i = 0; i < 4; i++)
				if (m_bar.Button((FormButtonsType)i).Visible)
					buttons++;
			Size roller = m_roller.DefaultSize, bar = m_bar.DefaultSize;
			return new Size(Math.Max(roller.Width, buttons * (m_bar.ButtonWidth + 4) + 4), m_title.FontHeight + 8 + roller.Height + bar.Height);
		}

		internal override void OnArrangeChildren()
		{
			Rectangle c = ContentRectangle;
			int top = m_title.FontHeight + 8, bar = m_bar.DefaultSize.Height;
			m_title.SetBounds(new Rectangle(c.X, c.Y, c.Width, top));
			m_roller.SetBounds(new Rectangle(c.X, c.Y + top, c.Width, c.Height - top - bar));
			m_bar.SetBounds(new Rectangle(c.X, c.Bottom - bar, c.Width, bar));
		}
		#endregion

		private UILabel m_title = new UILabel { TextAlignment = Alignment.MiddleCenter, WordWrap = false };
		private UIDateTimeRoller m_roller = new UIDateTimeRoller();
		private UIFormButtonBar m_bar = new UIFormButtonBar();
		private DateTimeButtons m_formButtons;
		private DateTimeFormatInfo m_dateTimeFormat = DateTimeFormatInfo.CurrentInfo;
		private DateTime m_value = DateTime.Now;
	}
}
