/*
 * UIIcon holds one state's image choice and raises Changed on each real change. UIStateIcons keeps
 * these in a dictionary keyed by ElementState, creating entries on demand with the owner's handler
 * attached. Lookups return defaults for states without an entry. GetImageToDraw falls back to the
 * Normal entry and prefers an in-range ImageList index over the Image. DrawImage paints an image
 * clipped to bounds with an optional colour key. ScreenGraphics gives a screen Graphics that
 * UITextBox uses to measure text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using Renvaren.Controls;
using Renvaren.Drawing;

namespace Renvaren.UIElements
{
	public enum StateIcon
	{
		None,
	}

	public enum TextImageRelation
	{
		Overlay,
		ImageBeforeText,
		TextBeforeImage,
		ImageAboveText,
		TextAboveImage,
	}

	[Flags]
	internal enum LabelInternalFlags
	{
		AutoEllipsis = 1,
		NoWrap = 2,
		AutoCheck = 4,
		IsTwoStateButton = 8,
	}

	/// <summary>
	/// The image of one element state: an Image, or an index into the owner's ImageList.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class UIIcon
	{
		internal event EventHandler Changed;

		[DefaultValue(null)]
		public Image Image
		{
			get { return m_image; }
			set
			{
				// Assigning an equal value raises no Changed.
				if (m_image != value)
				{
					m_image = value;
					OnChanged();
				}
			}
		}

		[DefaultValue(0)]
		public int ImageIndex
		{
			get { return m_imageIndex; }
			set
			{
				if (m_imageIndex != value)
				{
					m_imageIndex = value;
					OnChanged();
				}
			}
		}

		[DefaultValue(StateIcon.None)]
		public StateIcon StateIcon
		{
			get { return m_stateIcon; }
			set
			{
				if (m_stateIcon != value)
				{
					m_stateIcon = value;
					OnChanged();
				}
			}
		}

		internal bool IsEmpty
		{
			// Index 0 counts as empty, so an icon whose only setting is ImageIndex 0 is not
			// serialised and falls back to Normal when drawn.
			get { return m_image == null && m_imageIndex == 0 && m_stateIcon == StateIcon.None; }
		}

		private void OnChanged()
		{
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}

		private Image m_image;
		private int m_imageIndex;
		private StateIcon m_stateIcon;
	}

	/// <summary>
	/// The per-state icons of a label and the settings shared by them. A state with no icon of its
	/// own shows the Normal one.
	/// </summary>
	internal class UIStateIcons : IDisposable
	{
		public Color ImageTransparentColor { get; set; } = Color.Transparent;
		public Alignment ImageAlignment { get; set; } = Alignment.MiddleCenter;
		public ImageListEx ImageList { get; set; }
		public int TextImageSpacing { get; set; }
		public TextImageRelation TextImageRelation { get; set; } = TextImageRelation.ImageBeforeText;

		public UIIcon GetValidStateIcon(ElementState s, EventHandler changed)
		{
			UIIcon icon;
			// The handler is attached only when the entry is created; later calls return the
			// existing entry as it is.
			if (!m_icons.TryGetValue(s, out icon))
			{
				icon = new UIIcon();
				icon.Changed += changed;
				m_icons[s] = icon;
			}
			return icon;
		}

		public Image GetStateImage(ElementState s)
		{
			UIIcon icon = Find(s);
			return icon == null ? null : icon.Image;
		}

		public int GetImageIndex(ElementState s)
		{
			UIIcon icon = Find(s);
			return icon == null ? 0 : icon.ImageIndex;
		}

		public StateIcon GetStateIcon(ElementState s)
		{
			UIIcon icon = Find(s);
			return icon == null ? StateIcon.None : icon.StateIcon;
		}

		public bool ShouldSerializeImage(ElementState s)
		{
			return GetStateImage(s) != null;
		}

		public void ResetImage(ElementState s)
		{
			UIIcon icon = Find(s);
			if (icon != null)
				icon.Image = null;
		}

		public bool ShouldSerializeIcon(ElementState s)
		{
			UIIcon icon = Find(s);
			return icon != null && !icon.IsEmpty;
		}

		public void ResetIcon(ElementState s, EventHandler changed)
		{
			UIIcon icon = Find(s);
			if (icon != null)
			{
				icon.Changed -= changed;
				// Drops the whole entry, then calls the handler once with the removed icon as
				// sender.
				m_icons.Remove(s);
				changed(icon, EventArgs.Empty);
			}
		}

		/// <summary>The image of state s (or of Normal when s has none): an in-range ImageList entry, else the Image.</summary>
		public Image GetImageToDraw(ElementState s)
		{
			UIIcon icon = Find(s);
			// A missing or empty state entry falls back to Normal.
			if (icon == null || icon.IsEmpty)
				icon = Find(ElementState.Normal);
			if (icon == null)
				return null;
			// An out-of-range index falls through to Image. A Normal icon left at index 0 draws
			// the list's first image when the list is not empty.
			if (ImageList != null && icon.ImageIndex >= 0 && icon.ImageIndex < ImageList.Images.Count)
				return ImageList.Images[icon.ImageIndex];
			return icon.Image;
		}

		/// <summary>Draws img at x, y, clipped to bounds, with ImageTransparentColor made transparent.</summary>
		public void DrawImage(UIPaintEventArgs e, Image img, Rectangle bounds, int x, int y)
		{
			// Only the part of the image inside bounds is drawn. The source offset keeps pixels
			// aligned: with x 10 and bounds starting at 14, drawing starts at source column 4.
			Rectangle dest = Rectangle.Intersect(bounds, new Rectangle(x, y, img.Width, img.Height));
			if (dest.IsEmpty)
				return;
			using (ImageAttributes attr = new ImageAttributes())
			{
				// The colour key is set only for a colour with non-zero alpha, so the default
				// Transparent skips it.
				if (ImageTransparentColor.A != 0)
					attr.SetColorKey(ImageTransparentColor, ImageTransparentColor);
				GraphicsEx.DrawImageEx(e.Graphics, img, dest, dest.X - x, dest.Y - y, dest.Width, dest.Height, attr);
			}
		}

		public void Dispose()
		{
			// Only empties the dictionary.
			m_icons.Clear();
		}

		private UIIcon Find(ElementState s)
		{
			UIIcon icon;
			m_icons.TryGetValue(s, out icon);
			return icon;
		}

		private Dictionary<ElementState, UIIcon> m_icons = new Dictionary<ElementState, UIIcon>();
	}

	/// <summary>A graphics on the screen, for measuring when no control is at hand.</summary>
	internal class ScreenGraphics : IDisposable
	{
		public ScreenGraphics()
		{
			// A zero window handle gives a Graphics for the screen, which is enough for
			// MeasureString.
			m_graphics = System.Drawing.Graphics.FromHwnd(IntPtr.Zero);
		}

		public Graphics Graphics
		{
			get { return m_graphics; }
		}

		public void Dispose()
		{
			if (m_graphics != null)
			{
				m_graphics.Dispose();
				// Nulled so that a second Dispose does nothing.
				m_graphics = null;
			}
		}

		private Graphics m_graphics;
	}
}
