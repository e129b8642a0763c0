using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.ComponentModel;
using System.ComponentModel.Design;
using Renvaren.UIElements.Themes;

namespace Renvaren.UIElements
{
	/// <summary>Represents a base option item for a submenu page.</summary>
    [DesignerAttribute(typeof(Renvaren.UIElements.Design.OptionItemDesigner), typeof(IDesigner))]
	public class OptionBasePage : OptionLabel
	{
		private Bitmap m_actionImage;
		internal OptionBasePage m_parent;
        internal UIScrollView m_scrollView;
		internal Point m_lastScrollPos = Point.Empty;

        /// <summary>Initializes a new instance of OptionBasePage class.</summary>
		public OptionBasePage() : base((string)null)
		{
		}

        /// <summary>Initializes a new instance of OptionBasePage class.</summary>
		public OptionBasePage(string title) : base(title)
		{
		}

        /// <summary>Initializes a new instance of OptionBasePage class.</summary>
		public OptionBasePage(OptionLabelType type, string title, string subtitle) : base(type, title, subtitle) 
		{
		}

		/// <summary>Draws the Icon to the right side of the specified drawing region.</summary>
		/// <param name="e">The event data.</param>
		/// <param name="rect">Defines the drawing rectangle within which this element should be painted.</param>
		/// <param name="pos">The drawing position of the control in the option view.</param>
		protected internal override void DrawRightControl(UIPaintEventArgs e, Rectangle rect, Point pos)
		{
			Bitmap b = ArrowBitmap;
			if (b != null)
			{
				int width = b.Width;
				int height = b.Height;
				// The arrow sits 5 scaled pixels from the right edge and is centred vertically.
				int rightMargin = Constants.DPIScaleX(5);
				Rectangle rc = new Rectangle(rect.Right - width - rightMargin, rect.Top + (rect.Height - height) / 2, width, height);
				Renvaren.Drawing.GraphicsEx.DrawImageEx(e.Graphics, b, rc, 0, 0, width, height, null); 
			}
		}

        /// <summary>Gets or sets the custom arrow bitmap image drawn to the right side of the OptionPage.</summary>
        /// <remarks>The custom image should be a small 16 x 16 pixel bitmap with the transparent color set to white.</remarks>
        [Category("Appearance")]
        public virtual Bitmap ArrowBitmap
		{
			get 
			{ 
				if (m_actionImage == null)
				{	
					// Assigned through the setter, so the first read also calls Invalidate.
					ArrowBitmap = UIThemeManager.CurrentTheme.LoadImage(ResourceImagesName.ArrowRight);
				}
				return m_actionImage; 
			}
			set 
			{ 
				m_actionImage = value;
				Invalidate();
			}
		}
		/// <summary>Determines whether the ArrowBitmap property should be serialized.</summary>
		protected bool ShouldSerializeArrowBitmap()
		{
			// Serialized only when it differs from the theme's default arrow; the comparison is by
			// reference, so it relies on LoadImage returning the same instance.
			return m_actionImage != null && m_actionImage != UIThemeManager.CurrentTheme.LoadImage(ResourceImagesName.ArrowRight);
		}
		
		internal protected virtual UIBaseForm GetForm(UIOptionView view)
		{
			return null;
		}
	}
}
