using System;
using System.Drawing;

namespace Renvaren.UIElements
{
	/// <summary>How a <see cref="UIDateTimeForm"/> shows its title.</summary>
	public enum DateTimeTitleMode
	{
		/// <summary>A line above the rollers, formatted by TitleFormat.</summary>
		Default,
	}

	/// <summary>The buttons a <see cref="UIDateTimeForm"/> shows, from the left.</summary>
	public enum DateTimeButtons
	{
		/// <summary>None, Today and OK.</summary>
		Default,
		/// <summary>OK, Today and Cancel.</summary>
		Buttons_OKTodayCancel,
	}

	/// <summary>The buttons of a form; on a date-time form ButtonCustom1 is Today and ButtonCustom2 None.</summary>
	public enum FormButtonsType
	{
		ButtonOK,
		ButtonCancel,
		ButtonCustom1,
		ButtonCustom2,
	}

	public class FormButtonPressedEventArgs : EventArgs
	{
		public FormButtonPressedEventArgs(FormButtonsType type)
		{
			m_type = type;
		}

		public FormButtonsType ButtonsType
		{
			get { return m_type; }
		}

		private FormButtonsType m_type;
	}

	public delegate void FormButtonPressedHandler(object sender, FormButtonPressedEventArgs e);

	/// <summary>
	/// The buttons at the foot of a form: the shown ones sit side by side at the right end, each
	/// ButtonWidth wide.
	/// </summary>
	public class UIFormButtonBar : UIControl
	{
		internal UIFormButtonBar()
		{
			string[] texts = { "OK", "Cancel", "Today", "None" };
			for (int i = 0; i < texts.Length; i++)
			{
				m_buttons[i] = new UIButton { Text = texts[i], IsFocusable = false };
				AddElement(m_buttons[i]);
			}
			Padding = new Thickness(4);
		}

		protected internal override Size DefaultSize
		{
			get { return new Size(200, 22 + 8); }
		}

		public int ButtonWidth
		{
			get { return m_buttonWidth; }
			set
			{
				m_buttonWidth = value;
				OnArrangeChildren();
			}
		}

		public UIButton Button(FormButtonsType type)
		{
			return m_buttons[(int)type];
		}

		/// <summary>Shows these buttons in this order from the left; the others stay hidden.</summary>
		internal void ShowButtons(params FormButtonsType[] order)
		{
			m_order = order;
			foreach (UIButton b in m_buttons)
				b.Visible = true;
			OnArrangeChildren();
		}

		internal override void OnArrangeChildren()
		{
			for (int i = 0; i < m_buttons.Length; i++)
				if (Array.IndexOf(m_order, (FormButtonsType)i) < 0)
					m_buttons[i].Visible = false;
			Rectangle c = ContentRectangle;
			int x = c.Right;
			for (int i = m_order.Length - 1; i >= 0; i--)
			{
				UIButton b = Button(m_order[i]);
				if (!b.Visible)
					continue;
				x -= m_buttonWidth;
				b.SetBounds(new Rectangle(x, c.Y, m_buttonWidth, c.Height));
				x -= Padding.Left;
			}
			Invalidate();
		}

		private UIButton[] m_buttons = new UIButton[4];
		private FormButtonsType[] m_order = { };
		private int m_buttonWidth = 65;
	}
}
