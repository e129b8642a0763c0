using System.Drawing;

namespace Renvaren.UIElements
{
	/// <summary>
	/// A paint clip: the clip region and its bounding rectangle.
	/// </summary>
	public struct UIClip
	{
		public static readonly UIClip Empty = new UIClip();

		public UIClip(Region r, Rectangle rc)
		{
			m_region = r;
			m_rectangle = rc;
		}

		/// <summary>Clip to r within the current clip of e; r is narrowed in place.</summary>
		public UIClip(UIPaintEventArgs e, Region r)
		{
			if (e.Clip.Region != null)
				r.Intersect(e.Clip.Region);
			m_region = r;
			m_rectangle = Rectangle.Round(r.GetBounds(e.Graphics));
		}

		public UIClip(Rectangle rc)
		{
			m_region = new Region(rc);
			m_rectangle = rc;
		}

		public Region Region { get { return m_region; } }
		public Rectangle Rectangle { get { return m_rectangle; } }

		private Region m_region;
		private Rectangle m_rectangle;
	}
}
