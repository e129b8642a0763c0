/*
 * Turns a date-time format string into a row of rollers and keeps them in step with one value held
 * within MinDate..MaxDate. FormatRun.Parse cuts the format into letter runs and literals, and
 * UIDateTimeRoller.ParseFormat maps the letter runs to field types, one UIDateTimeValueRoller
 * each, optionally merging neighbouring day and month into one roller of dates. Set clamps a
 * value, refills every roller's items around it and selects the matching item. When the user turns
 * a roller, OnRollerChanged folds each roller's selection into the value through Apply and passes
 * the result back to Set. Format changes only rebuild the rollers after InitializeComponent has
 * run once.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Renvaren.UIElements
{
	public enum DateTimeValueType
	{
		Year,
		Month,
		Day,
		/// <summary>Day and month in one roller of dates.</summary>
		DayMonth,
		Hour,
		Minute,
		Second,
		AmPm,
	}

	/// <summary>A run of a date-time format: one letter repeated (Token), or literal text (Literal).</summary>
	internal struct FormatRun
	{
		/// <summary>
		/// Index of the run's first character in the format; ParseFormat uses it to cut a merged
		/// day-month token out of the format, literals included.
		/// </summary>
		public int Start;
		public string Token;
		public string Literal;

		/// <summary>Cuts f into letter runs, quoted or escaped literals (without their quotes) and single other characters.</summary>
		public static List<FormatRun> Parse(string f)
		{
			List<FormatRun> runs = new List<FormatRun>();
			for (int i = 0; i < f.Length; )
			{
				char ch = f[i];
				int n = 1;
				FormatRun r = new FormatRun { Start = i };
				// A quote opens a literal that runs to the same quote character, or to the end if
				// unclosed: for 'de' at i=0, end is 3, n is 4 and Literal is "de". Math.Max keeps
				// a lone trailing quote (n=1) from asking for a negative length.
				if (ch == '\'' || ch == '"')
				{
					int end = f.IndexOf(ch, i + 1);
					n = (end < 0 ? f.Length : end + 1) - i;
					r.Literal = f.Substring(i + 1, Math.Max(0, n - 2));
				}
				else if (ch == '\\' && i + 1 < f.Length)
				{
					n = 2;
					r.Literal = f.Substring(i + 1, 1);
				}
				else if (char.IsLetter(ch))
				{
					// Repeats of one letter form one token, so "MMMM" is a single run of length 4
					// while "Md" gives two runs.
					while (i + n < f.Length && f[i + n] == ch)
						n++;
					r.Token = f.Substring(i, n);
				}
				else
					r.Literal = ch.ToString();
				runs.Add(r);
				i += n;
			}
			return runs;
		}
	}

	/// <summary>
	/// One roller of a <see cref="UIDateTimeRoller"/>: the years, months, days, dates, hours,
	/// minutes, seconds or AM/PM allowed around the owner's value and range.
	/// </summary>
	public class UIDateTimeValueRoller : UIRoller
	{
		/// <summary>
		/// The token's letter case and length decide how items are written, for example names or
		/// numbers for months.
		/// </summary>
		internal UIDateTimeValueRoller(UIDateTimeRoller owner, DateTimeValueType type, string token)
		{
			m_owner = owner;
			m_type = type;
			m_token = token;
		}

		public DateTimeValueType ValueType
		{
			get { return m_type; }
		}

		/// <summary>
		/// This is the number of items allowed, not the list's length: a month list always holds
		/// twelve names while m_count may be fewer.
		/// </summary>
		internal override int ItemCount
		{
			get { return m_count; }
		}

		internal override object GetItem(int index)
		{
			return GetItemText(index);
		}

		internal override string GetItemText(int index)
		{
			return m_list == null ? null : m_list[index];
		}

		/// <summary>Fills the items for value v within min..max; returns the index of v.</summary>
		internal int Fill(DateTime v, DateTime min, DateTime max)
		{
			DateTimeFormatInfo fi = CultureInfo.CurrentCulture.DateTimeFormat;
			// The list object is reused across calls; a DayMonth roller swaps it for a
			// DayMonthList the first time.
			DateTimeList l = m_list ?? new DateTimeList();
			int index;
			switch (m_type)
			{
				case DateTimeValueType.Year:
					// One item per year from min.Year to max.Year: with the form's range
					// 1900..2050 that is 151 items, and 1987 is index 87. A one- or two-letter
					// year token still shows four digits.
					l.SetItemCount(min.Year, max.Year - min.Year + 1, 1);
					l.TextFormat = m_token.Length <= 2 ? "{0:0000}" : "{0}";
					m_count = l.Count;
					index = v.Year - min.Year;
					break;
				case DateTimeValueType.Month:
					// Months outside the range are cut off by shifting: if min is 15 March of v's
					// year, first is 3, IndexShift 2, m_count 10, and March is index 0.
					int first = v.Year == min.Year ? min.Month : 1, last = v.Year == max.Year ? max.Month : 12;
					string[] names = new string[12];
					for (int i = 0; i < 12; i++)
						names[i] = m_token.Length >= 4 ? fi.MonthNames[i] : m_token.Length == 3 ? fi.AbbreviatedMonthNames[i] :
							(i + 1).ToString(m_token.Length == 2 ? "00" : "0");
					l.OptionalValues = names;
					l.SetItemCount(0, 12, 1);
					l.IndexShift = first - 1;
					m_count = last - first + 1;
					index = v.Month - first;
					break;
				case DateTimeValueType.Day:
					// Days are clipped to min's day in min's month and to max's day in max's
					// month, otherwise 1 to the month's length; February 2024 gives 1..29.
					int from = v.Year == min.Year && v.Month == min.Month ? min.Day : 1;
					int to = v.Year == max.Year && v.Month == max.Month ? max.Day : DateTime.DaysInMonth(v.Year, v.Month);
					l.SetItemCount(from, to - from + 1, 1);
					l.TextFormat = m_token.Length == 2 ? "{0:00}" : "{0}";
					m_count = l.Count;
					index = v.Day - from;
					break;
				case DateTimeValueType.DayMonth:
					DayMonthList dm = l as DayMonthList;
					if (dm == null)
						l = dm = new DayMonthList(min.Date, max.Date.AddDays(1), "{0:" + m_token + "}");
					else
						dm.SetItemCount(min.Date, max.Date.AddDays(1));
					m_count = dm.Count;
					index = dm.DateToIndex(v.Date);
					break;
				case DateTimeValueType.Hour:
					// A lower-case h means 12-hour: items 0..11 show as 12, 1, ..., 11, and 15:00
					// selects index 3.
					bool h12 = char.IsLower(m_token[0]);
					l.SetItemCount(0, h12 ? 12 : 24, 1);
					l.TextFormat = m_token.Length == 2 ? "{0:00}" : "{0}";
					if (h12)
					{
						string[] hours = new string[12];
						for (int i = 0; i < 12; i++)
							hours[i] = string.Format(l.TextFormat, i == 0 ? 12 : i);
						l.OptionalValues = hours;
					}
					m_count = l.Count;
					index = h12 ? v.Hour % 12 : v.Hour;
					break;
				case DateTimeValueType.AmPm:
					// Hours 0..11 select the AM designator, 12..23 the PM one.
					l.OptionalValues = new object[] { fi.AMDesignator, fi.PMDesignator };
					l.SetItemCount(0, 2, 1);
					m_count = 2;
					index = v.Hour / 12;
					break;
				default:
					// With MinuteInterval 5 the minutes step by 5; 37 minutes gives index 37/5 =
					// 7, which Apply turns back into 35.
					int step = m_type == DateTimeValueType.Minute ? Math.Max(1, m_owner.MinuteInterval) : 1;
					l.SetItemCount(0, 60, step);
					l.TextFormat = "{0:00}";
					m_count = l.Count;
					index = (m_type == DateTimeValueType.Minute ? v.Minute : v.Second) / step;
					break;
			}
			m_list = l;
			ResetAutoCellSize(true);
			// The item list may have changed length, so cell sizes are reset and the scroll
			// position set again.
			SetScroll(ScrollPosition, false);
			return index;
		}

		/// <summary>Puts the value of the selected item into v.</summary>
		internal DateTime Apply(DateTime v)
		{
			int i = SelectedIndex;
			// A roller with no selection or no list leaves v as it is.
			if (i < 0 || m_list == null)
				return v;
			int year = v.Year, month = v.Month, day = v.Day, hour = v.Hour, minute = v.Minute, second = v.Second;
			switch (m_type)
			{
				case DateTimeValueType.Year: year = m_list.FirstValue + i; break;
				case DateTimeValueType.Month: month = i + m_list.IndexShift + 1; break;
				case DateTimeValueType.Day: day = m_list.FirstValue + i; break;
				case DateTimeValueType.DayMonth:
					DateTime d = ((DayMonthList)m_list).IndexToDate(i);
					year = d.Year;
					month = d.Month;
					day = d.Day;
					break;
				// In 12-hour mode the index keeps v's half of the day: with v at 15:00 and index 4
				// selected, hour becomes 4 + 12 = 16.
				case DateTimeValueType.Hour: hour = m_count == 12 ? i + hour / 12 * 12 : i; break;
				// Keeps the hour within its half and picks the half: hour 16 with index 0 becomes
				// 4.
				case DateTimeValueType.AmPm: hour = hour % 12 + 12 * i; break;
				case DateTimeValueType.Minute: minute = i * m_list.Step; break;
				case DateTimeValueType.Second: second = i; break;
			}
			// The day is clamped to the target month, so 31 January with February chosen becomes
			// the month's last day; rollers applied later see this value. Parts below a second are
			// dropped.
			return new DateTime(year, month, Math.Min(day, DateTime.DaysInMonth(year, month)), hour, minute, second);
		}

		/// <summary>Days are coloured: the default value's day, Saturdays and Sundays.</summary>
		internal override void OnTemplateData(UIControl template, int index)
		{
			Color c = Color.Empty;
			// Only day and date items get day colours; the default value's date is tested first,
			// so it keeps DefaultValueColor even on a weekend.
			if (m_type == DateTimeValueType.Day || m_type == DateTimeValueType.DayMonth)
			{
				DateTime v = m_owner.Value;
				// A Day item's date takes the owner's year and month with FirstValue + index as
				// the day.
				DateTime d = m_type == DateTimeValueType.DayMonth ? ((DayMonthList)m_list).IndexToDate(index) :
					new DateTime(v.Year, v.Month, m_list.FirstValue + index);
				if (d == m_owner.DefaultValue.Date)
					c = m_owner.DefaultValueColor;
				else if (d.DayOfWeek == DayOfWeek.Saturday)
					c = m_owner.SaturdayColor;
				else if (d.DayOfWeek == DayOfWeek.Sunday)
					c = m_owner.SundayColor;
			}
			// Items without a day colour use the selected or normal fore colour.
			if (c.IsEmpty)
				c = template == SelectedDataTemplate ? m_owner.SelectedForeColor : m_owner.ForeColor;
			template.ForeColor = c;
		}

		private UIDateTimeRoller m_owner;
		private DateTimeValueType m_type;
		private string m_token;
		internal DateTimeList m_list;
		private int m_count;
	}

	/// <summary>
	/// A date/time picker made of rollers, one for each field of its format, kept within
	/// MinDate..MaxDate.
	/// </summary>
	public class UIDateTimeRoller : UIRollerPanel
	{
		public DateTimePickerFormat Format
		{
			get { return m_format; }
			set
			{
				m_format = value;
				Rebuild();
			}
		}

		public string CustomFormat
		{
			get { return m_customFormat; }
			set
			{
				m_customFormat = value;
				Rebuild();
			}
		}

		/// <summary>Whether adjacent day and month fields share one roller of dates.</summary>
		public bool EnableMergedDayMonthRoller
		{
			get { return m_merged; }
			set
			{
				m_merged = value;
				Rebuild();
			}
		}

		public DateTime MinDate
		{
			get { return m_min; }
			set
			{
				m_min = value;
				// Raising MinDate above MaxDate drags MaxDate along, then Set clamps the value
				// into the new range and refills the rollers.
				if (m_max < value)
					m_max = value;
				Set(m_value, 0);
			}
		}

		public DateTime MaxDate
		{
			get { return m_max; }
			set
			{
				m_max = value;
				if (m_min > value)
					m_min = value;
				Set(m_value, 0);
			}
		}

		public DateTime Value
		{
			get { return m_value; }
			set { Set(value, 0); }
		}

		/// <summary>The value drawn in DefaultValueColor; today unless set.</summary>
		public DateTime DefaultValue
		{
			get { return m_defaultValue; }
			set
			{
				m_defaultValue = value;
				Invalidate();
			}
		}

		/// <summary>
		/// ShouldSerializeDefaultValue and ResetDefaultValue follow the naming pattern the Windows
		/// Forms designer looks for.
		/// </summary>
		protected bool ShouldSerializeDefaultValue()
		{
			return m_defaultValue != DateTime.Today;
		}

		public void ResetDefaultValue()
		{
			DefaultValue = DateTime.Today;
		}

		public int MinuteInterval
		{
			get { return m_minuteInterval; }
			set
			{
				// Clamped to 1..30: 0 becomes 1 and 45 becomes 30.
				m_minuteInterval = Math.Max(1, Math.Min(30, value));
				Set(m_value, 0);
			}
		}

		public Color DefaultValueColor
		{
			get { return m_defaultValueColor; }
			set { m_defaultValueColor = value; Invalidate(); }
		}

		public Color SaturdayColor
		{
			get { return m_saturdayColor; }
			set { m_saturdayColor = value; Invalidate(); }
		}

		public Color SundayColor
		{
			get { return m_sundayColor; }
			set { m_sundayColor = value; Invalidate(); }
		}

		public Color SelectedForeColor
		{
			get { return m_selectedForeColor; }
			set { m_selectedForeColor = value; Invalidate(); }
		}

		public UIDateTimeValueRoller GetDateTimeRoller(DateTimeValueType type)
		{
			// Returns the first roller of that type, or null; after a day-month merge there is no
			// Year roller.
			foreach (UIDateTimeValueRoller r in Rollers)
				if (r.ValueType == type)
					return r;
			return null;
		}

		/// <summary>Builds the rollers for the format; call after the format and size are set.</summary>
		public void InitializeComponent()
		{
			foreach (UIRoller r in Rollers)
				r.Dispose();
			Rollers.Clear();
			List<KeyValuePair<DateTimeValueType, string>> fields = ParseFormat();
			for (int i = 0; i < fields.Count; i++)
			{
				UIDateTimeValueRoller r = new UIDateTimeValueRoller(this, fields[i].Key, fields[i].Value);
				r.EnableLoopScroll = fields[i].Key >= DateTimeValueType.Hour && fields[i].Key != DateTimeValueType.AmPm;
				r.SelectedIndexChanged += OnRollerChanged;
				Rollers.Add(r);
			}
			m_initialized = true;
			Set(m_value, 0);
			OnArrangeChildren();
		}

		private void Rebuild()
		{
			if (m_initialized)
				InitializeComponent();
		}

		/// <summary>The fields of the format in order, each once; day and month merged when adjacent.</summary>
		private List<KeyValuePair<DateTimeValueType, string>> ParseFormat()
		{
			DateTimeFormatInfo fi = CultureInfo.CurrentCulture.DateTimeFormat;
			// Time uses the long time pattern, so seconds get a roller when the culture shows
			// them; Custom without a custom format falls back to the short date pattern.
			string f = m_format == DateTimePickerFormat.Long ? fi.LongDatePattern : m_format == DateTimePickerFormat.Short ? fi.ShortDatePattern :
				m_format == DateTimePickerFormat.Time ? fi.LongTimePattern : string.IsNullOrEmpty(m_customFormat) ? fi.ShortDatePattern : m_customFormat;
			List<KeyValuePair<DateTimeValueType, string>> fields = new List<KeyValuePair<DateTimeValueType, string>>();
			List<int> starts = new List<int>();
			foreach (FormatRun run in FormatRun.Parse(f))
			{
				if (run.Token == null)
					continue;
				DateTimeValueType type;
				bool field = true;
				switch (run.Token[0])
				{
					case 'y': type = DateTimeValueType.Year; break;
					case 'M': type = DateTimeValueType.Month; break;
					// A d run longer than two letters is a weekday name and gets no roller.
					case 'd': type = DateTimeValueType.Day; field = run.Token.Length <= 2; break;
					case 'h': case 'H': type = DateTimeValueType.Hour; break;
					case 'm': type = DateTimeValueType.Minute; break;
					case 's': type = DateTimeValueType.Second; break;
					case 't': type = DateTimeValueType.AmPm; break;
					// Other letters get no roller; Year only fills the variable here.
					default: type = DateTimeValueType.Year; field = false; break;
				}
				// Only the first run of each type gets a roller, so a format naming the day twice
				// still has one day roller.
				if (field && !fields.Exists(p => p.Key == type))
				{
					fields.Add(new KeyValuePair<DateTimeValueType, string>(type, run.Token));
					starts.Add(run.Start);
				}
			}
			int d = fields.FindIndex(p => p.Key == DateTimeValueType.Day), m = fields.FindIndex(p => p.Key == DateTimeValueType.Month);
			// Day and month must be neighbours among the fields. For "dd MMMM yyyy" the token is
			// "dd MMMM", from the day run's start to the month run's end; the year roller goes,
			// since each merged date carries its year.
			if (m_merged && d >= 0 && m >= 0 && Math.Abs(d - m) == 1)
			{
				int a = Math.Min(d, m), b = Math.Max(d, m);
				string token = f.Substring(starts[a], starts[b] + fields[b].Value.Length - starts[a]);
				fields[a] = new KeyValuePair<DateTimeValueType, string>(DateTimeValueType.DayMonth, token);
				fields.RemoveAt(b);
				fields.RemoveAll(p => p.Key == DateTimeValueType.Year);
			}
			return fields;
		}

		internal override int WidthWeight(UIRoller roller)
		{
			// The first item's length plus one, at least 3: "2024" weighs 5, two-digit minutes
			// weigh 3.
			string s = roller.ItemCount > 0 ? roller.GetItemText(0) : null;
			return Math.Max(2, s != null ? s.Length : 0) + 1;
		}

		/// <summary>Sets the value, kept within MinDate..MaxDate, and turns the rollers to it.</summary>
		public void Set(DateTime tm, int animationTime)
		{
			if (tm < m_min)
				tm = m_min;
			if (tm > m_max)
				tm = m_max;
			m_value = tm;
			// While this flag is set OnRollerChanged ignores the selection changes made here
			// instead of calling Set again.
			m_updating = true;
			foreach (UIDateTimeValueRoller r in Rollers)
			{
				// Every roller is refilled from the clamped value, since a new year or month
				// changes which months and days are allowed.
				int i = r.Fill(tm, m_min, m_max);
				r.SetSelectedIndex(i, ChangeAction.Code, false, 0);
				r.EnsureIndexVisible(i, animationTime);
			}
			m_updating = false;
			Invalidate();
		}

		private void OnRollerChanged(object sender, SelectedIndexChangedEventArgs e)
		{
			if (m_updating)
				return;
			// Each roller's selection is applied in turn from the current value; Set then clamps
			// the result and reshapes the lists with 150 as the animation time.
			DateTime v = m_value;
			foreach (UIDateTimeValueRoller r in Rollers)
				v = r.Apply(v);
			Set(v, 150);
		}

		private DateTimePickerFormat m_format = DateTimePickerFormat.Long;
		private string m_customFormat;
		private bool m_merged;
		private bool m_initialized;
		private bool m_updating;
		/// <summary>
		/// The range starts at the Windows Forms DateTimePicker limits until MinDate or MaxDate is
		/// set.
		/// </summary>
		private DateTime m_min = DateTimePicker.MinimumDateTime;
		private DateTime m_max = DateTimePicker.MaximumDateTime;
		private DateTime m_value = DateTime.Now;
		private DateTime m_defaultValue = DateTime.Today;
		private int m_minuteInterval = 1;
		private Color m_defaultValueColor = Color.Green;
		private Color m_saturdayColor = Color.SteelBlue;
		private Color m_sundayColor = Color.Red;
		private Color m_selectedForeColor = Color.Black;
	}
}
