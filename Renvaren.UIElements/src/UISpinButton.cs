using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;
using Renvaren.UIElements.Internals;

namespace Renvaren.UIElements
{
	/// <summary>Represents spin button control that can respond to press and hold events.</summary>
	public class UISpinButton : UIButton
	{
		/// <summary>Indicates default adornment type.</summary>
		public AdornmentType DefaultAdornmentType;
		
		/// <summary>
		/// The adornment type, size and triangle cache slot go together: changing the type, size or
		/// fore colour releases the cached triangle so the next paint builds a new one.
		/// </summary>
		private AdornmentType m_adornmentType;
		private int m_adornmentSize;
		/// <summary>
		/// Index into RoundCornerCache for the triangle bitmap; zero means none is held, so every
		/// release is guarded by a greater-than-zero check.
		/// </summary>
		private short m_triangleIndex;

		private System.Windows.Forms.Timer m_timer;
		/// <summary>
		/// Repeat timing is in milliseconds: the first repeat fires after RepeatDelay, the later
		/// ones every RepeatRate.
		/// </summary>
		private int m_repeatDelay = 500;
		private int m_repeatRate = 100;
		private int m_repeatIncreaseRate = 20;	//number of repeats to increase spin value
		private int m_repeatCount = 0;
		private int m_increaseRate = 1;			//rate by which spin value is increased

		/// <summary>Initializes a new instance of UISpinButton class.</summary>
		public UISpinButton()
		{
			// DefaultAdornmentType is an instance field, so at this point it still holds its own
			// default value.
			m_adornmentType = DefaultAdornmentType;
			m_adornmentSize = 8;

			m_timer = new Timer();
			m_timer.Enabled = false;
			m_timer.Tick += new EventHandler(OnTimerTick);
		}

		/// <summary>Releases the resources used by the UISpinButton.</summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resource.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (m_timer != null)
				{
					m_timer.Dispose();
					m_timer = null;
				}
			}

			// The cached triangle is released whether or not disposing is true, so the cache
			// reference is given back even when called from a finalizer path.
			if (m_triangleIndex > 0)
				RoundCornerCache.DelRef(ref m_triangleIndex);

			base.Dispose(disposing);
		}

		/// <summary>Scales this element. When overriden in derived class allows derived classes to do the scaling.</summary>
		/// <param name="factor">The factor with which to scale this element.</param>
		/// <param name="specified">A bitwise combination of the BoundsSpecified values.</param>
		protected override void ScaleElement(System.Drawing.SizeF factor, System.Windows.Forms.BoundsSpecified specified)
		{
            // With BoundsSpecified.None only the base scaling runs. Otherwise the adornment scales
            // by the width factor alone, for example 8 * 1.5 gives 12, and the cached triangle is
            // dropped so it is rebuilt at the new size.
            if (System.Windows.Forms.BoundsSpecified.None != specified)
            {
                // we need to recalculate the button size only when width or height changes and 
                // that is when the bounds are specified
                m_adornmentSize = (int)(m_adornmentSize * factor.Width);
                if (m_triangleIndex > 0)
                    RoundCornerCache.DelRef(ref m_triangleIndex);
            }

			base.ScaleElement(factor, specified);
		}

		/// <summary>Gets or sets the adornment type of this spin button.</summary>
		/// <remarks>The UISpinButton distinguishes the standard built-in adornment types enumerated in the Adornment type.
		/// You can create custom adornment types by setting the it to Text and by using the OnDrawImageAndText
		/// method to draw your own image.</remarks>
		[Category("Appearance"), XmlAttribute]
		public AdornmentType AdornmentType
		{
			get { return m_adornmentType; }
			set
			{
				if (m_adornmentType != value)
				{
					m_adornmentType = value;
					// recreate triangles
					if (m_triangleIndex > 0)
						RoundCornerCache.DelRef(ref m_triangleIndex);

					// An arrow adornment reports an empty desired size but a Text adornment
					// measures its content, so the auto size has to be recomputed.
					if (AutoSize)
						SetAutoSizeInvalid();
					Invalidate();
				}
			}
		}
		/// <summary>Determines whether AdornmentType property should be serialized in a XML file.</summary>
		/// <returns>true if the property value has been changed from its default; otherwise false.</returns>
		protected virtual bool ShouldSerializeAdornmentType()
		{
			return m_adornmentType != DefaultAdornmentType;
		}

		/// <summary>Gets or sets the size of the adornment.</summary>
		/// <remarks>The adornment is fitted in a square box whose size is given via this property.
		/// <br>Note that the actual width of the arrow adornments is two pixels smaller than specified value.</br></remarks>
		[Category("Appearance"), XmlAttribute]
		public int AdornmentSize
		{
			get { return m_adornmentSize; }
			set
			{
				// The cached triangle is released before the new size is stored; TriangleImage
				// then builds a new one on the next paint.
				if (m_adornmentSize != value)
				{
					// recreate triangles
					if (m_triangleIndex > 0)
						RoundCornerCache.DelRef(ref m_triangleIndex);

					m_adornmentSize = value;
					Invalidate();
				}
			}
		}
		/// <summary>Determines whether AdornmentSize property should be serialized in a XML file.</summary>
		/// <returns>true if the property value has been changed from its default; otherwise false.</returns>
		protected virtual bool ShouldSerializeAdornmentSize()
		{
			// The default is compared in DPI-scaled units, but the constructor stores a plain 8,
			// so on a scaled display an unchanged size can still be serialized.
			return m_adornmentSize != Constants.DPIScaleX(8);
		}

		// repeat button

		/// <summary>Gets or sets the delay in milliseconds.</summary>
		/// <remarks>The OnSpinChanged event is generated after this delay where the mouse button is kept down.</remarks>
		[Category("Behavior"), DefaultValue(500), XmlAttribute]
		public int RepeatDelay
		{
			get { return m_repeatDelay; }
			set
			{
				// These repeat settings are only read by Start and by the timer tick, so a change
				// takes effect on the next press or the next tick.
				if (m_repeatDelay != value)
				{
					m_repeatDelay = value;
				}
			}
		}

		/// <summary>Gets or sets the rate in milliseconds at which the OnSpinChanged events are generated.</summary>
		[Category("Behavior"), DefaultValue(100), XmlAttribute]
		public int RepeatRate
		{
			get { return m_repeatRate; }
			set
			{
				if (m_repeatRate != value)
				{
					m_repeatRate = value;
				}
			}
		}

		/// <summary>The number of repeats after which the increase rate will be incremented.</summary>
		[Category("Behavior"), DefaultValue(20), XmlAttribute]
		public int RepeatIncreaseRate
		{
			get { return m_repeatIncreaseRate; }
			set
			{
				if (m_repeatIncreaseRate != value)
				{
					m_repeatIncreaseRate = value;
				}
			}
		}

		internal protected override Size DefaultSize
		{
			get { return new Size(23, 23); }
		}

		/// <summary>When implemented by a derived class, calculates the desired size of the content for this element.</summary>
		/// <returns>The desired size if this element.</returns>
		/// <remarks>The origin of the rectangle is ignored by the layout manager. The size, as calculated by this method, is
		/// only a suggestion for this element that could be overridden in the process of the arranging the element on the screen.</remarks>
		protected override Size OnCalculateDesiredContentSize()
		{
			// Only the Text adornment takes its size from content; arrow and plus/minus adornments
			// depend on the size set from outside.
			if (AdornmentType == AdornmentType.Text)
				return base.OnCalculateDesiredContentSize();
			else
				// the size is specified explicitly
				return Size.Empty;
		}

		/// <summary>Initiate triggering of the OnSpinChange event.</summary>
		public void Start()
		{
			// Each press starts from step 1 and fires once immediately, so a single click gives
			// exactly one SpinChanged event before the timer takes over.
			m_repeatCount = 0;
			m_increaseRate = 1;
			m_timer.Interval = m_repeatDelay;
			m_timer.Enabled = true;
			OnSpinChanged(new UISpinChangedEventArgs(m_increaseRate));
		}

		/// <summary>Stop triggering of the OnSpinChange event.</summary>
		public void Stop()
		{
			m_timer.Enabled = false;
		}

		/// <summary>The OnSpinChanged event is generated when the mouse is pressed for a certain time.</summary>		
		public event UISpinChangedEventHandler SpinChanged;

		/// <summary>Generates the SpinChanged event.</summary>
		/// <param name="e">Contains event data, an instance of UISpinChangedEventArgs</param>
		/// <remarks>Call this method in a derived class to be able to receive this event.</remarks>
		protected virtual void OnSpinChanged(UISpinChangedEventArgs e)
		{
			if (SpinChanged != null)
				SpinChanged(this, e);
		}

		private void OnTimerTick(object sender, EventArgs e)
		{
			// Acceleration: every RepeatIncreaseRate ticks the step grows by one. With the
			// defaults the step is 1 for ticks 1 to 19, becomes 2 on tick 20, then 3 on tick 40,
			// and so on.
			m_repeatCount++;
			if (m_repeatCount >= m_repeatIncreaseRate)
			{
				m_increaseRate++;
				m_repeatCount = 0;
			}
			OnSpinChanged(new UISpinChangedEventArgs(m_increaseRate));
			// The first tick waits RepeatDelay; from then on the interval drops to RepeatRate.
			m_timer.Interval = m_repeatRate;
		}

		/// <summary>Raises the ForeColorChanged event.</summary>
		protected override void OnForeColorChanged()
		{
			// The triangle bitmap is cached together with its colour, so a colour change has to
			// drop it.
			if (m_triangleIndex > 0)
				RoundCornerCache.DelRef(ref m_triangleIndex);
			base.OnForeColorChanged();
		}

		/// <summary>Draws user interface element graphics.</summary>
		/// <param name="e">Provides access to the graphics surface and clipping rectangle to paint on.</param>
		/// <param name="rect">An instance of the Rectangle structure that represents the rectangle within which the element will be drawn.</param>
		protected override void OnPaint(UIPaintEventArgs e, Rectangle rect)
		{
			CacheItemType triangleType = CacheItemType.Undefined;
			// Text uses the base painting and returns at once. Plus and Minus draw a "+" or "-"
			// string as text, and only the arrow types go on to the triangle bitmap.
			switch (m_adornmentType)
			{
				case AdornmentType.Text:
					base.OnPaint (e, rect);
					return;
				case AdornmentType.RightArrow:
					triangleType = CacheItemType.TriangleRight;
					break;
				case AdornmentType.UpArrow:
					triangleType = CacheItemType.TriangleUp ;
					break;
				case AdornmentType.LeftArrow:
					triangleType = CacheItemType.TriangleLeft;
					break;
				case AdornmentType.DownArrow:
					triangleType = CacheItemType.TriangleDown;
					break;
				case AdornmentType.Plus:
				case AdornmentType.Minus:
				{
					// The content is shifted by PressedContentOffset so the button looks pushed
					// in, the same as the base button does.
					if (IsPressed)
					{
						// perfrom the pressed content action
						rect.X += this.PressedContentOffset;
						rect.Y += this.PressedContentOffset;
					}
					OnDrawImageAndText(e, rect, m_adornmentType == AdornmentType.Plus ? "+" : "-", ImageToDraw);
					break;
				}
			}

			if (triangleType != CacheItemType.Undefined)
			{
				Bitmap triangleBmp;
				// The colour is chosen by state, with disabled taking priority over pressed. Each
				// colour change rebuilds the cached triangle through TriangleImage.
				if (!Enabled)
				{
					triangleBmp = TriangleImage(triangleType, DisabledText.ForeColor, m_adornmentSize);
				}
				else if (IsPressed)
				{
					triangleBmp = TriangleImage(triangleType, PressedText.ForeColor, m_adornmentSize);
				}
				else
				{
					triangleBmp = TriangleImage(triangleType, ForeColor, m_adornmentSize);
				}

				Size z = rect.Size;
				// The triangle is drawn only if it fits the rectangle; a bitmap that is too large
				// is skipped, not clipped.
				if (triangleBmp != null && triangleBmp.Width > 0 && triangleBmp.Width <= z.Width && triangleBmp.Height <= z.Height)
				{
					int x = rect.Left + (z.Width - triangleBmp.Width) / 2;
					int y = rect.Top + (z.Height - triangleBmp.Height) / 2;

					Renvaren.Drawing.GraphicsEx.DrawImageEx(e.Graphics, triangleBmp, x, y); 
				}

			}
		}
		
		/// <summary>Lazy initialization of the triangle bitmap. The triangle should be refresh</summary>
		private Bitmap TriangleImage(CacheItemType type, System.Drawing.Color triangleColor, int width)
		{
			// The cache holds a single slot per button. If the size, colour or direction no longer
			// matches, the old reference is released before a new one is taken, so each button
			// keeps only one reference.
			if (m_triangleIndex == 0)
			{
				m_triangleIndex = RoundCornerCache.TriangleAddRef(width, triangleColor, type);
			}
			else if (!RoundCornerCache.IsValidTriangle(m_triangleIndex, width, triangleColor, type))
			{
				RoundCornerCache.DelRef(ref m_triangleIndex);
				m_triangleIndex = RoundCornerCache.TriangleAddRef(width, triangleColor, type);
			}

			if (m_triangleIndex > 0)
				return ((BitmapItem)RoundCornerCache.Get(m_triangleIndex)).TriangleBmp;
			return null; 
		}

		/// <summary>Raises the MouseDown event.</summary>
		/// <param name="e">A UIMouseEventArgs that contains event data.</param>
		protected override void OnMouseDown(UIMouseEventArgs e)
		{
			// Start is called before the base handler, so the first SpinChanged fires before the
			// MouseDown handlers of the base button run.
			Start();
			base.OnMouseDown(e);
		}

		/// <summary>Raises the MouseUp event.</summary>
		/// <param name="e">A UIMouseEventArgs that contains event data.</param>
		protected internal override void OnMouseUp(UIMouseEventArgs e)
		{
			Stop();
			base.OnMouseUp(e);
		}

		internal override void SetDefaultAppearance(UIElementAppearance p, Renvaren.UIElements.Themes.UIStyle style)
		{
			style.DefaultColors.DefaultButtonAppearance(p, 1);
			this.TextAlignment = Renvaren.Drawing.Alignment.Center;
		}
	}
}
