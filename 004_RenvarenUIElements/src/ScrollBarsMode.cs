namespace Renvaren.UIElements
{
	/// <summary>
	/// How the scroll bars of a scrollable element show when the content does not fit.
	/// </summary>
	public enum ScrollBarsMode
	{
		/// <summary>Shown while the content does not fit.</summary>
		Default,
		/// <summary>Shown while the content does not fit and the element is in use.</summary>
		AutoHide,
		/// <summary>Always shown.</summary>
		Fixed,
		None,
	}
}
