using System.Drawing;

namespace Renvaren.UIElements
{
	/// <summary>
	/// How an element is placed in its parent's area: alignment per axis, margin and a fixed size
	/// for the axes that are not stretched.
	/// </summary>
	public struct ElementLayout
	{
		/// <summary>Stretched on both axes with the given margins.</summary>
		public ElementLayout(int left, int top, int right, int bottom)
			: this(HAlignment.Stretch, VAlignment.Stretch, new Thickness(left, top, right, bottom), Size.Empty)
		{
		}

		public ElementLayout(HAlignment h, VAlignment v, Thickness margin, Size size)
		{
			m_h = h;
			m_v = v;
			m_margin = margin;
			m_size = size;
			m_isSet = true;
		}

		public HAlignment HorizontalAlignment { get { return m_h; } }
		public Thickness Margin { get { return m_margin; } }
		public Size Size { get { return m_size; } }

		internal bool IsSet { get { return m_isSet; } }

		/// <summary>The bounds of an element of size sz arranged in area.</summary>
		internal Rectangle Arrange(Rectangle area, Size sz)
		{
			Rectangle r = m_margin.ToRectangle(area);
			if (m_h != HAlignment.Stretch)
			{
				if (m_h == HAlignment.Right)
					r.X = r.Right - sz.Width;
				r.Width = sz.Width;
			}
			if (m_v != VAlignment.Stretch)
			{
				if (m_v == VAlignment.Center)
					r.Y += (r.Height - sz.Height) / 2;
				r.Height = sz.Height;
			}
			return r;
		}

		private HAlignment m_h;
		private VAlignment m_v;
		private Thickness m_margin;
		private Size m_size;
		private bool m_isSet;
	}
}
