/*
 * Draws check boxes, radio buttons and switches as an image beside the button text, with
 * UIButton's pressed state standing for checked. Each runtime type draws its unchecked and checked
 * images once, through its DrawCheckImage override. CheckImage keeps those images in a static
 * dictionary that all instances share. Painting picks the image from IsPressed, and measuring adds
 * the image's size to the text size. A radio button that gets checked unchecks the other radio
 * buttons among its parent's direct children.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
using Renvaren.Drawing;

namespace Renvaren.UIElements
{
	/// <summary>
	/// A two-state button shown as a check image beside its text; the checked state is the pressed state.
	/// </summary>
	public class UICheckBox : UIButton
	{
		public UICheckBox()
		{
			// The flags are added with |=, so flags already set by the base constructor stay.
			m_privateLabelFlags |= LabelInternalFlags.AutoCheck | LabelInternalFlags.IsTwoStateButton;
			// The check image sits at the middle left by default, matching CheckAlign's
			// DefaultValue.
			StateImages.ImageAlignment = Alignment.MiddleLeft;
		}

		/// <summary>Where the check image goes when there is no text.</summary>
		[Category("Appearance"), DefaultValue(Alignment.MiddleLeft), XmlAttribute]
		public Alignment CheckAlign
		{
			get { return StateImages.ImageAlignment; }
			set
			{
				StateImages.ImageAlignment = value;
				Invalidate();
			}
		}

		[Browsable(false)]
		public Image CheckedBoxImage
		{
			get { return CheckImage(true); }
		}

		/// <summary>The image shown for a checked or unchecked state, drawn once per type.</summary>
		internal Image CheckImage(bool isChecked)
		{
			Image[] images;
			// The key is the runtime type, so each subclass gets its own pair. Index 0 holds the
			// unchecked image and index 1 the checked one.
			if (!s_images.TryGetValue(GetType(), out images))
				s_images[GetType()] = images = new Image[] { DrawCheckImage(false), DrawCheckImage(true) };
			return images[isChecked ? 1 : 0];
		}

		internal override void SetDefaultAppearance(UIElementAppearance p, Renvaren.UIElements.Themes.UIStyle style)
		{
			style.DefaultColors.DefaultLabelAppearance(p);
			// This runs after the label appearance is set and puts the text at the middle left,
			// next to the image.
			m_textAlignment = Alignment.MiddleLeft;
		}

		protected internal override Size MeasureContentSize(Graphics gx, Size parentSize)
		{
			Size sz = base.MeasureContentSize(gx, parentSize);
			Size img = CheckedBoxImage.Size;
			// A text 40 wide with an image n wide measures 40 + n + TextImageSpacing. With no text
			// (width 0) it measures just n, with no spacing. The height is the larger of the two:
			// text 15 high with image 13 high gives 15.
			sz.Width += sz.Width > 0 ? img.Width + TextImageSpacing : img.Width;
			sz.Height = Math.Max(sz.Height, img.Height);
			return sz;
		}

		protected override void OnPaint(UIPaintEventArgs e, Rectangle rect)
		{
			// IsPressed picks the image, so a checked box paints the checked image.
			OnDrawImageAndText(e, rect, DisplayText, CheckImage(IsPressed));
		}

		internal virtual Image DrawCheckImage(bool isChecked)
		{
			int n = Constants.DPIScaleX(13);
			Bitmap bmp = new Bitmap(n, n);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				// n - 1 is used because GDI+ DrawRectangle covers width + 1 pixels; this keeps the
				// outline inside the n-pixel bitmap.
				g.FillRectangle(SystemBrushes.Window, 0, 0, n - 1, n - 1);
				g.DrawRectangle(SystemPens.ControlDarkDark, 0, 0, n - 1, n - 1);
				if (isChecked)
				{
					g.SmoothingMode = SmoothingMode.AntiAlias;
					// The tick pen is at least 2 pixels wide and grows with the box as n / 7.
					using (Pen pen = new Pen(SystemColors.WindowText, Math.Max(2f, n / 7f)))
						g.DrawLines(pen, new PointF[] { new PointF(n * .22f, n * .5f), new PointF(n * .42f, n * .72f), new PointF(n * .78f, n * .28f) });
				}
			}
			return bmp;
		}

		private static Dictionary<Type, Image[]> s_images = new Dictionary<Type, Image[]>();
	}

	/// <summary>
	/// A check button shown as a round image; checking it by click or key unchecks the other radio buttons of its parent.
	/// </summary>
	public class UIRadioButton : UICheckBox
	{
		[Browsable(false)]
		public Image CheckedButtonImage
		{
			get { return CheckImage(true); }
		}

		protected override bool PerformCheck()
		{
			// Clicking an already checked radio button leaves it checked, and the method returns
			// true either way. Only radio buttons directly in Parent.m_elements are cleared.
			if (!IsPressed)
			{
				Check = true;
				if (Parent != null)
				{
					foreach (UIElement el in Parent.m_elements)
					{
						UIRadioButton r = el as UIRadioButton;
						if (r != null && r != this)
							r.Check = false;
					}
				}
			}
			return true;
		}

		internal override Image DrawCheckImage(bool isChecked)
		{
			int n = Constants.DPIScaleX(13);
			Bitmap bmp = new Bitmap(n, n);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.SmoothingMode = SmoothingMode.AntiAlias;
				g.FillEllipse(SystemBrushes.Window, 0, 0, n - 1, n - 1);
				g.DrawEllipse(SystemPens.ControlDarkDark, 0, 0, n - 1, n - 1);
				// The dot is 44% of the size, offset by 28%, so its centre falls at 50%.
				if (isChecked)
					g.FillEllipse(SystemBrushes.WindowText, n * .28f, n * .28f, n * .44f - 1, n * .44f - 1);
			}
			return bmp;
		}
	}

	/// <summary>
	/// A check box shown as an on/off switch.
	/// </summary>
	public class UISwitchButton : UICheckBox
	{
		internal override Image DrawCheckImage(bool isChecked)
		{
			// The switch track is a pill twice as wide as it is high; its corner radius h / 2
			// makes the ends round.
			int w = Constants.DPIScaleX(36), h = Constants.DPIScaleY(18);
			Bitmap bmp = new Bitmap(w, h);
			using (Graphics g = Graphics.FromImage(bmp))
			using (GraphicsPath track = UICornerInfo.RoundedPath(new Rectangle(0, 0, w - 1, h - 1), h / 2, RoundedCornerStyles.AllCorners))
			{
				g.SmoothingMode = SmoothingMode.AntiAlias;
				g.FillPath(isChecked ? SystemBrushes.Highlight : SystemBrushes.ControlDark, track);
				// With h = 18 the knob is k = 13 wide at y = 2. It sits at x = 2 when off, and at
				// x = 36 - 13 - 3 = 20 when on, so it ends at 33, 2 pixels inside the track's
				// right edge at 35.
				int k = h - 5;
				g.FillEllipse(SystemBrushes.Window, isChecked ? w - k - 3 : 2, 2, k, k);
			}
			return bmp;
		}
	}
}
