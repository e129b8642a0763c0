/*
 * DateTimeList turns a count of rows into display strings, either by formatting a computed number
 * or by reading a fixed array of values shifted by an offset. DayMonthList reuses the count logic
 * but maps each row to a calendar day counted from a first date, and shows "Today" on the row
 * whose day is the current date. Callers set the range through SetItemCount, whose result reports
 * whether the first value or the row count changed. They then read rows through the indexer and
 * Count.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Xml.Serialization;
using Renvaren.UIElements.Themes;
using NativeMethods = Renvaren.NativeMethods;

namespace Renvaren.UIElements
{
	/// <summary>
	/// Dynamic range of strings based on int values.
	/// </summary>
	internal class DateTimeList
	{
		private int m_firstValue;
		private int m_itemCount;
		private int m_step =1;
		private int m_indexShift;
		private object[] m_optionalValues;
		public string TextFormat = "{0:00}";

		#region CONSTRUCTORS
		public DateTimeList() 
		{
		}
		#endregion

		/// <summary>
		/// Row count is count divided by step with integer division, so count 60 with step 5 gives
		/// 12 rows and count 7 with step 2 gives 3. A step of zero throws DivideByZeroException. A
		/// change to the step alone does not make the result true.
		/// </summary>
		public bool SetItemCount(int firstValue, int count, int step)
		{
			int oldFirstValue = m_firstValue;
			int oldItemCount = m_itemCount;
			this.m_step = step;
			this.m_firstValue = firstValue;
			this.m_itemCount = count / this.m_step;
			return (oldFirstValue != m_firstValue || oldItemCount != m_itemCount);
		}

		public object [] OptionalValues
		{
			get	{ return m_optionalValues;}
			set {m_optionalValues = value;}
		}

		public int FirstValue {get{return m_firstValue;}}
		
		public int IndexShift 
		{
			get	{return m_indexShift;}
			// Values outside 0 to Count-1 are ignored silently, so the shift only changes when the
			// rows already exist.
			set
			{
				if (value >= 0 && value < m_itemCount)
					m_indexShift = value;
			}
		}
		
		public int Step {get{return m_step;}}
		public virtual string this [int index]
		{
			get 
			{
				// With optional values set, the shifted index is bounds-checked and returns null
				// outside the array. Each element must be a string or the cast throws.
				if (m_optionalValues != null)
				{
					index = index + m_indexShift;
					return (index >= 0 && index < m_optionalValues.Length) ? (string)m_optionalValues[index] : null;
				}
				
				// With first value 2, step 5 and index 1, the value is (2+1)*5 = 15, which
				// "{0:00}" formats as "15".
				return string.Format(TextFormat, (this.FirstValue + index) * this.Step);
			}
		}
		
		public int Count {get{return this.m_itemCount;}}
	}

	internal class DayMonthList : DateTimeList
	{
		private DateTime m_firstDate;
		private int m_todayIndex = -1;

		public DayMonthList(DateTime firstDate, DateTime lastDate, string format)
		{
			// The count is set before the format is chosen; SetItemCount does not read TextFormat.
			SetItemCount(firstDate, lastDate);
			base.TextFormat = string.IsNullOrEmpty(format) ? "{0:MMM dd}" : format;
		}

		public override string this [int index]
		{
			get
			{
				if (index == m_todayIndex)
					return "Today";

				return string.Format(base.TextFormat, m_firstDate.AddDays(index));
			}
		}

		internal string GetString(DateTime tm)
		{
			return string.Format(base.TextFormat, tm);
		}

		public bool SetItemCount(DateTime firstDate, DateTime lastDate)
		{
			DateTime oldFirstDate = m_firstDate;

			m_firstDate = firstDate;
			// Counted in whole dates, so a first date in the future, even tomorrow, gives a
			// negative index that no row reaches.
			m_todayIndex = (DateTime.Today - m_firstDate.Date).Days;
			// Rows run over whole days from the first date to the last date, so first 1st and last
			// 10th give 9 rows. The result is also true when only the first date moved.
			return (base.SetItemCount(0, (lastDate - m_firstDate).Days, 1) || oldFirstDate != m_firstDate);
		}

		public int DateToIndex(DateTime tm)
		{
			// TimeSpan.Days truncates toward zero, and the first date's time of day is not
			// stripped here. For example, 36 hours after the first date gives index 1.
			TimeSpan diff = tm - m_firstDate;
			return diff.Days;
		}

		public DateTime IndexToDate(int index)
		{
			return m_firstDate.AddDays(index);
		}

		public int TodayIndex { get { return m_todayIndex; } }
	}
}
