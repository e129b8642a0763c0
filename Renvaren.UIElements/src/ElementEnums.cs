using System;

namespace Renvaren.UIElements
{
	[Flags]
	public enum ElementInternalFlags
	{
		/// <summary>Hit-testing skips the element; the mouse goes to its parent.</summary>
		TransparentMouse = 0x1,
		/// <summary>The size follows the desired size.</summary>
		AutoSizeMode = 0x2,
		IsFocusable = 0x4,
		/// <summary>The content is clipped to the content rectangle.</summary>
		ClipContent = 0x8,
		IsTabStop = 0x10,
		Pressed = 0x20,
		/// <summary>Painted as a stamp, without a pressed offset.</summary>
		PassiveTemplate = 0x40,
		/// <summary>Painting is clipped to the rounded outline.</summary>
		ClipRoundedBounds = 0x80,
		/// <summary>A layout pass is pending.</summary>
		LayoutUpdated = 0x100,
		/// <summary>A hidden stamp, not a live element.</summary>
		Template = 0x200,
		/// <summary>A template may invalidate its owner.</summary>
		CanInvalidateTemplate = 0x400,
	}

	public enum LayoutBehaviorRules
	{
		Moveable,
		MoveableAndSizeable,
	}

	public enum ElementState
	{
		Normal,
		Focused,
		Pressed,
		Disabled,
	}

	public enum HAlignment
	{
		Left,
		Right,
		Stretch,
	}

	public enum VAlignment
	{
		Top,
		Center,
		Stretch,
	}
}
