using System;
using System.Drawing;

namespace Renvaren.UIElements
{
	/// <summary>
	/// Data for painting elements: the graphics and the current clip.
	/// </summary>
	public class UIPaintEventArgs : EventArgs
	{
		public UIPaintEventArgs(Graphics g, Rectangle clipRect)
		{
			m_graphics = g;
			SetClip(new UIClip(clipRect));
		}

		public Graphics Graphics { get { return m_graphics; } }

		public UIClip Clip { get { return m_clip; } }

		/// <summary>Number of rounded clips currently pushed.</summary>
		public int RoundClipCounter { get; set; }

		public void SetClip(UIClip c)
		{
			m_clip = c;
			if (c.Region != null)
				m_graphics.Clip = c.Region;
			else
				m_graphics.SetClip(c.Rectangle);
		}

		public void SetClip(Region r)
		{
			SetClip(new UIClip(r, Rectangle.Round(r.GetBounds(m_graphics))));
		}

		private Graphics m_graphics;
		private UIClip m_clip;
	}
}
