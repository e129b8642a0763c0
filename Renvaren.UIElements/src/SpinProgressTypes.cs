using System;

namespace Renvaren.UIElements
{
	/// <summary>What a spin button shows: its text, an arrow, or a plus or minus sign.</summary>
	public enum AdornmentType
	{
		Text,
		UpArrow,
		DownArrow,
		LeftArrow,
		RightArrow,
		Plus,
		Minus,
	}

	public class UISpinChangedEventArgs : EventArgs
	{
		public UISpinChangedEventArgs(int increment)
		{
			m_increment = increment;
		}

		/// <summary>The step of this repeat; it grows while the button is held.</summary>
		public int Increment
		{
			get { return m_increment; }
		}

		private int m_increment;
	}

	public delegate void UISpinChangedEventHandler(object sender, UISpinChangedEventArgs e);

	public enum ProgressBarBarStyle
	{
		Continuous,
		ContinuousBlocks,
		MarqueeContinuous,
		MarqueeBlocks,
	}

	public enum ProgressBarMarqueeStyle
	{
		Move,
		MoveInside,
		Bounce,
		BounceInside,
	}
}
