using System.Drawing;
using Renvaren.UIElements.Themes;

namespace Renvaren.UIElements
{
	/// <summary>
	/// A panel of elements shown as a whole: a combo box's drop-down or an option view's page.
	/// </summary>
	public class UIBaseForm : UIControl
	{
		internal override void SetDefaultAppearance(UIElementAppearance p, UIStyle style)
		{
			style.DefaultColors.DefaultControlAppearance(p, 1, false);
		}

		/// <summary>Builds the form for showing at size; an empty size means its desired size.</summary>
		public virtual void InitializeComponent(Size size)
		{
			SetAutoSizeInvalid();
			Size = size.IsEmpty ? DesiredSize : size;
		}
	}
}
