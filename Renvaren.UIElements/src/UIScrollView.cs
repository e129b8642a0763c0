/*
 * Keeps a float scroll position within 0..MaxScroll, where MaxScroll is ContentSize less the view
 * size. A mouse press stops any motion; a move past the sensitivity threshold becomes a drag that
 * sets the position directly and samples a velocity. The drag may go past the edges when bounce is
 * on. On release a 15 ms timer drives ScrollStep, which either plays a timed linear animation from
 * ScrollTo or runs a friction run-out with spring-back, and then calls OnScrollStopped. Subclasses
 * change behaviour by overriding ContentSize, LoopScroll and OnScrollStopped. Children are painted
 * and hit-tested offset by the position, and bar thumbs are sized by the visible share.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Renvaren.UIElements.Themes;

namespace Renvaren.UIElements
{
	public enum ScrollBarsMode
	{
		/// <summary>Shown while the content is larger than the view.</summary>
		Default,
		/// <summary>Shown only while scrolling.</summary>
		AutoHide,
		/// <summary>Always shown.</summary>
		Fixed,
		/// <summary>
		/// No bars are drawn.
		/// </summary>
		None,
	}

	public enum BounceMode
	{
		/// <summary>A drag may pull past the edges; the content springs back.</summary>
		Default,
		/// <summary>The content stops at the edges.</summary>
		None,
	}

	/// <summary>
	/// An element whose content is larger than itself and is scrolled by dragging (with kinetic
	/// run-out and bounce at the edges) or by its scroll bars.
	/// </summary>
	[Designer(typeof(Renvaren.UIElements.Design.UIScrollViewDesigner))]
	public class UIScrollView : UIControl
	{
		public UIScrollView()
			: this(null, null)
		{
		}

		internal UIScrollView(UIStyle style, string name)
			: base(style, name)
		{
		}

		/// <summary>The size of the scrolled document: the view, or as far as the children reach.</summary>
		internal virtual Size ContentSize
		{
			get
			{
				Rectangle c = ContentRectangle;
				Size s = c.Size;
				foreach (UIElement el in m_elements)
					s = new Size(Math.Max(s.Width, el.Bounds.Right - c.X), Math.Max(s.Height, el.Bounds.Bottom - c.Y));
				return s;
			}
		}

		/// <summary>Whether the vertical position wraps instead of stopping at the ends.</summary>
		internal virtual bool LoopScroll
		{
			// True lets the vertical position run without bounds; UIRoller overrides it.
			get { return false; }
		}

		internal Point MaxScroll
		{
			get
			{
				Size c = ContentSize, v = ContentRectangle.Size;
				// Never negative: a document smaller than the view gives 0.
				return new Point(Math.Max(0, c.Width - v.Width), Math.Max(0, c.Height - v.Height));
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Point ScrollPosition
		{
			// Rounded from the float position, which keeps the sub-pixel motion of the run-out.
			get { return Point.Round(m_pos); }
			set
			{
				// Setting the position from code first cancels any animation or run-out.
				StopScroll();
				SetScroll(value, false);
			}
		}

		public int TouchScrollFriction
		{
			get { return m_friction; }
			// The percentage of velocity lost per 15 ms tick, kept in 1..99; the default 8 keeps
			// 0.92 of the speed each tick.
			set { m_friction = Math.Max(1, Math.Min(99, value)); }
		}

		/// <summary>Pixels the mouse must move before a press becomes a drag.</summary>
		public int TouchScrollSensitivity
		{
			get { return m_sensitivity; }
			set { m_sensitivity = value; }
		}

		public BounceMode BounceMode
		{
			get { return m_bounceMode; }
			set { m_bounceMode = value; }
		}

		public ScrollBarsMode ScrollBarsMode
		{
			get { return m_barsMode; }
			set
			{
				m_barsMode = value;
				Invalidate();
			}
		}

		public ScrollBars ScrollBarsVisibility
		{
			get { return m_barsVisibility; }
			set
			{
				m_barsVisibility = value;
				Invalidate();
			}
		}

		public int HorizontalScrollBarSize
		{
			get { return m_hBarSize; }
			set
			{
				m_hBarSize = value;
				Invalidate();
			}
		}

		public int VerticalScrollBarSize
		{
			get { return m_vBarSize; }
			set
			{
				m_vBarSize = value;
				Invalidate();
			}
		}

		/// <summary>Sets the position; past the edges only while dragging with bounce, else clamped.</summary>
		internal void SetScroll(PointF p, bool overscroll)
		{
			Point max = MaxScroll;
			// Clamping applies except during a bouncing drag.
			if (!overscroll || m_bounceMode == BounceMode.None)
			{
				p.X = Math.Max(0, Math.Min(max.X, p.X));
				// In loop mode Y is never clamped, so it can grow or go negative, and subclasses
				// wrap it.
				if (!LoopScroll)
					p.Y = Math.Max(0, Math.Min(max.Y, p.Y));
			}
			// Nothing is invalidated and no event is raised when the position does not move.
			if (p == m_pos)
				return;
			m_pos = p;
			Invalidate();
			if (ScrollerChanged != null)
				ScrollerChanged(this, EventArgs.Empty);
		}

		internal event EventHandler ScrollerChanged;

		internal void ResetScroll()
		{
			StopScroll();
			m_pos = PointF.Empty;
		}

		/// <summary>Scrolls to p, animated over ms milliseconds when ms is above 0.</summary>
		internal void ScrollTo(Point p, int ms)
		{
			StopScroll();
			// A zero duration or an unchanged target jumps at once, without the timer.
			if (ms <= 0 || p == ScrollPosition)
			{
				SetScroll(p, false);
				return;
			}
			// Start of a linear animation that ScrollStep interpolates.
			m_animFrom = m_pos;
			m_animTo = p;
			m_animStart = Environment.TickCount;
			m_animMs = ms;
			StartTimer();
		}

		/// <summary>Scrolls the least so that r (document coordinates) is in view.</summary>
		internal void ScrollIntoView(Rectangle r, int ms)
		{
			Size v = ContentRectangle.Size;
			Point p = ScrollPosition;
			// Bottom and right are checked before top and left, so an r larger than the view ends
			// with its top or left edge shown. With a view of 100, r from 50 to 200 and position
			// 0: p.Y becomes 100, then 50 < 100 makes it 50.
			if (r.Bottom > p.Y + v.Height)
				p.Y = r.Bottom - v.Height;
			if (r.Top < p.Y)
				p.Y = r.Top;
			if (r.Right > p.X + v.Width)
				p.X = r.Right - v.Width;
			if (r.Left < p.X)
				p.X = r.Left;
			ScrollTo(p, ms);
		}

		/// <summary>Scrolls a child element into view.</summary>
		internal void EnsureVisible(UIElement el)
		{
			Point e = el.HostLocation, s = HostLocation, c = ContentRectangle.Location, p = ScrollPosition;
			// Converts the child's host location to document coordinates by subtracting this
			// view's host location and the content offset, then adding the scroll position.
			ScrollIntoView(new Rectangle(e.X - s.X - c.X + p.X, e.Y - s.Y - c.Y + p.Y, el.Width, el.Height), 0);
		}

		private void StartTimer()
		{
			if (m_timer == null)
			{
				m_timer = new Timer();
				// Mouse velocities are scaled to this same 15 ms tick.
				m_timer.Interval = 15;
				// The timer is created once and reused, and disposed with the view.
				m_timer.Tick += delegate { ScrollStep(); };
			}
			m_scrolling = true;
			m_timer.Start();
		}

		internal void StopScroll()
		{
			// Zeroing m_animMs sends the next ScrollStep to the kinetic branch.
			m_animMs = 0;
			m_vel = PointF.Empty;
			if (m_timer != null)
				m_timer.Stop();
			if (m_scrolling)
			{
				m_scrolling = false;
				// AutoHide bars show only while m_scrolling is set, so a repaint is needed to hide
				// them.
				if (m_barsMode == ScrollBarsMode.AutoHide)
					Invalidate();
			}
		}

		/// <summary>One animation tick; returns false when the scrolling has come to rest.</summary>
		internal bool ScrollStep()
		{
			if (m_animMs > 0)
			{
				// t runs from 0 to 1 over m_animMs and is capped, so the final tick lands exactly
				// on the target.
				float t = Math.Min(1f, (Environment.TickCount - m_animStart) / (float)m_animMs);
				SetScroll(new PointF(m_animFrom.X + (m_animTo.X - m_animFrom.X) * t, m_animFrom.Y + (m_animTo.Y - m_animFrom.Y) * t), false);
				if (t < 1f)
					return true;
			}
			else
			{
				Point max = MaxScroll;
				float k = 1f - m_friction / 100f;
				float x = m_pos.X, y = m_pos.Y, vx = m_vel.X, vy = m_vel.Y;
				// The non-short-circuit | makes both axes advance every tick.
				bool moving = Kinetic(ref x, ref vx, max.X, k, false) | Kinetic(ref y, ref vy, max.Y, k, LoopScroll);
				// Written directly rather than through SetScroll, so a position beyond an edge is
				// kept for the spring-back.
				m_pos = new PointF(x, y);
				m_vel = new PointF(vx, vy);
				Invalidate();
				if (moving)
					return true;
			}
			// Reached when the animation ends or both axes are at rest.
			StopScroll();
			OnScrollStopped();
			return false;
		}

		private bool Kinetic(ref float p, ref float v, int max, float k, bool loop)
		{
			// Outside the range (when not looping) the velocity is dropped and the position closes
			// a third of the gap each tick: -30, -20, -13.3 and so on.
			if (!loop && (p < 0 || p > max))
			{
				float target = p < 0 ? 0 : max;
				// It snaps when within 1 pixel, or at once with BounceMode.None.
				if (m_bounceMode == BounceMode.None || Math.Abs(target - p) < 1)
				{
					p = target;
					v = 0;
					return false;
				}
				p += (target - p) / 3;
				v = 0;
				return true;
			}
			p += v;
			v *= k;
			// Below half a pixel per tick the run-out ends.
			if (Math.Abs(v) >= 0.5f)
				return true;
			v = 0;
			// If the run-out ends beyond an edge, ticking goes on so the next step springs back.
			return !loop && (p < 0 || p > max);
		}

		/// <summary>Called when a drag, run-out or animation has ended.</summary>
		internal virtual void OnScrollStopped()
		{
		}

		#region Mouse
		protected override void OnMouseDown(UIMouseEventArgs e)
		{
			base.OnMouseDown(e);
			StopScroll();
			m_down = true;
			m_dragging = false;
			// A press on the vertical bar drags the thumb instead of the content.
			m_onBar = BarVisible(true) && VBarRect.Contains(e.Location);
			m_downPt = m_lastPt = e.Location;
			// Moves are measured from the press point and press position, so the content tracks
			// the mouse exactly.
			m_downScroll = m_pos;
			m_lastTick = Environment.TickCount;
		}

		protected internal override void OnMouseMove(UIMouseEventArgs e)
		{
			if (!m_down)
				return;
			int dx = e.Location.X - m_downPt.X, dy = e.Location.Y - m_downPt.Y;
			// Motion below the threshold on both axes leaves the press a click.
			if (!m_dragging && Math.Abs(dx) < m_sensitivity && Math.Abs(dy) < m_sensitivity)
				return;
			m_dragging = m_scrolling = true;
			if (m_onBar)
			{
				// Thumb drags scale mouse motion by document height over view height: with a
				// document 4 times the view, 10 pixels move the position 40.
				SetScroll(new PointF(m_downScroll.X, m_downScroll.Y + dy * (float)ContentSize.Height / Math.Max(1, ContentRectangle.Height)), false);
				return;
			}
			int now = Environment.TickCount;
			// Velocity is per 15 ms tick: the mouse delta since the last move divided by the
			// elapsed ticks, with at least 1 tick.
			float ticks = Math.Max(1f, (now - m_lastTick) / 15f);
			// The sign is reversed, so dragging down lowers the position.
			m_vel = new PointF((m_lastPt.X - e.Location.X) / ticks, (m_lastPt.Y - e.Location.Y) / ticks);
			m_lastPt = e.Location;
			m_lastTick = now;
			SetScroll(new PointF(m_downScroll.X - dx, m_downScroll.Y - dy), true);
		}

		protected internal override void OnMouseUp(UIMouseEventArgs e)
		{
			base.OnMouseUp(e);
			m_down = false;
			if (!m_dragging)
				return;
			// A drag is no click.
			e.UpEventCanceled = true;
			m_dragging = false;
			// A release more than 100 ms after the last move, or after a thumb drag, carries no
			// fling.
			if (m_onBar || Environment.TickCount - m_lastTick > 100)
				m_vel = PointF.Empty;
			// The timer runs even with no velocity, so an overscrolled position springs back and
			// OnScrollStopped is called.
			StartTimer();
		}
		#endregion

		#region Scroll bars
		private bool BarVisible(bool vertical)
		{
			ScrollBars need = vertical ? ScrollBars.Vertical : ScrollBars.Horizontal;
			if ((m_barsVisibility & need) == 0 || m_barsMode == ScrollBarsMode.None)
				return false;
			Point max = MaxScroll;
			// && binds tighter than ||: Fixed always shows the bar. Otherwise the axis must be
			// scrollable and either the mode is Default or scrolling is under way (AutoHide).
			return m_barsMode == ScrollBarsMode.Fixed || (vertical ? max.Y : max.X) > 0 &&
				(m_barsMode == ScrollBarsMode.Default || m_scrolling);
		}

		private Rectangle VBarRect
		{
			get
			{
				Rectangle c = ContentRectangle;
				return new Rectangle(c.Right - m_vBarSize, c.Y, m_vBarSize, c.Height);
			}
		}

		protected override void OnPaint(UIPaintEventArgs e, Rectangle rect)
		{
			Size doc = ContentSize;
			using (SolidBrush thumb = new SolidBrush(Color.FromArgb(140, Color.Gray)))
			{
				if (BarVisible(true))
					DrawBar(e.Graphics, thumb, new Rectangle(rect.Right - m_vBarSize, rect.Y, m_vBarSize, rect.Height), m_pos.Y, doc.Height, true);
				if (BarVisible(false))
					DrawBar(e.Graphics, thumb, new Rectangle(rect.X, rect.Bottom - m_hBarSize, rect.Width, m_hBarSize), m_pos.X, doc.Width, false);
			}
		}

		private void DrawBar(Graphics g, Brush thumb, Rectangle track, float pos, int doc, bool vertical)
		{
			if (m_barsMode == ScrollBarsMode.Fixed)
				g.FillRectangle(SystemBrushes.Control, track);
			int len = vertical ? track.Height : track.Width;
			// No thumb is drawn for a looping document or for one that fits the track.
			if (LoopScroll || doc <= len)
				return;
			// Thumb length is track squared over document (track 100, document 400 gives 25), but
			// never less than twice the vertical bar size.
			int size = Math.Max(m_vBarSize * 2, len * len / doc);
			// Offset by the position's share of the range doc-len, clamped to 0..1 so overscroll
			// pins the thumb to an end.
			int at = (int)((len - size) * Math.Max(0, Math.Min(1, pos / (doc - len))));
			g.FillRectangle(thumb, vertical ? new Rectangle(track.X + 1, track.Y + at, track.Width - 2, size) :
				new Rectangle(track.X + at, track.Y + 1, size, track.Height - 2));
		}
		#endregion

		#region Children
		internal override void OnPaintChildren(UIPaintEventArgs e, Point p)
		{
			Point s = ScrollPosition;
			// Children are painted shifted up and left by the scroll position.
			base.OnPaintChildren(e, new Point(p.X - s.X, p.Y - s.Y));
		}

		internal override UIElement ChildFromPoint(Point pt)
		{
			Point s = ScrollPosition;
			// Hit-testing undoes that shift, turning view points into document points.
			return base.ChildFromPoint(new Point(pt.X + s.X, pt.Y + s.Y));
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && m_timer != null)
				m_timer.Dispose();
			base.Dispose(disposing);
		}

		private PointF m_pos;
		private PointF m_vel;
		private PointF m_downScroll;
		private PointF m_animFrom;
		private Point m_animTo;
		private int m_animStart, m_animMs;
		private Point m_downPt, m_lastPt;
		private int m_lastTick;
		private bool m_down, m_dragging, m_onBar, m_scrolling;
		private Timer m_timer;
		private int m_friction = 8;
		private int m_sensitivity = Constants.DPIScaleY(5);
		private BounceMode m_bounceMode;
		private ScrollBarsMode m_barsMode;
		private ScrollBars m_barsVisibility = ScrollBars.Both;
		private int m_hBarSize = Constants.DPIScaleY(6);
		private int m_vBarSize = Constants.DPIScaleX(6);
	}

	/// <summary>The base of the scroll-bar parts, which are not part of this library; only its converter names it.</summary>
	public class UIBaseScroller : UIControl
	{
	}
}
