/*
 * Wraps a Windows Forms ImageList fixed at 32-bit colour depth. It exposes that list's image
 * collection and image size, and disposes the inner list when the component is disposed.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Renvaren.Controls
{
	/// <summary>
	/// An image list component (32-bit images) for elements.
	/// </summary>
	public class ImageListEx : Component
	{
		public ImageListEx()
		{
			m_list.ColorDepth = ColorDepth.Depth32Bit;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ImageList.ImageCollection Images
		{
			get { return m_list.Images; }
		}

		public Size ImageSize
		{
			get { return m_list.ImageSize; }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				m_list.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Created with the component and owned by it; Dispose(true) releases it.
		/// </summary>
		private ImageList m_list = new ImageList();
	}
}
