/*
 * Holds the four side widths of a margin or padding as a value type. It can shrink a rectangle by
 * those widths, optionally after an extra border, and can scale its horizontal and vertical sides
 * apart. Two thicknesses are equal when all four sides match.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Renvaren.UIElements.Design;

namespace Renvaren.UIElements
{
	/// <summary>
	/// Widths of the four sides of a frame (margin, padding).
	/// </summary>
	[TypeConverter(typeof(ThicknessConverter))]
	public struct Thickness
	{
		/// <summary>
		/// Zero on every side; UIControl compares its padding with this to decide whether the
		/// padding is serialized.
		/// </summary>
		public static readonly Thickness Empty = new Thickness(0);

		public Thickness(int all)
			: this(all, all, all, all)
		{
		}

		/// <summary>
		/// The horizontal value fills left and right, the vertical value fills top and bottom:
		/// Thickness(4, 2) gives left 4, top 2, right 4, bottom 2.
		/// </summary>
		public Thickness(int horizontal, int vertical)
			: this(horizontal, vertical, horizontal, vertical)
		{
		}

		public Thickness(int left, int top, int right, int bottom)
		{
			m_left = left;
			m_top = top;
			m_right = right;
			m_bottom = bottom;
		}

		public int Left { get { return m_left; } }
		public int Top { get { return m_top; } set { m_top = value; } }
		public int Right { get { return m_right; } }
		public int Bottom { get { return m_bottom; } }

		/// <summary>The common width of the four sides, or -1 when they differ.</summary>
		public int All
		{
			// When the sides differ this reads -1: (3,3,3,3) gives 3, while (3,2,3,2) gives -1.
			get { return ShouldSerializeAll() ? m_left : -1; }
		}

		[Browsable(false)]
		public int Horizontal { get { return m_left + m_right; } }
		[Browsable(false)]
		public int Vertical { get { return m_top + m_bottom; } }

		public bool ShouldSerializeAll()
		{
			return m_left == m_top && m_left == m_right && m_left == m_bottom;
		}

		/// <summary>Returns r shrunk by this thickness.</summary>
		public Rectangle ToRectangle(Rectangle r)
		{
			// With r = (0,0,100,50) and sides (2,3,4,5), the result is (2,3,94,42); a rectangle
			// smaller than the sides gives a negative width or height.
			return new Rectangle(r.X + m_left, r.Y + m_top, r.Width - Horizontal, r.Height - Vertical);
		}

		/// <summary>Returns r shrunk by this thickness plus border on every side.</summary>
		public Rectangle ToRectangle(Rectangle r, int border)
		{
			// The border comes off first: r = (0,0,100,50) with border 1 becomes (1,1,98,48), and
			// sides (2,3,4,5) then give (3,4,92,40).
			r.Inflate(-border, -border);
			return ToRectangle(r);
		}

		public void Scale(float dx, float dy)
		{
			// Math.Round rounds halves to even by default, so 5 scaled by 0.5 gives 2 and 7 scaled
			// by 0.5 gives 4.
			m_left = (int)Math.Round(m_left * dx);
			m_right = (int)Math.Round(m_right * dx);
			m_top = (int)Math.Round(m_top * dy);
			m_bottom = (int)Math.Round(m_bottom * dy);
		}

		public static bool operator ==(Thickness a, Thickness b)
		{
			return a.m_left == b.m_left && a.m_top == b.m_top && a.m_right == b.m_right && a.m_bottom == b.m_bottom;
		}

		public static bool operator !=(Thickness a, Thickness b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return obj is Thickness && this == (Thickness)obj;
		}

		public override int GetHashCode()
		{
			// The shifts spread the four sides over the bits; different thicknesses can still
			// share a hash, and Equals tells them apart.
			return m_left ^ (m_top << 8) ^ (m_right << 16) ^ (m_bottom << 24);
		}

		private int m_left, m_top, m_right, m_bottom;
	}
}
