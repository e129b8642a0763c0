/*
 * Describes how to paint a rectangle: a solid or gradient fill, a border ring, and optionally
 * rounded corners. Draw builds two outlines with UICornerInfo.RoundedPath, one inset by the border
 * thickness. It fills the inner outline, then fills the outer outline minus the inner one in the
 * border colour. SetClip turns the same corner settings into a clip region and counts it on the
 * paint arguments. Property setters raise PropertyChanged only when the value changes.
 * SetCornerRound, Scale and SetBrush with notify false change the brush silently.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using Renvaren.Drawing;

namespace Renvaren.UIElements
{
	public class UIBrushBase
	{
		/// <summary>True for no brush or one that paints nothing (no fill, no visible border).</summary>
		public static bool IsNull(UIBrushBase b)
		{
			UIBrush ub = b as UIBrush;
			// A brush that is not a UIBrush counts as null too. Example: alpha-0 BackColor, no
			// gradient and a 3-pixel transparent border gives true.
			return ub == null || (ub.m_backColor.A == 0 && ub.m_gradient == null && (ub.m_borderThickness == 0 || ub.m_borderColor.A == 0));
		}

		public static bool IsGradientBrush(UIBrushBase b)
		{
			UIBrush ub = b as UIBrush;
			return ub != null && ub.m_gradient != null;
		}
	}

	/// <summary>
	/// Fill (solid or gradient) and border of a rectangle, with optionally rounded corners.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class UIBrush : UIBrushBase, IDisposable
	{
		public event UIBrushEventHandler PropertyChanged;

		public Color BackColor
		{
			get { return m_backColor; }
			set
			{
				if (m_backColor != value)
				{
					m_backColor = value;
					// The cached SolidBrush still holds the old colour, so it is dropped;
					// FillBrush makes a new one on the next read.
					ResetFillBrush();
					OnPropertyChanged();
				}
			}
		}

		public Color BorderColor
		{
			get { return m_borderColor; }
			set
			{
				if (m_borderColor != value)
				{
					m_borderColor = value;
					OnPropertyChanged();
				}
			}
		}

		public int BorderThickness
		{
			get { return m_borderThickness; }
			set
			{
				if (m_borderThickness != value)
				{
					m_borderThickness = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>The gradient that replaces the solid BackColor fill, or null.</summary>
		public UIGradient Gradient
		{
			get { return m_gradient; }
			set
			{
				if (m_gradient != value)
				{
					m_gradient = value;
					OnPropertyChanged();
				}
			}
		}

		[Browsable(false)]
		public bool HasSolidFill
		{
			get { return m_gradient == null; }
		}

		[Browsable(false)]
		public SolidBrush FillBrush
		{
			get
			{
				// Created lazily and cached; this object owns it and disposes it in
				// ResetFillBrush.
				if (m_fillBrush == null)
					m_fillBrush = new SolidBrush(m_backColor);
				return m_fillBrush;
			}
		}

		/// <summary>Sets the corners; painters call it while drawing, so it raises no PropertyChanged.</summary>
		public void SetCornerRound(int radius, RoundedCornerStyles style)
		{
			if (m_corner == null)
				m_corner = new UICornerInfo();
			m_corner.m_radius = radius;
			m_corner.m_style = style;
		}

		public void SetBrush(Color back, Color border, int borderThickness, bool notify)
		{
			m_backColor = back;
			m_borderColor = border;
			m_borderThickness = borderThickness;
			// Clearing the gradient makes the brush a solid fill again.
			m_gradient = null;
			ResetFillBrush();
			if (notify)
				OnPropertyChanged();
		}

		/// <summary>Makes the brush paint nothing; its corners are kept.</summary>
		public void MakeNULL()
		{
			SetBrush(Color.Transparent, Color.Transparent, 0, true);
		}

		/// <summary>Scales the border and the corner radius. At run time a border keeps at least one pixel.</summary>
		public void Scale(float dx, float dy, bool designMode)
		{
			// Uses the smaller factor, so both border and radius scale evenly. Example: thickness
			// 1 and f 0.4 round to 0. At run time that becomes 1; in design mode it stays 0. A
			// thickness of 0 always stays 0.
			float f = Math.Min(dx, dy);
			int t = (int)Math.Round(m_borderThickness * f);
			m_borderThickness = designMode || m_borderThickness == 0 ? t : Math.Max(1, t);
			if (m_corner != null)
				m_corner.m_radius = (int)Math.Round(m_corner.m_radius * f);
		}

		public void Draw(UIPaintEventArgs e, Rectangle r)
		{
			if (r.Width <= 0 || r.Height <= 0)
				return;
			int radius = m_corner == null ? 0 : m_corner.m_radius;
			RoundedCornerStyles style = m_corner == null ? RoundedCornerStyles.None : m_corner.m_style;
			Rectangle inner = r;
			inner.Inflate(-m_borderThickness, -m_borderThickness);
			Graphics g = e.Graphics;
			// The inner outline is inset by the border, and its radius shrinks by the same amount
			// so the arcs stay concentric. Example: r 100x40, border 2, radius 6 gives inner 96x36
			// with radius 4. A radius of 0 or less yields a plain rectangle.
			using (GraphicsPath fill = UICornerInfo.RoundedPath(inner, radius - m_borderThickness, style))
			{
				// When the border swallows the whole rectangle there is no fill, and the border
				// region is left uncut, so the full outline takes the border colour.
				if (inner.Width > 0 && inner.Height > 0)
				{
					if (m_gradient != null)
					{
						// The gradient spans the outer bounds r, not just the inner area; the
						// brush is disposed after each fill.
						using (Brush b = m_gradient.CreateBrush(r))
							g.FillPath(b, fill);
					}
					else if (m_backColor.A != 0)
						g.FillPath(FillBrush, fill);
				}
				if (m_borderThickness > 0 && m_borderColor.A != 0)
				{
					using (GraphicsPath outer = UICornerInfo.RoundedPath(r, radius, style))
					using (Region border = new Region(outer))
					using (SolidBrush b = new SolidBrush(m_borderColor))
					{
						if (inner.Width > 0 && inner.Height > 0)
							border.Exclude(fill);
						g.FillRegion(b, border);
					}
				}
			}
		}

		/// <summary>
		/// Returns the clip of the rounded outline of r (inside the border when insideBorder) within clip and the
		/// current clip of e, and counts it in e.RoundClipCounter; Region is null when the corners are square.
		/// </summary>
		public UIClip SetClip(UIPaintEventArgs e, Rectangle r, Rectangle clip, bool insideBorder)
		{
			// A null region (no corner info, radius 0 or less, or style None) returns UIClip.Empty
			// without touching RoundClipCounter.
			Region rgn = m_corner == null ? null : m_corner.CornerRegion(r, clip, insideBorder ? m_borderThickness : 0);
			if (rgn == null)
				return UIClip.Empty;
			e.RoundClipCounter++;
			return new UIClip(e, rgn);
		}

		public UIClip SetClip(UIPaintEventArgs e, Rectangle r, bool insideBorder)
		{
			return SetClip(e, r, r, insideBorder);
		}

		/// <summary>A copy without PropertyChanged subscribers.</summary>
		internal UIBrush Clone()
		{
			// MemberwiseClone shares the reference fields. Clearing the cached brush keeps one
			// object from disposing the other's brush. A fresh corner object keeps later
			// SetCornerRound calls apart, while the gradient reference stays shared.
			UIBrush b = (UIBrush)MemberwiseClone();
			b.PropertyChanged = null;
			b.m_fillBrush = null;
			if (m_corner != null)
			{
				b.m_corner = null;
				b.SetCornerRound(m_corner.m_radius, m_corner.m_style);
			}
			return b;
		}

		public void Dispose()
		{
			// Only the cached fill brush is released; FillBrush makes a new one if the object is
			// used again.
			ResetFillBrush();
		}

		private void ResetFillBrush()
		{
			if (m_fillBrush != null)
			{
				m_fillBrush.Dispose();
				m_fillBrush = null;
			}
		}

		private void OnPropertyChanged()
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new UIBrushEventArgs());
		}

		/// <summary>
		/// These fields are internal so UIBrushBase and other code can read them directly. Writing
		/// them directly skips PropertyChanged, and writing m_backColor that way leaves the cached
		/// brush in the old colour.
		/// </summary>
		internal UICornerInfo m_corner;
		internal Color m_backColor = Color.Transparent;
		internal Color m_borderColor = Color.Transparent;
		internal int m_borderThickness;
		internal UIGradient m_gradient;
		private SolidBrush m_fillBrush;
	}

	/// <summary>
	/// Corner radius and the mask of corners that are rounded.
	/// </summary>
	internal class UICornerInfo
	{
		internal int m_radius;
		internal RoundedCornerStyles m_style;

		/// <summary>The rounded outline of bounds shrunk by border, within clip (when not empty); null when not rounded.</summary>
		internal Region CornerRegion(Rectangle bounds, Rectangle clip, int border)
		{
			if (m_radius <= 0 || m_style == RoundedCornerStyles.None)
				return null;
			// The border inset and the radius reduction match Draw's inner outline. The clip is
			// applied only when it is non-empty, and the caller owns the returned region.
			bounds.Inflate(-border, -border);
			Region rgn;
			using (GraphicsPath p = RoundedPath(bounds, m_radius - border, m_style))
				rgn = new Region(p);
			if (!clip.IsEmpty)
				rgn.Intersect(clip);
			return rgn;
		}

		internal static GraphicsPath RoundedPath(Rectangle r, int radius, RoundedCornerStyles style)
		{
			GraphicsPath p = new GraphicsPath();
			// Arc diameter, clamped to the shorter side so the arcs fit. Example: r 20x10 with
			// radius 8 gives d = min(16, 10) = 10.
			int d = Math.Min(2 * radius, Math.Min(r.Width, r.Height));
			if (d <= 0 || style == RoundedCornerStyles.None)
			{
				p.AddRectangle(r);
				return p;
			}
			// The d x d arc square moves clockwise through the corners. The start angles are 180,
			// 270, 0 and 90 degrees, each sweeping 90, and the path joins consecutive segments
			// with straight edges.
			Rectangle arc = new Rectangle(r.X, r.Y, d, d);
			AddCorner(p, style, RoundedCornerStyles.TopLeft, arc, 180, r.Left, r.Top);
			arc.X = r.Right - d;
			AddCorner(p, style, RoundedCornerStyles.TopRight, arc, 270, r.Right, r.Top);
			arc.Y = r.Bottom - d;
			AddCorner(p, style, RoundedCornerStyles.BottomRight, arc, 0, r.Right, r.Bottom);
			arc.X = r.Left;
			AddCorner(p, style, RoundedCornerStyles.BottomLeft, arc, 90, r.Left, r.Bottom);
			p.CloseFigure();
			return p;
		}

		private static void AddCorner(GraphicsPath p, RoundedCornerStyles style, RoundedCornerStyles corner, Rectangle arc, float start, int x, int y)
		{
			if ((style & corner) != 0)
				p.AddArc(arc, start, 90);
			else
				p.AddLine(x, y, x, y);
		}
	}

	/// <summary>A two-colour linear gradient fill.</summary>
	public class UIGradient
	{
		public UIGradient(Color startColor, Color endColor, FillDirection direction)
		{
			m_startColor = startColor;
			m_endColor = endColor;
			m_fillDirection = direction;
		}

		public FillDirection FillDirection
		{
			get { return m_fillDirection; }
		}

		internal Brush CreateBrush(Rectangle r)
		{
			// BottomUp puts the start colour at the bottom edge and the end colour one pixel above
			// the top. LeftRight starts one pixel left of r and ends at its right edge.
			if (m_fillDirection == FillDirection.BottomUp)
				return new LinearGradientBrush(new Point(r.X, r.Bottom), new Point(r.X, r.Y - 1), m_startColor, m_endColor);
			return new LinearGradientBrush(new Point(r.X - 1, r.Y), new Point(r.Right, r.Y), m_startColor, m_endColor);
		}

		private Color m_startColor, m_endColor;
		private FillDirection m_fillDirection;
	}

	public class UIBrushEventArgs : EventArgs
	{
	}

	public delegate void UIBrushEventHandler(object sender, UIBrushEventArgs e);
}
