/*
 * Resolves the font and fore colour for one element state from an appearance. The state's own text
 * settings win, and the appearance's base Text fills any gap. The result is fixed at construction.
 */
using System;
using System.Drawing;

namespace Renvaren.UIElements.Internals
{
	/// <summary>
	/// The font and colour a control paints with in one state.
	/// </summary>
	public class DrawObjects
	{
		[Flags]
		public enum Flags
		{
			DrawChanged = 1,
		}

		internal DrawObjects(ElementState state, UIElementAppearance a)
		{
			m_state = state;
			UIText t = a[state].m_text;
			UIText n = a.Text;
			// The state's text may be null. A null Font or empty ForeColor falls back to the base
			// value on its own, independently of the other.
			m_font = t != null && t.Font != null ? t.Font : n.Font;
			m_foreColor = t != null && !t.ForeColor.IsEmpty ? t.ForeColor : n.ForeColor;
		}

		public Font Font { get { return m_font; } }
		public Color ForeColor { get { return m_foreColor; } }
		internal ElementState State { get { return m_state; } }

		private ElementState m_state;
		private Font m_font;
		private Color m_foreColor;
	}
}
