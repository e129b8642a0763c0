using System;
using System.Drawing;

namespace Renvaren.UIElements
{
	/// <summary>
	/// Data for the mouse events of an element.
	/// </summary>
	public class UIMouseEventArgs : EventArgs
	{
		public UIMouseEventArgs(UIElement element)
		{
		}

		internal UIMouseEventArgs(UIElement element, Point location)
		{
			m_location = location;
			Rectangle rc = element.ContentRectangle;
			m_contentLocation = new Point(location.X - rc.X, location.Y - rc.Y);
		}

		/// <summary>The point relative to the element's top-left corner.</summary>
		public Point Location { get { return m_location; } }
		/// <summary>The point relative to the element's content rectangle.</summary>
		public Point ContentLocation { get { return m_contentLocation; } }

		/// <summary>True when the release does not complete a click, e.g. it is outside the element.</summary>
		public bool UpEventCanceled
		{
			get { return m_upEventCanceled; }
			internal set { m_upEventCanceled = value; }
		}

		private Point m_location;
		private Point m_contentLocation;
		private bool m_upEventCanceled;
	}
}
