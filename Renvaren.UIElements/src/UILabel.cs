using System;
using System.Drawing;
using System.ComponentModel;
using System.Xml.Serialization;
using Renvaren.Drawing;
using Renvaren.Controls;
using Renvaren.UIElements.Internals;
using System.Diagnostics.CodeAnalysis;
using Renvaren.UIElements.Controls;

namespace Renvaren.UIElements
{
	/// <content>
	/// Represents a label.
	/// </content>
	public class UILabel : UIControl
	{
		/// <summary>
		/// Creates an instance of <see cref="UILabel"/>.
		/// </summary>
		public UILabel()
			: base(null, null)
		{
		}

		internal UILabel(Renvaren.UIElements.Themes.UIStyle style, string name)
			: base(style, name)
		{
			m_layoutRules = LayoutBehaviorRules.Moveable;
		}

		internal override ElementInternalFlags DefaultFlags()
		{
			return ElementInternalFlags.TransparentMouse | ElementInternalFlags.AutoSizeMode;
		}

		/// <summary>
		/// Releases the resources used by the <see cref="UILabel"/> object.
		/// </summary>
		/// <param name="disposing">Set to <c>true</c> to release both managed and unmanaged resources and to <c>false</c> to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (m_stateImages != null)
				{
					m_stateImages.Dispose();
					m_stateImages = null;
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Gets the currently displayed text including text formating.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual String DisplayText
		{
			get
			{
				// The formatted text is cached; TextFormat's setter clears the cache, but nothing
				// shown clears it when Text changes.
				if (m_displayText == null)
				{
					// A null format or exactly "{0}" skips string.Format, so the raw Text is
					// returned as is, including null.
					if (m_formatString == null || m_formatString.CompareTo("{0}") == 0)
					{
						m_displayText = Text;
					}
					else
					{
						// A format without a "{0}" placeholder gives the same text whatever Text
						// holds; a malformed one makes string.Format throw here.
						m_displayText = string.Format(m_formatString, this.Text);
					}
				}
				return m_displayText;
			}
		}

		/// <summary>
		/// Gets or sets the format specifier applied to the label text.
		/// </summary>
		[Localizable(true)]
		[Category("Appearance"), DefaultValue("{0}")]
		[XmlAttribute]
		[Description("The string of format specifier characters that indicate how a text is to be displayed.")]
		public virtual String TextFormat
		{
			get
			{
				return m_formatString;
			}
			set
			{
				if (m_formatString != value)
				{
					// The cache is cleared before the new format is stored, so the next
					// DisplayText read rebuilds from the new format.
					m_displayText = null;
					m_formatString = value;
					InvalidateContent();
				}
			}
		}

		/// <summary>
		/// Gets or sets the padding applied to the <see cref="UIElement.Text"/> string. This is in addition to setting <see cref="UIElement.Padding"/>.
		/// </summary>
		[Category("Appearance")]
		[XmlAttribute]
		public Thickness TextPadding
		{
			get { return m_textPadding; }
			set
			{
				if (m_textPadding != value)
				{
					m_textPadding = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Indicates whether the TextPadding property should be persisted.
		/// </summary>
		/// <returns>true if the TextPadding property should be persisted; otherwise false.</returns>
		protected virtual bool ShouldSerializeTextPadding()
		{
			return m_textPadding != Thickness.Empty;
		}

		/// <summary>
		/// Resets the TextPadding property to its default value.
		/// </summary>
		public virtual void ResetTextPadding()
		{
			TextPadding = Thickness.Empty;
		}

		///<inheritdoc/>
		protected internal override bool ClipContentArea
		{
			// With no text to show, clipping is switched off even when the base asks for it.
			get { return base.ClipContentArea && !string.IsNullOrEmpty(DisplayText); }
			set { base.ClipContentArea = value; }
		}

		/// <summary>
		/// Indicates whether the part of the text that extends past the border of the label element is truncated and displayed with an ellipsis ("...") in place of the remaining text.
		/// </summary>
		[Category("Behavior"), XmlAttribute(), Description("Enables the automatic handling of text that extends beyond the width of the label element."), DefaultValue(false)]
		public bool AutoEllipsis
		{
			// HasFlags needs every bit of the mask set, so a combined mask only reads true when
			// all of its bits are on.
			get { return HasFlags(LabelInternalFlags.AutoEllipsis); }
			set
			{
				// SetFlags returns false when the bit already has the requested value, so repaint
				// happens only on a real change.
				if (SetFlags(LabelInternalFlags.AutoEllipsis, value))
					Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets whether the text will be wrapped at the end of the line or beyond the control boundaries.
		/// </summary>
		[XmlAttribute()]
		[DefaultValue(true)]
		[Category("Behavior")]
		[Description("Indicates if lines are automatically word-wrapped.")]
		public bool WordWrap
		{
			// The flag is stored inverted (NoWrap), so the all-zero default means wrapping is on,
			// matching DefaultValue(true).
			get { return !(this.HasFlags(LabelInternalFlags.NoWrap)); }
			set
			{
				if (SetFlags(LabelInternalFlags.NoWrap, !value))
					Invalidate();
			}
		}

		internal UIStateIcons StateImages
		{
			get
			{
				// The icon set is created lazily on first use; getters elsewhere test
				// m_stateImages for null so that reading a property does not allocate it.
				if (m_stateImages == null)
				{
					m_stateImages = new UIStateIcons();
				}
				return m_stateImages;
			}
		}

		internal UIIcon GetUIIcon(ElementState state)
		{
			if (m_stateImages == null)
			{
				m_stateImages = new UIStateIcons();
			}
			// The handler passed in is OnStateIconPropertyChanged, so an icon edit forces a new
			// auto-size and a repaint.
			return m_stateImages.GetValidStateIcon(state, new EventHandler(OnStateIconPropertyChanged));
		}

		internal void OnStateIconPropertyChanged(object sender, EventArgs e)
		{
			SetAutoSizeInvalid();
			Invalidate();
		}

		/// <summary>
		/// Gets or sets the image that is displayed on the label element.
		/// </summary>
		[Description("Gets or sets the image that is displayed on the label element.")]
		[Category("Appearance - Image")]
		[XmlIgnore()]
		public Image Image
		{
			get { return m_stateImages == null ? null : m_stateImages.GetStateImage(ElementState.Normal); }
			set
			{
				// Reading Image first avoids creating the icon set when null is assigned to a
				// label that has none.
				if (Image != value)
				{
					GetUIIcon(ElementState.Normal).Image = value;
				}
			}
		}

		/// <summary>
		/// Indicates whether the Image property should be persisted.
		/// </summary>
		/// <returns>true if the Image property should be persisted; otherwise false.</returns>
		protected virtual bool ShouldSerializeImage()
		{
			return m_stateImages != null && m_stateImages.ShouldSerializeImage(ElementState.Normal);
		}

		/// <summary>
		/// Resets the Image property to its default value.
		/// </summary>
		public virtual void ResetImage()
		{
			if (m_stateImages != null)
			{
				m_stateImages.ResetImage(ElementState.Normal);
			}
		}

		/// <summary>
		/// Gets or sets the color to make transparent in the assigned Image.
		/// </summary>
		[DefaultValue(typeof(System.Drawing.Color), "Transparent")]
		[Description("Indicates whether specified color should be used as transparent.")]
		[Category("Appearance - Image")]
		[XmlIgnore()]
		public Color ImageTransparentColor
		{
			get { return m_stateImages == null ? Color.Transparent : m_stateImages.ImageTransparentColor; }
			set
			{
				if (value != ImageTransparentColor)
				{
					StateImages.ImageTransparentColor = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the alignment of the image on the Button.
		/// </summary>
		[Category("Appearance - Image")]
		[Description("Gets or sets the alignment of the image on the button element.")]
		[XmlIgnore()]
		public Alignment ImageAlignment
		{
			get { return m_stateImages == null ? Alignment.MiddleCenter : m_stateImages.ImageAlignment; }
			set
			{
				if (ImageAlignment != value)
				{
					StateImages.ImageAlignment = value;
					SetAutoSizeInvalid();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the ImageList that contains the image displayed on the label element.
		/// </summary>
		[Description("Gets or sets the ImageList that contains the Image displayed on the label element.")]
		[XmlIgnore()]
		[Category("Appearance - Image")]
		public ImageListEx ImageList
		{
			get { return m_stateImages == null ? null : m_stateImages.ImageList; }
			set
			{
				if (ImageList != value)
				{
					StateImages.ImageList = value;
					SetAutoSizeInvalid();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Indicates whether the ImageList property should be persisted.
		/// </summary>
		/// <returns>true if the ImageList property should be persisted; otherwise false.</returns>
		protected virtual bool ShouldSerializeImageList()
		{
			return (ImageList != null && ImageList.Images.Count > 0);
		}

		/// <summary>
		/// Resets the ImageList property to its default value.
		/// </summary>
		public virtual void ResetImageList()
		{
			// ImageList is cleared only when an icon set exists; otherwise it is already null and
			// the setter would allocate one.
			if (m_stateImages != null)
			{
				ImageList = null;
			}
		}

		/// <summary>
		/// Gets or sets the index value of the image displayed on the label element.
		/// </summary>
		[Category("Appearance - Image"), RefreshProperties(RefreshProperties.All)]
		[Description("Gets or sets the image list index value of the image displayed on the label element.")]
		[XmlIgnore()]
		public int ImageIndex
		{
			get { return m_stateImages == null ? 0 : m_stateImages.GetImageIndex(ElementState.Normal); }
			set
			{
				if (ImageIndex != value)
				{
					GetUIIcon(ElementState.Normal).ImageIndex = value;
				}
			}
		}

		/// <summary>
		/// Indicates whether the ImageIndex property should be persisted.
		/// </summary>
		/// <returns>true if the ImageIndex property should be persisted; otherwise false.</returns>
		protected virtual bool ShouldSerializeImageIndex()
		{
			// When a standard StateIcon is chosen, its index is not written out; only a plain
			// ImageIndex is persisted.
			return (ImageIndex != 0) && (StateIcon == StateIcon.None);
		}

		/// <summary>
		/// Resets the ImageIndex property to its default value.
		/// </summary>
		public virtual void ResetImageIndex()
		{
			ImageIndex = 0;
		}

		/// <summary>
		/// Gets or sets the standard icon used for the UIButton.
		/// </summary>
		[Category("Appearance - Image"), RefreshProperties(RefreshProperties.All)]
		[XmlIgnore()]
		[Description("Gets or sets the default state icon from build-in image manager.")]
		public StateIcon StateIcon
		{
			get { return m_stateImages == null ? StateIcon.None : m_stateImages.GetStateIcon(ElementState.Normal); }
			set
			{
				if (StateIcon != value)
				{
					GetUIIcon(ElementState.Normal).StateIcon = value;
					// Going back to StateIcon.None also resets ImageIndex to 0.
					if (value == StateIcon.None)
					{
						ResetImageIndex();
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the amount of spacing between the image and the text.
		/// </summary>
		[XmlAttribute(), Description("Gets or sets the spacing between text and image.")]
		[Category("Appearance - Image")]
		[DefaultValue(0)]
		public int TextImageSpacing
		{
			get { return m_stateImages == null ? 0 : m_stateImages.TextImageSpacing; }
			set
			{
				if (TextImageSpacing != value)
				{
					StateImages.TextImageSpacing = value;
					SetAutoSizeInvalid();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the alignment of the text and image on the label.
		/// </summary>
		[XmlIgnore()]
		[Category("Appearance - Image")]
		[Description("Gets or sets the position of text and image relative to each other.")]
		public TextImageRelation TextImageRelation
		{
			get { return m_stateImages == null ? TextImageRelation.ImageBeforeText : m_stateImages.TextImageRelation; }
			set
			{
				if (this.TextImageRelation != value)
				{
					StateImages.TextImageRelation = value;
					SetAutoSizeInvalid();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the image that is displayed on a focused label element.
		/// </summary>
		[Category("Appearance - Focused/Disabled/Pressed")]
		[Description("Gets or sets the image that is displayed on the focused label element.")]
		[XmlIgnore()]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId="float", Justification="Couldn’t change. Part of public API.")]
		public UIIcon FocusedImage
		{
			get { return GetUIIcon(ElementState.Focused); }
		}

		/// <summary>
		/// Indicates whether the FocusedImage property should be persisted.
		/// </summary>
		/// <returns>true if the FocusedImage property should be persisted; otherwise false.</returns>
		protected virtual bool ShouldSerializeFocusedImage()
		{
			return m_stateImages != null && m_stateImages.ShouldSerializeIcon(ElementState.Focused);
		}

		/// <summary>
		/// Resets the FocusedImage property to its default value.
		/// </summary>
		public void ResetFocusedImage()
		{
			if (m_stateImages != null)
			{
				m_stateImages.ResetIcon(ElementState.Focused, new EventHandler(OnStateIconPropertyChanged));
			}
		}

		/// <summary>
		/// Gets or sets the image that is displayed on a disabled label element.
		/// </summary>
		[Category("Appearance - Focused/Disabled/Pressed")]
		[Description("Gets or sets the image that is displayed on the disabled label element.")]
		[XmlIgnore()]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public UIIcon DisabledImage
		{
			get { return GetUIIcon(ElementState.Disabled); }
		}

		/// <summary>
		/// Indicates whether the DisabledImage property should be persisted.
		/// </summary>
		/// <returns>true if the DisabledImage property should be persisted; otherwise false.</returns>
		protected virtual bool ShouldSerializeDisabledImage()
		{
			return m_stateImages != null && m_stateImages.ShouldSerializeIcon(ElementState.Disabled);
		}

		/// <summary>
		/// Resets the DisabledImage property to its default value.
		/// </summary>
		public void ResetDisabledImage()
		{
			if (m_stateImages != null)
			{
				m_stateImages.ResetIcon(ElementState.Disabled, new EventHandler(OnStateIconPropertyChanged));
			}
		}

		/// <inheritdoc/>
		protected override Size OnCalculateDesiredContentSize()
		{
			// Without a hosting container no size is reported; otherwise the content is measured
			// against an unbounded area.
			return this.ElementContainer == null ? Size.Empty : MeasureContentSize(null, new Size(Int32.MaxValue, Int32.MaxValue));
		}

		/// <summary>
		/// Measures through gx when given, else through the nearest container up the parent chain,
		/// else through a screen device context. A width of 0 or less measures on a single line.
		/// </summary>
		private Size MeasureTextSize(System.Drawing.Graphics gx, string str, int width)
		{
			System.Drawing.Font actFont = this.Font;
			if (actFont == null)
				actFont = DefaultFont;

			if (gx != null)
			{
				if (width > 0)
					return Renvaren.Drawing.GraphicsEx.MeasureString(gx, str, actFont, width, false);
				else
					return Renvaren.Drawing.GraphicsEx.MeasureString(gx, str, actFont, false);
			}

			UIElementControl container = this.ElementContainer;
			if (container == null)
			{
				// The label may not be hosted directly, so the parents are walked until one with a
				// container is found.
				UIElement parent = this.Parent;
				while (container == null && parent != null)
				{
					container = parent.ElementContainer;
					parent = parent.Parent;
				}
			}

			if (container != null && !container.IsDisposed)
			{
				using (Graphics ngx = container.CreateGraphics())
				{
					if (width > 0)
						return Renvaren.Drawing.GraphicsEx.MeasureString(ngx, str, actFont, width, false);
					else
						return Renvaren.Drawing.GraphicsEx.MeasureString(ngx, str, actFont, false);
				}
			}
			else
			{
				ScreenGraphics ngx = new ScreenGraphics();
				try
				{
					if (ngx != null && ngx.Graphics != null)
					{
						if (width > 0)
							return Renvaren.Drawing.GraphicsEx.MeasureString(ngx.Graphics, str, actFont, width, false);
						else
							return Renvaren.Drawing.GraphicsEx.MeasureString(ngx.Graphics, str, actFont, false);
					}
				}
				finally
				{
					if (ngx != null)
						ngx.Dispose();
				}
				// Reached only when the screen graphics could not be obtained; the text then
				// counts as having no size.
				return Size.Empty;
			}
		}

		/// <summary>
		/// Calculates the area needed for the element.
		/// </summary>
		/// <param name="gx">The <see cref="Graphics"/> used to measure the area.</param>
		/// <param name="parentSize">The size of the parent's area.</param>
		/// <returns>The required size of this element.</returns>
		protected internal override Size MeasureContentSize(System.Drawing.Graphics gx, Size parentSize)
		{
			Size titleSize = Size.Empty;
			Size imageSize = Size.Empty;

			string str = this.DisplayText;
			if (!string.IsNullOrEmpty(str))
			{
				// With wrapping off a width of 0 is passed, which MeasureTextSize takes as a
				// single line with no width limit.
				int width = (m_privateLabelFlags & LabelInternalFlags.NoWrap) == 0 ? parentSize.Width : 0;
				titleSize = MeasureTextSize(gx, str, width);
			}

			if (m_stateImages != null)
			{
				Image image = this.Image;
				int imageIndex = this.ImageIndex;
				int spacing = m_stateImages.TextImageSpacing;

				// An in-range ImageList index takes priority over Image; with neither the text
				// size is returned alone and spacing is not added.
				if (m_stateImages.ImageList != null && imageIndex >= 0 && imageIndex < m_stateImages.ImageList.Images.Count)
					imageSize = m_stateImages.ImageList.ImageSize;
				else if (image != null)
					imageSize = image.Size;
				else
					return titleSize;

				// Overlay takes the larger of each dimension, e.g. a 40x12 text with a 16x16 image
				// gives 40x16.
				if (m_stateImages.TextImageRelation == TextImageRelation.Overlay)
				{
					if (imageSize.Width > titleSize.Width)
						titleSize.Width = imageSize.Width;
					if (imageSize.Height > titleSize.Height)
						titleSize.Height = imageSize.Height;
				}
				else if (m_stateImages.TextImageRelation == TextImageRelation.ImageBeforeText ||
						 m_stateImages.TextImageRelation == TextImageRelation.TextBeforeImage)
				{
					// Side-by-side adds widths plus spacing and keeps the taller height, e.g.
					// 40x12 text, 16x16 image, spacing 4 gives 60x16.
					titleSize.Width += imageSize.Width + spacing;
					if (imageSize.Height > titleSize.Height)
						titleSize.Height = imageSize.Height;
				}
				else
				{
					// Any other relation stacks vertically: heights plus spacing add up and the
					// wider width is kept.
					titleSize.Height += imageSize.Height + spacing;
					if (imageSize.Width > titleSize.Width)
						titleSize.Width = imageSize.Width;
				}
			}
			return titleSize;
		}

		internal bool HasFlags(LabelInternalFlags flag)
		{
			return (m_privateLabelFlags & flag) == flag;
		}
		
		/// <summary>
		/// Returns true only when the stored bits actually changed, so callers can skip needless
		/// invalidation.
		/// </summary>
		internal bool SetFlags(LabelInternalFlags flag,bool bSet)
		{
			if(bSet)
			{
				if((m_privateLabelFlags & flag) == flag)
					return false;
				m_privateLabelFlags |= flag;
			}
			else
			{
				if((m_privateLabelFlags & flag) == 0)
					return false;
				m_privateLabelFlags &= ~flag;
			}
			return true;
		}

		/// <inheritdoc/>
		protected override void OnPaint(UIPaintEventArgs e, Rectangle rect)
		{
			OnDrawImageAndText(e, rect, DisplayText, ImageToDraw);
		}

		/// <summary>
		/// Returns where content of size sz goes inside rect and, for several alignments, shrinks
		/// the text rectangle by reference so text does not overlap the image. Alignments that
		/// leave the text rectangle as is fall through with it unchanged.
		/// </summary>
		internal Point AlignmentToLocation(Alignment a, Rectangle rect, Size sz, ref Rectangle text)
		{
			Point loc = rect.Location;
			int spacing = m_stateImages == null ? 0 : m_stateImages.TextImageSpacing;
				
			switch (a)
			{
				case Alignment.TopLeft:
					// Horizontal cases also remove spacing from the text area, e.g. a 16px image
					// with spacing 4 moves the text 20px right.
					text.X += sz.Width + spacing;
					text.Width -= sz.Width + spacing;
					return loc;

				case Alignment.MiddleCenter:
					loc.X = rect.X + (rect.Width - sz.Width) / 2;
					loc.Y = rect.Y + (rect.Height - sz.Height) / 2;
					return loc;

				case Alignment.MiddleRight:
					loc.X = rect.Right - sz.Width;
					loc.Y = rect.Y + (rect.Height - sz.Height) / 2;
					text.Width -= sz.Width + spacing;
					return loc;

				case Alignment.MiddleLeft:
					loc.Y = rect.Y + (rect.Height - sz.Height) / 2;
					text.X += sz.Width + spacing;
					text.Width -= sz.Width + spacing;
					return loc;

				case Alignment.BottomCenter:
					loc.X = rect.X + (rect.Width - sz.Width) / 2;
					loc.Y = rect.Bottom - sz.Height;
					// Vertical cases take off only the image height; spacing is not subtracted
					// here.
					text.Height -= sz.Height;
					return loc;

				case Alignment.BottomRight:
					loc.X = rect.Right - sz.Width;
					loc.Y = rect.Bottom - sz.Height;
					text.Width -= sz.Width + spacing;
					return loc;

				case Alignment.BottomLeft:
					loc.Y = rect.Bottom - sz.Height;
					text.X += sz.Width + spacing;
					text.Width -= sz.Width + spacing;
					return loc;
					
				case Alignment.TopCenter:
					loc.X = rect.X + (rect.Width - sz.Width) / 2;
					text.Y += sz.Height;
					text.Height -= sz.Height;
					return loc;
					
				case Alignment.TopRight:
					loc.X = rect.Right - sz.Width;
					text.Width -= sz.Width + spacing;
					return loc;

				default:
					// Any alignment not listed places the content at the top-left corner and
					// leaves the text rectangle unchanged.
					return loc;
			}
		}

		internal System.Drawing.Image ImageToDraw
		{
			get
			{
				return m_stateImages == null ? null : m_stateImages.GetImageToDraw(State);
			}
		}

		internal UIStateIcons m_stateImages;
		internal LabelInternalFlags m_privateLabelFlags;

		/// <summary>
		/// Calculates image and text layout and draws the content
		/// </summary>
		protected Rectangle OnDrawImageAndText(UIPaintEventArgs e, Rectangle rect, String txt, Image image)
		{
			Rectangle textRect = rect;
			if (image != null && m_stateImages != null)
			{
				TextImageRelation relation = m_stateImages.TextImageRelation;
				Alignment imageAlign = m_stateImages.ImageAlignment;
				Size imgSize = image.Size;
				Size totalSz = imgSize;
				// m_stateImages is already known to be non-null here, so this always takes
				// TextImageSpacing.
				int spacing = m_stateImages == null ? 0 : m_stateImages.TextImageSpacing;

				// With Overlay or no text, only the image is placed, and the text keeps the whole
				// rectangle.
				if (relation == TextImageRelation.Overlay || string.IsNullOrEmpty(txt))
				{
					Point loc = AlignmentToLocation(imageAlign, rect, imgSize, ref textRect);
					m_stateImages.DrawImage(e, image, rect, loc.X, loc.Y);
					// Overlay text ignores the shrink AlignmentToLocation made, so text and image
					// share the full area.
					textRect = rect;
				}
				else
				{
					Point textLoc = Point.Empty;
					Point imgLoc = Point.Empty;
					Size textSz;

					if (WordWrap)
					{
						// The wrap width leaves room for text padding and, side by side, for the
						// image plus spacing.
						int width = rect.Width - m_textPadding.Horizontal;
						if (relation == TextImageRelation.ImageBeforeText || relation == TextImageRelation.TextBeforeImage)
							width -= totalSz.Width + spacing;
						textSz = Renvaren.Drawing.GraphicsEx.MeasureString(e.Graphics, txt, ActualDrawObjects.Font!=null?ActualDrawObjects.Font: DefaultFont, width, false);
					}
					else
					{
						textSz = Renvaren.Drawing.GraphicsEx.MeasureString(e.Graphics, txt, ActualDrawObjects.Font != null ? ActualDrawObjects.Font : DefaultFont, false);
					}

					textSz.Width += m_textPadding.Horizontal;
					textSz.Height += m_textPadding.Vertical;
					// boundsSize is the whole text+image block, aligned as one unit by
					// m_textAlignment below.
					Size boundsSize = textSz;

					imgLoc.X = (totalSz.Width - imgSize.Width) / 2;
					imgLoc.Y = (totalSz.Height - imgSize.Height) / 2;

					if (relation == TextImageRelation.ImageBeforeText || relation == TextImageRelation.TextBeforeImage)
					{
						boundsSize.Width += totalSz.Width + spacing;
						if (boundsSize.Height < totalSz.Height)
						{
							// When the image is taller, the text is centered vertically inside the
							// block, e.g. image 32, text 20 gives an offset of 6.
							textLoc.Y = (totalSz.Height - boundsSize.Height) / 2;
							boundsSize.Height = totalSz.Height;
						}
					}
					else
					{
						boundsSize.Height += totalSz.Height + spacing;
						if (boundsSize.Width < totalSz.Width)
						{
							// When the image is wider in stacked layouts, the text is centered
							// horizontally the same way.
							textLoc.X = (totalSz.Width - boundsSize.Width) / 2;
							boundsSize.Width = totalSz.Width;
						}
					}

					Point loc = AlignmentToLocation(m_textAlignment, rect, boundsSize, ref textRect);
					if (relation == TextImageRelation.ImageBeforeText)
					{
						m_stateImages.DrawImage(e, image, rect, loc.X + imgLoc.X, loc.Y + (boundsSize.Height - imgSize.Height) / 2);
						textRect = new Rectangle(
							loc.X + totalSz.Width + spacing,
							loc.Y + textLoc.Y,
							textSz.Width, 
							textSz.Height);
					}
					else if (relation == TextImageRelation.TextBeforeImage)
					{
						textRect = new Rectangle(loc.X, loc.Y + textLoc.Y, textSz.Width, textSz.Height);
						m_stateImages.DrawImage(e, image, rect, imgLoc.X + textRect.Right + spacing, loc.Y + (boundsSize.Height - imgSize.Height) / 2);
					}
					else if(relation == TextImageRelation.ImageAboveText)
					{
						m_stateImages.DrawImage(e, image, rect, loc.X + (boundsSize.Width - imgSize.Width) / 2, loc.Y + imgLoc.Y);
						textRect = new Rectangle(
							loc.X + textLoc.X,
							loc.Y + totalSz.Height + spacing,
							textSz.Width, 
							textSz.Height);
					}
					else if (relation == TextImageRelation.TextAboveImage)
					{
						textRect = new Rectangle(loc.X + textLoc.X, loc.Y, textSz.Width, textSz.Height);
						m_stateImages.DrawImage(e, image, rect, loc.X + (boundsSize.Width - imgSize.Width) / 2, imgLoc.Y + textRect.Bottom + spacing);
					}
				}
			}

			if (!string.IsNullOrEmpty(txt))
			{
				// Padding is taken out only now, since it was added to textSz above for layout.
				textRect.Offset(m_textPadding.Left, m_textPadding.Top);
				textRect.Width -= m_textPadding.Horizontal;
				textRect.Height -= m_textPadding.Vertical;

				Renvaren.Drawing.DrawStringOptions format = Renvaren.Drawing.DrawStringOptions.ConvertCRLF;
				if (AutoEllipsis)
					format |= Renvaren.Drawing.DrawStringOptions.Ellipsis;
				if (!WordWrap)
					format |= Renvaren.Drawing.DrawStringOptions.NoWordWrap;

				// Text is trimmed to the right and bottom edges of rect so it cannot overflow
				// them.
				if (textRect.Right > rect.Right)
					textRect.Width -= (textRect.Right - rect.Right);
				if (textRect.Bottom > rect.Bottom)
					textRect.Height -= (textRect.Bottom - rect.Bottom);

				// Text that starts above or left of rect is clipped only when the element does not
				// already clip its content; the old clip is restored afterwards.
				if (!HasFlags(ElementInternalFlags.ClipContent) && (textRect.Left < rect.Left || textRect.Top < rect.Top))
				{
					UIClip clip = e.Clip;
					using (Region r = new Region(rect))
					{
						UIClip c = new UIClip(r, rect);
						e.SetClip(c);

						DrawString(e.Graphics, txt, textRect, format);

						e.SetClip(clip);
					}
				}
				else
				{
					DrawString(e.Graphics, txt, textRect, format);
				}
			}
			return textRect;
		}

		/// <summary>
		/// Starts as "{0}", the value that DisplayText treats as no formatting.
		/// </summary>
		private String m_formatString = "{0}";
		private Thickness m_textPadding = Thickness.Empty;
	}
}
