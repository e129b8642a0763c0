using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Renvaren.UIElements
{
	/// <summary>
	/// The direction in which the text of a <see cref="UIAnimatedLabel"/> moves.
	/// </summary>
	public enum AnimationType
	{
		RightToLeft,
		LeftToRight,
		BottomToTop,
		TopToBottom,
	}

	/// <summary>
	/// A label whose text, when longer than the label, scrolls through it on a timer: out at one
	/// edge and back in at the other.
	/// </summary>
	public class UIAnimatedLabel : UILabel
	{
		internal override ElementInternalFlags DefaultFlags()
		{
			return ElementInternalFlags.TransparentMouse | ElementInternalFlags.ClipContent;
		}

		public AnimationType AnimationType
		{
			get { return m_type; }
			set
			{
				m_type = value;
				ResetTextPosition();
			}
		}

		/// <summary>The speed in pixels per minute.</summary>
		public int AnimationSpeed
		{
			get { return m_speed; }
			set { m_speed = value; }
		}

		public bool AnimationStarted
		{
			get { return m_timer != null && m_timer.Enabled; }
		}

		public void ResetTextPosition()
		{
			m_position = 0;
			Invalidate();
		}

		/// <summary>Starts the text moving; false when the text fits in the label.</summary>
		public bool StartAnimation()
		{
			if (!MeasureText(null))
				return false;
			if (m_timer == null)
			{
				m_timer = new Timer();
				m_timer.Interval = 40;
				m_timer.Tick += OnTick;
			}
			m_clock.Restart();
			m_timer.Enabled = true;
			return true;
		}

		/// <summary>Stops the text where it is; false when it was not moving.</summary>
		public bool StopAnimation()
		{
			if (!AnimationStarted)
				return false;
			m_timer.Enabled = false;
			return true;
		}

		private bool Horizontal
		{
			get { return m_type == AnimationType.RightToLeft || m_type == AnimationType.LeftToRight; }
		}

		/// <summary>Measures the text, on one line when it moves sideways; true when it is longer than the label.</summary>
		private bool MeasureText(Graphics g)
		{
			Rectangle cr = ContentRectangle;
			m_textSize = MeasureContentSize(g, new Size(Horizontal ? 0 : cr.Width, int.MaxValue));
			return Horizontal ? m_textSize.Width > cr.Width : m_textSize.Height > cr.Height;
		}

		private void OnTick(object sender, EventArgs e)
		{
			Rectangle cr = ContentRectangle;
			int cycle = Horizontal ? m_textSize.Width + cr.Width : m_textSize.Height + cr.Height;
			m_position = (m_position + m_clock.Elapsed.TotalMilliseconds * m_speed / 60000) % Math.Max(1, cycle);
			m_clock.Restart();
			Invalidate();
		}

		/// <inheritdoc/>
		protected override void OnPaint(UIPaintEventArgs e, Rectangle rect)
		{
			if (!AnimationStarted && m_position == 0)
			{
				base.OnPaint(e, rect);
				return;
			}
			MeasureText(e.Graphics);
			int length = Horizontal ? m_textSize.Width : m_textSize.Height;
			int view = Horizontal ? rect.Width : rect.Height;
			int p = (int)m_position;
			int d;
			if (m_type == AnimationType.RightToLeft || m_type == AnimationType.BottomToTop)
				d = p <= length ? -p : length + view - p;
			else
				d = p <= view ? p : p - length - view;
			Rectangle r = Horizontal ? new Rectangle(rect.X + d, rect.Y, length + 1, rect.Height) : new Rectangle(rect.X, rect.Y + d, rect.Width, length + 1);
			OnDrawImageAndText(e, r, DisplayText, ImageToDraw);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && m_timer != null)
			{
				m_timer.Dispose();
				m_timer = null;
			}
			base.Dispose(disposing);
		}

		private AnimationType m_type;
		private int m_speed = 3000;
		private double m_position;
		private Size m_textSize;
		private Timer m_timer;
		private Stopwatch m_clock = new Stopwatch();
	}
}
