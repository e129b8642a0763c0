/*
 * Draws a progress bar as a UILabel subclass. It paints a background brush, a fill sized from
 * Value within Minimum and Maximum, and optional formatted text on top. Value, Increment and
 * PerformStep clamp into range, clear the cached display text and call InvalidateChange, which
 * repaints just the area spanning the old and new fill rectangles when text is hidden. In the
 * marquee bar styles, a lazily created Windows Forms timer calls PerformStep on each tick, which
 * moves _marqueePosition instead of the value and wraps or bounces it according to MarqueeStyle.
 * OnPaint insets by BarMargins, draws the background, insets by BarPadding and the border, then
 * OnDrawBar sets corner rounding and dispatches to the block, marquee or continuous helpers.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Xml.Serialization;
using Renvaren.Drawing;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Renvaren.UIElements
{
    /// <summary>
    /// Represents a bar graph that reflects progress of a task.
    /// </summary>
    public class UIProgressBar : UILabel
    {
        private Orientation m_orientation;
        private bool _rightToLeft;
        [Category("Bar")]
        private UIBrush m_progressBackground;
        private UIBrush m_progressFill;
        private int m_minimum;
        private int m_value;
        private ProgressBarMarqueeStyle _marqueeStyle;
        /// <summary>
        /// Pixel offset of the marquee's leading edge from the start of the bar, measured along the
        /// orientation. It can go negative under the Move and Bounce styles, where the marquee
        /// slides partly outside the bar.
        /// </summary>
        private int _marqueePosition;
        /// <summary>
        /// Created on first use by the MarqueeTimer property, so a bar that never animates never
        /// allocates a timer.
        /// </summary>
        private Timer _marqueeTimer;
        /// <summary>
        /// Reused on every paint of a non-solid block fill: it is emptied, refilled with the bar
        /// rectangle and cut by the gaps, then disposed in Dispose.
        /// </summary>
        private Region _blocksRegion;
        private Thickness m_BarMargins = Thickness.Empty;
        private Thickness m_BarPadding = new Thickness(1);
        private bool m_showText = true;
        private ProgressBarBarStyle _barStyle = ProgressBarBarStyle.Continuous;
        private int m_maximum = 100;
        private int m_step = 10;
        private int _marqueeWidth = 20;
        private int _barBlockWidth = 10;
        private int _barBlockSpace = 2;
        private int _marqueeBlockCount = 3;
        /// <summary>
        /// Either +1 or -1. Only the Bounce and BounceInside cases in PerformStep flip it, and
        /// ResetMarquee leaves it as it is, so a bouncing marquee resumes in its last direction.
        /// </summary>
        private int _marqueeDirection = 1;

        public UIProgressBar()
        {
            SetFlags(ElementInternalFlags.TransparentMouse | ElementInternalFlags.ClipRoundedBounds, ElementInternalFlags.IsFocusable | ElementInternalFlags.ClipContent | ElementInternalFlags.TransparentMouse | ElementInternalFlags.AutoSizeMode | ElementInternalFlags.ClipRoundedBounds);
            // With the percent format, String.Format multiplies argument {0} by 100, so a bar half
            // full shows 50 with the culture's percent sign.
            TextFormat = "{0:P0}";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_progressBackground != null)
                {
                    m_progressBackground.Dispose();
                    m_progressBackground = null;
                }

                if (m_progressFill != null)
                {
                    m_progressFill.Dispose();
                    m_progressFill = null;
                }

                if (_marqueeTimer != null)
                {
                    // The timer is disabled before disposal so that no further Tick reaches
                    // PerformStep on a control being torn down.
                    _marqueeTimer.Enabled = false;
                    _marqueeTimer.Dispose();
                    _marqueeTimer = null;
                }

                if (_blocksRegion != null)
                {
                    _blocksRegion.Dispose();
                    _blocksRegion = null;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the UIProgressBar.UIProgressBar control is displayed horizontally or vertically.
        /// </summary>
		[XmlAttribute]
		[Category("Bar")]
        [DefaultValue(Orientation.Horizontal)]
		public Orientation Orientation
		{
			get { return m_orientation; }
			set
			{
				if (m_orientation != value)
				{
					m_orientation = value;
					Invalidate();
				}
			}
		}

        /// <summary>
        /// Gets the text to be displayed in the control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public override string DisplayText
        {
            get
            {
                // The text is cached and rebuilt only after Value, Minimum, Maximum, Increment or
                // PerformStep has set m_displayText back to null.
                if (m_displayText == null)
                {
                    // When Minimum equals Maximum the range is empty, so the bar counts as
                    // complete at 100 percent and no division by zero occurs.
                    float percent = 1.0f;
                    if (m_minimum != m_maximum)
                        percent = (float)(m_value - m_minimum) / (m_maximum - m_minimum);
                    // The format receives the fraction as {0}, the value as {1}, the minimum as
                    // {2} and the maximum as {3}; for example, Minimum 0, Maximum 200 and Value 50
                    // give a fraction of 0.25, so "{1} of {3}" yields "50 of 200".
                    if (TextFormat != null)
                        m_displayText = String.Format(TextFormat, percent, m_value, m_minimum, m_maximum);
                    else
                        m_displayText = String.Format("{0:P0}", percent, m_value, m_minimum, m_maximum);
                }

                return m_displayText;
            }
        }

		[Browsable(false), Category("Text"), Description("Text displayed in the control.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), XmlAttribute()]
		public override string Text
		{
            // Text always reflects the value, and assignments are silently dropped, so the text
            // can only be shaped through TextFormat.
            get { return DisplayText; }
            set { }
		}

        /// <summary>
        /// Gets or sets the format of the text in the control.
        /// <para>default "{0:P0}"</para> 
        /// </summary> 
        [Category("Text"), Description("The format of the text in the control."), DefaultValue("{0:P0}"), XmlAttribute()] 
        public override string TextFormat
		{
			get { return base.TextFormat; }
			set { base.TextFormat = value; }
		}

		/// <summary>
		/// Gets or sets the bar margins within the control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), XmlAttribute()]
		[Category("Bar")]
		public Thickness BarMargins
		{
			get { return m_BarMargins; }
			set
			{
				if (this.m_BarMargins != value)
				{
					this.m_BarMargins = value;
					Invalidate();
				}
			}
		}
		/// <summary>
		/// Returns true if the BarMargins property should be serialized.
		/// </summary>
		protected virtual bool ShouldSerializeBarMargins()
		{
			// Thickness.Empty matches the field's initial value, so only changed margins are
			// written out.
			return this.m_BarMargins != Thickness.Empty;
		}
		/// <summary>
		/// Resets the BarMargins property to its parent's default value.
		/// </summary>
		public virtual void ResetBarMargins()
		{
			BarMargins = Thickness.Empty;
		}

		/// <summary>
		/// Gets or sets the bar padding within the control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), XmlAttribute()]
		[Category("Bar")]
		public Thickness BarPadding
		{
			get { return m_BarPadding; }
			set
			{
				if (this.m_BarPadding != value)
				{
					this.m_BarPadding = value;
					Invalidate();
				}
			}
		}
		/// <summary>
		/// Returns true if the BarPadding property should be serialized.
		/// </summary>
		protected virtual bool ShouldSerializeBarPadding()
		{
			// Padding counts as default when all sides equal one pixel scaled for the current DPI.
			return m_BarPadding.All != Constants.DPIScaleX(1);
		}
		/// <summary>
		/// Resets the BarPadding property to its parent's default value.
		/// </summary>
		public virtual void ResetBarPadding()
		{
			BarPadding = new Thickness(Constants.DPIScaleX(1));
		}

       /// <summary>
        /// Gets or sets a value indicating whether UIProgressBar.UIProgressBar Control is displayed with right to left. Bottom to up with vertical orientation
        /// </summary>
		[DefaultValue(false), XmlAttribute()]
		[Category("Bar")]
		public bool RightToLeft
		{
			get { return this._rightToLeft; }
			set
			{
				if (_rightToLeft != value)
				{
					_rightToLeft = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets the background, border and other fill properties for the control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public UIBrush ProgressBackground
		{
			get
			{
				// Created on first access and wired to OnBrushPropertyChanged, so any later change
				// to the brush repaints the control.
				if (m_progressBackground == null)
				{
					m_progressBackground = new UIBrush();
					m_progressBackground.PropertyChanged += new UIBrushEventHandler(OnBrushPropertyChanged);
				}
				return m_progressBackground;
			}
		}
		/// <summary>
		/// Returns true if the UIBrush property should be serialized.
		/// </summary>
		protected bool ShouldSerializeProgressBackground()
		{
            // The name passed here matches the brush style registered under that name in
            // SetDefaultAppearance, which is how the base appearance finds the default to compare
            // against.
            return m_baseAppearance.ShouldSerialize(m_progressBackground, "ProgressBackground");
		}
		/// <summary>
		/// Resets the UIBrush property to its parent's default value.
		/// </summary>
		public virtual void ResetProgressBackground()
		{
            m_baseAppearance.Reset(m_progressBackground, "ProgressBackground");
		}


		/// <summary>
		/// Gets the fill of the bar in the control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Category("Bar")]
		public UIBrush ProgressFill
		{
			get
			{
				if (m_progressFill == null)
				{
					m_progressFill = new UIBrush();
					m_progressFill.PropertyChanged += new UIBrushEventHandler(OnBrushPropertyChanged);
				}
				return m_progressFill;
			}
		}
		/// <summary>
		/// Returns true if the UIBrush property should be serialized.
		/// </summary>
		protected bool ShouldSerializeProgressFill()
		{
            return m_baseAppearance.ShouldSerialize(m_progressFill, "ProgressFill");
		}
		/// <summary>
		/// Resets the UIBrush property to its parent's default value.
		/// </summary>
		public virtual void ResetProgressFill()
		{
            m_baseAppearance.Reset(m_progressFill, "ProgressFill");
		}


		/// <summary>
		/// Gets or sets the corner radius of the progress bar in the control.
		/// </summary>
		[Category("Appearance"), XmlAttribute()]
		[DefaultValue(0)]
		public int ProgressCornerRadius
		{
			get
			{
				// With no background brush or no corner settings, the radius reads as 0.
				if (m_progressBackground != null && m_progressBackground.m_corner != null)
					return m_progressBackground.m_corner.m_radius;
				return 0;
			}
			set
			{
				if (ProgressCornerRadius != value)
				{
					// Going through the ProgressBackground property creates the brush if needed,
					// and the current corner style is kept while the radius changes.
					ProgressBackground.SetCornerRound(value, ProgressCornerStyles);
					Invalidate();
				}
			}
		}

        /// <summary>
        /// Gets or sets corner style(s) of the progress bar.
        /// </summary>
        [Category("Appearance"), XmlAttribute()]
		[DefaultValue(RoundedCornerStyles.AllCorners)]
		public RoundedCornerStyles ProgressCornerStyles
		{
			get
			{
				if (m_progressBackground != null && m_progressBackground.m_corner != null)
					return m_progressBackground.m_corner.m_style;
				return RoundedCornerStyles.AllCorners;
			}
			set
			{
				if (ProgressCornerStyles != value)
				{
					// Only the style changes here; the radius read back from the background is
					// passed along unchanged.
					ProgressBackground.SetCornerRound(ProgressCornerRadius, value);
					Invalidate();
				}
			}
		}


		/// <summary>
		/// Gets or sets a value indicating whether UIProgressBar.ShowText property is on/off
		/// </summary>
		[DefaultValue(true), Category("Text"), Description("This property determines if to display the text in the control."), XmlAttribute()]
		public bool ShowText
		{
			get { return this.m_showText; }
			set
			{
				if (m_showText != value)
				{
					m_showText = value;
					Invalidate();
				}
			}
		}

        /// <summary>
        /// Gets or sets the style that is used to indicate the progress of an operation.
        /// </summary>
        [Category("Bar"), XmlAttribute()]
        [Description("Specifies the style that is used to indicate the progress of an operation.")]
        public ProgressBarBarStyle BarStyle
		{
			get { return _barStyle; }
			set
			{
				if (_barStyle != value)
				{
					_barStyle = value;
					Invalidate();
				}
			}
		}
		/// <summary>
		/// Returns true if the BarStyle property should be serialized.
		/// </summary>
		protected virtual bool ShouldSerializeBarStyle()
		{
			return _barStyle != ProgressBarBarStyle.Continuous;
		}


        /// <summary>
        /// Gets or sets a the value displayed in the control, within the range set by the Minimum and Maximum properties.
        /// </summary>
        [XmlAttribute]
        [Category("Data")]
        [DefaultValue(0)]
        public int Value
        {
            get { return m_value; }
            set
            {
                // Out-of-range values are clamped instead of rejected: with Minimum 0 and Maximum
                // 100, setting 150 stores 100 and setting -5 stores 0.
                if (value < m_minimum)
                    value = m_minimum;
                else if (value > m_maximum)
                    value = m_maximum;

                if (m_value != value)
                {
                    int oldValue = m_value;
                    // The cached text is cleared before InvalidateChange runs, so the next paint
                    // formats the new value.
                    m_displayText = null;
                    m_value = value;
                    InvalidateChange(oldValue);
                }
            }
        }

        /// <summary>
        ///  Gets or sets the maximum value of the range of the control.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(100)]
        [Category("Data")]
        public int Maximum
        {
            get { return m_maximum; }
            set
            {
                // Maximum cannot drop below Minimum; a smaller value is raised to Minimum.
                if (value < m_minimum)
                    value = m_minimum;

                if (m_maximum != value)
                {
                    m_maximum = value;
                    m_displayText = null;
                    // Re-assigning the current value runs it through the Value setter's clamp; for
                    // example, with Value 80 and Maximum lowered to 50, Value becomes 50.
                    Value = m_value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        ///  Gets or sets the minimum value of the range of the control.
        /// </summary>
        [XmlAttribute]
        [Category("Data")]
        [DefaultValue(0)]
        public int Minimum
        {
            get { return m_minimum; }
            set
            {
                // Minimum cannot exceed Maximum; a larger value is lowered to Maximum.
                if (value > m_maximum)
                    value = m_maximum;

                if (m_minimum != value)
                {
                    m_minimum = value;
                    m_displayText = null;
                    // Re-clamps the current value against the new lower bound, in the same way as
                    // the Maximum setter does.
                    Value = m_value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the amount to increment the current value of the control by when the PerformStep method is called.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(10)]
        [Category("Data")]
        [Description("The amount to increment the current value of the control by when the PerformStep() method is called.")]
        public int Step
        {
            get { return m_step; }
            // No range check is made: a negative step moves the value or the marquee backward in
            // PerformStep.
            set { m_step = value; }
        }

        /// <summary>
        /// Gets or sets the style that is used to indicate the progress of an operation.
        /// </summary>
        [Category("Marquee"), XmlAttribute()]
        [Description("Style of the marquee.")]
        public ProgressBarMarqueeStyle MarqueeStyle
		{
			get { return _marqueeStyle; }
			set
			{
				if (_marqueeStyle != value)
				{
					_marqueeStyle = value;
					Invalidate();
				}
			}
		}
		/// <summary>
		/// Returns true if the MarqueeStyle property should be serialized.
		/// </summary>
		protected virtual bool ShouldSerializeMarqueeStyle()
		{
			return _marqueeStyle != ProgressBarMarqueeStyle.Move;
		}

		/// <summary>
		/// Gets or sets the width of the marquee (in pixels). This property is ignored if BarStyle is Blocks.
		/// </summary>
		[XmlAttribute()]
		[Description("Width of the marquee.")]
		[Category("Marquee")]
		public int MarqueeWidth
		{
			get { return _marqueeWidth; }
			set
			{
				// Zero or negative widths throw rather than clamp, unlike BarBlockWidth and
				// BarBlockSpace below.
				if (value < 1)
					throw new ArgumentOutOfRangeException("MarqueeWidth", "Value of '" + value.ToString() + "' is not valid for 'MarqueeWidth'. 'MarqueeWidth' must be greater than or equal to 1.");
				if (_marqueeWidth != value)
				{
					_marqueeWidth = value;
					Invalidate();
				}
			}
		}
		/// <summary>
		/// Returns true if the MarqueeWidth property should be serialized.
		/// </summary>
		protected virtual bool ShouldSerializeMarqueeWidth()
		{
			return _marqueeWidth != Constants.DPIScaleX(20);
		}

		/// <summary>
		/// Gets or sets the width of the blocks. This property is valid only for the BarStyleContinuousBlocks properties.
		/// </summary>
		[XmlAttribute(), Category("Bar")]
		[Description("This property allows the user to set the width of the block.")]
		public int BarBlockWidth
		{
			get { return _barBlockWidth; }
			set
			{
				// Widths below 2 are raised to 2 instead of throwing.
				if (value < 2)
					value = 2;
				if (_barBlockWidth != value)
				{
					_barBlockWidth = value;
					Invalidate();
				}
			}
		}
		/// <summary>
		/// Returns true if the BarBlockWidth property should be serialized.
		/// </summary>
		protected virtual bool ShouldSerializeBarBlockWidth()
		{
			return _barBlockWidth != Constants.DPIScaleX(10);
		}

		/// <summary>
		/// Gets or sets the space of the blocks. This property is valid only for the BarStyleContinuousBlocks properties.
		/// </summary>
		[XmlAttribute(), Category("Bar")]
		[Description("This property allows the user to set the space width between blocks.")]
		public int BarBlockSpace
		{
			get { return _barBlockSpace; }
			set
			{
				// A space below 1 is raised to 1, so blocks always have a visible gap between
				// them.
				if (value < 1)
					value = 1;
				if (_barBlockSpace != value)
				{
					_barBlockSpace = value;
					Invalidate();
				}
			}
		}
		/// <summary>
		/// Returns true if the BarBlockSpace property should be serialized.
		/// </summary>
		protected virtual bool ShouldSerializeBarBlockSpace()
		{
			return _barBlockSpace != Constants.DPIScaleX(2);
		}

		/// <summary>
		/// Gets or sets number of blocks of marquee. This property is valid only for the BarStyleMarqueeBlocks properties.
		/// </summary>
		[DefaultValue(3), XmlAttribute()]
		[Category("Marquee"), Description("Number of blocks of marquee.")]
		public int MarqueeBlockCount
		{
			get { return _marqueeBlockCount; }
			set
			{
				// The count feeds the marquee length (count - 1) * (BarBlockWidth + BarBlockSpace)
				// + BarBlockWidth, so at least one block is required.
				if (value < 1)
					throw new ArgumentOutOfRangeException("MarqueeBlockCount", "Value of '" + value.ToString() + "' is not valid for 'MarqueeBlockCount'. 'MarqueeBlockCount' must be greater than or equal to 1.");
				if (_marqueeBlockCount != value)
				{
					_marqueeBlockCount = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the speed of the marquee animation in milliseconds.
		/// </summary>
		[DefaultValue(100), XmlAttribute()]
		[Category("Marquee"), Description("The speed of the marquee animation in milliseconds.")]
		public int MarqueeAnimationSpeed
		{
			// Reading or writing the speed creates the timer if needed; the value is the timer
			// interval in milliseconds, 100 by default.
			get { return MarqueeTimer.Interval; }
			set
			{
				if (MarqueeTimer.Interval != value)
					_marqueeTimer.Interval = value;
			}
		}

        /// <summary>
        /// Advances the current position of the progress bar by the specified amount.
        /// </summary>
        /// <param name="value"></param>
        public void Increment(int value)
        {
            // Marquee styles animate position rather than value, so Increment has no effect on
            // them.
            if ((_barStyle == ProgressBarBarStyle.MarqueeBlocks) || (_barStyle == ProgressBarBarStyle.MarqueeContinuous))
                return;

            // The old value is kept so InvalidateChange can repaint the span between the old and
            // new fill.
            int oldValue = m_value;
            m_value += value;
            if (m_value < m_minimum)
                m_value = m_minimum;
            else if (m_value > m_maximum)
                m_value = m_maximum;
            m_displayText = null;
            InvalidateChange(oldValue);
        }

        /// <summary>
        /// Advances the current position of the progress bar by the amount of the Step property.
        /// </summary>
        public void PerformStep()
        {
            // Captured before either branch, but used only in the value branch; the marquee branch
            // leaves m_value unchanged.
            int oldValue = m_value;
            if ((_barStyle == ProgressBarBarStyle.MarqueeBlocks) || (_barStyle == ProgressBarBarStyle.MarqueeContinuous))
            {
                Rectangle barRect = GetBarRectangle();

                //get current bar
                Rectangle oldRect = Rectangle.Empty;
                Rectangle newRect = Rectangle.Empty;

                // Partial repainting is used only when text is hidden: with text shown the whole
                // bar area is invalidated because the percentage text also changes.
                int marqueeSize = _marqueeWidth;
                int size = (m_orientation == Orientation.Horizontal) ? barRect.Width : barRect.Height;
                bool fullInvalidate = m_showText;

                // The marquee rectangle before the move; GetMarqueeBarRectangle fails for a
                // MoveInside marquee split across the end of the bar, which forces a full bar
                // repaint.
                if (!fullInvalidate && !GetMarqueeBarRectangle(barRect, ref oldRect))
                    fullInvalidate = true;

                // Block marquees are as long as their blocks: with 3 blocks of 10 pixels and
                // 2-pixel spaces, 2 * 12 + 10 = 34 pixels.
                if (_barStyle == ProgressBarBarStyle.MarqueeBlocks)
                    marqueeSize = ((_marqueeBlockCount - 1) * (_barBlockWidth + _barBlockSpace)) + _barBlockWidth;

                // One step moves the marquee by Step pixels in the current direction; at the
                // default Step of 10 and a 100 ms interval, this gives 100 pixels per second.
                _marqueePosition += m_step * _marqueeDirection;

                switch (_marqueeStyle)
                {
                    //move out position and back (-square size - square size)
                    case ProgressBarMarqueeStyle.Move:
                        // For example, with a bar of 100 and a marquee of 20, position 95 plus 10
                        // gives 105, which wraps to 105 - 120 = -15, so the marquee re-enters
                        // partly hidden at the start.
                        if (_marqueePosition >= size)
                            _marqueePosition -= size + marqueeSize;
                        else if (_marqueePosition <= -marqueeSize)
                            _marqueePosition += size + marqueeSize;
                        break;
                    case ProgressBarMarqueeStyle.MoveInside:
                        // The position wraps modulo the bar length, so 95 plus 10 in a 100-pixel
                        // bar becomes 5; DoDrawMarquee draws a marquee crossing the end in two
                        // pieces.
                        if (_marqueePosition >= size)
                            _marqueePosition -= size;
                        else if (_marqueePosition < 0)
                            _marqueePosition += size;
                        break;
                    case ProgressBarMarqueeStyle.Bounce:
                        // Past one full marquee length before the start, the direction flips and
                        // the overshoot is mirrored: with a marquee of 20, position -25 becomes
                        // -40 + 25 = -15.
                        if (_marqueePosition < -marqueeSize)
                        {
                            _marqueeDirection *= -1;
                            _marqueePosition = -2 * marqueeSize - _marqueePosition;
                        }
                        else if (_marqueePosition >= size)
                        {
                            // At or past the far end the direction flips and the position is
                            // pinned to the bar length, so the marquee has just slid fully out at
                            // that end.
                            _marqueeDirection *= -1;
                            _marqueePosition -= (_marqueePosition - size);
                        }
                        break;
                    case ProgressBarMarqueeStyle.BounceInside:
                        // Negative positions are mirrored back into the bar, so -5 becomes 5 and
                        // the marquee moves forward again.
                        if (_marqueePosition < 0)
                        {
                            _marqueeDirection *= -1;
                            _marqueePosition *= -1;
                        }
                        else if ((_marqueePosition + marqueeSize) >= size)
                        {
                            // When the marquee's far edge reaches the end it is pinned flush to
                            // it: in a 100-pixel bar a 20-pixel marquee at 85 moves to 80 and
                            // reverses.
                            _marqueeDirection *= -1;
                            _marqueePosition -= (_marqueePosition + marqueeSize - size);
                        }
                        break;
                    default:
                        break;
                }
                // The rectangle after the move; together with the earlier one it gives the area to
                // repaint.
                if (!fullInvalidate && !GetMarqueeBarRectangle(barRect, ref newRect))
                    fullInvalidate = true;

                if (!fullInvalidate)
                {
                    // When text is hidden and both rectangles are known, only their union, one
                    // pixel wider and taller for Mono's path fill, is repainted rather than the
                    // whole bar.
                    barRect.X = (newRect.X < oldRect.X) ? newRect.X : oldRect.X;
                    barRect.Y = (newRect.Y < oldRect.Y) ? newRect.Y : oldRect.Y;
                    barRect.Width = (((newRect.Right > oldRect.Right) ? newRect.Right : oldRect.Right) - barRect.X) + 1;
                    barRect.Height = (((newRect.Bottom > oldRect.Bottom) ? newRect.Bottom : oldRect.Bottom) - barRect.Y) + 1;
                }
                Invalidate(barRect);
            }
            else
            {
                m_value += m_step;
                if (m_value < m_minimum)
                    m_value = m_minimum;
                else if (m_value > m_maximum)
                    m_value = m_maximum;
                m_displayText = null;
                InvalidateChange(oldValue);
            }
        }

		#region Marquee Support
        /// <summary>
        /// The timer starts disabled with a 100 ms interval, and each Tick advances the marquee
        /// through PerformStep.
        /// </summary>
        private Timer MarqueeTimer
		{
			get
			{
				if (_marqueeTimer == null)
				{
					_marqueeTimer = new Timer();
					_marqueeTimer.Tick += new EventHandler(MarqueeTimerTick);
					_marqueeTimer.Interval = 100;
					_marqueeTimer.Enabled = false;
				}
				return _marqueeTimer;
			}
		}

		/// <summary>
		/// Starts the animation of the marquee.
		/// </summary>
		public void StartMarquee()
		{
			// Starting is ignored unless BarStyle is a marquee style, so a normal bar never
			// animates.
			if ((_barStyle == ProgressBarBarStyle.MarqueeBlocks) || (_barStyle == ProgressBarBarStyle.MarqueeContinuous))
				MarqueeTimer.Enabled = true;
		}

		/// <summary>
		/// Stops the animation of the marquee.
		/// </summary>
		public void StopMarquee()
		{
			// Stopping does not create the timer if it was never used.
			if (_marqueeTimer != null)
				_marqueeTimer.Enabled = false;
		}

		/// <summary>
		/// Resets the animation.
		/// </summary>
		public void ResetMarquee()
		{
			StopMarquee();
			// Position 0 puts the marquee at the start of the bar; only the bar area is repainted,
			// not the text or border.
			_marqueePosition = 0;
			Invalidate(GetBarRectangle());
		}

		private void MarqueeTimerTick(object sender, EventArgs e)
		{
			PerformStep();
		}
		#endregion //Marquee Support





        protected override void OnPaint(UIPaintEventArgs e, Rectangle rect)
        {
            // The margins are applied to the paint rectangle first; a zero or negative area after
            // that skips the background and the bar but still lets the text draw.
            Rectangle modRect = m_BarMargins.ToRectangle(rect);
            if (modRect.Width * modRect.Height > 0)
            {
                Region oldRegion = null;
                UIClip oldClip = e.Clip;
                int borderThick = 0;
                // A drawable background is painted and its border thickness is kept so the padding
                // can be inset inside the border.
                if (!UIBrushBase.IsNull(m_progressBackground))
                {
                    borderThick = m_progressBackground.BorderThickness;
                    m_progressBackground.Draw(e, modRect);
                }
                else if (m_progressBackground != null && m_progressBackground.m_corner != null)
                {
                    // With no drawable background but rounded corners set, the bar is clipped to
                    // the corner shape instead, and RoundClipCounter records the extra rounded
                    // clip until it is removed below.
                    oldRegion = m_progressBackground.m_corner.CornerRegion(modRect, oldClip.Rectangle, borderThick);
                    if (oldRegion != null)
                    {
                        e.SetClip(new UIClip(e, oldRegion));
                        ++e.RoundClipCounter;
                    }
                }

                // Padding is applied inside the background border, which is how GetBarRectangle
                // reproduces the same rectangle for partial repaints.
                modRect = m_BarPadding.ToRectangle(modRect, borderThick);
                if (modRect.Width * modRect.Height > 0)
                    OnDrawBar(e, modRect);

                // The corner clip is removed only if it was set, and the counter is decremented to
                // match the increment above.
                if (oldRegion != null)
                {
                    oldRegion.Dispose();
                    e.SetClip(oldClip);
                    --e.RoundClipCounter;
                }
            }
            // Text is drawn last over the full paint rectangle, so it sits on top of the fill and
            // ignores the bar margins and padding.
            if (m_showText)
                OnDrawImageAndText(e, rect, DisplayText, ImageToDraw);
        }


        /// <summary>
        /// Shrinks clientRect to the filled part for the current m_value and returns false only in
        /// block mode when no block would be drawn. Callers use it for painting and, through
        /// GetBarRectangle, for partial repaints.
        /// </summary>
        private bool CalculateBarRectangle(ref Rectangle clientRect, bool bBlocks)
        {
            // Integer pixel sizes are computed as size * (value - min) / divisor, multiplying
            // before dividing to keep precision.
            int divisor = m_maximum - m_minimum;

            if (bBlocks)
            {
                int BlockWidth = _barBlockWidth;
                int BlockSpace = _barBlockSpace;
                int blockSum = BlockWidth + BlockSpace;

                if (m_orientation == Orientation.Horizontal)
                {
                    int rightEdge = clientRect.Right;
                    int width = clientRect.Width;
                    int pxSize = width;

                    if (m_value < m_maximum)
                    {
                        // For example, a 200-pixel bar with range 0 to 100 and value 33 gives 200
                        // * 33 / 100 = 66 pixels; at Maximum the full size is kept without
                        // dividing.
                        pxSize = (divisor <= 0) ? 0 : pxSize * (m_value - m_minimum) / divisor;
                        if (pxSize == 0 && m_value > m_minimum)
                            pxSize = 1;
                    }

                    int nBlockCount;
                    // The block count rounds up: 66 pixels with 10-pixel blocks and 2-pixel spaces
                    // gives (66 + 11) / 12 = 6 blocks, and 0 pixels gives no block and a false
                    // result.
                    if ((nBlockCount = (pxSize + blockSum - 1) / blockSum) <= 0)
                        return false;

                    // ContinuousBlocks keeps the exact filled length, so its last block may be
                    // partial. The other block case rounds up to whole blocks, so 6 blocks span 5
                    // * 12 + 10 = 70 pixels, capped at the bar width.
                    if (_barStyle == ProgressBarBarStyle.ContinuousBlocks)
                    {
                        clientRect.Width = pxSize;
                    }
                    else
                    {
                        clientRect.Width = ((nBlockCount - 1) * (BlockWidth + BlockSpace)) + BlockWidth;
                        if (clientRect.Width > width)
                            clientRect.Width = width;
                    }

                    // Right to left anchors the fill at the right edge so it grows leftward.
                    if (_rightToLeft)
                        clientRect.X = rightEdge - clientRect.Width;
                }
                else
                {
                    int bottomEdge = clientRect.Bottom;
                    int height = clientRect.Height;
                    int pxSize = height;

                    if (m_value < m_maximum)
                    {
                        pxSize = (divisor <= 0) ? 0 : pxSize * (m_value - m_minimum) / divisor;
                        if (pxSize == 0 && m_value > m_minimum)
                            pxSize = 1;
                    }

                    int nBlockCount;
                    if ((nBlockCount = (pxSize + blockSum - 1) / blockSum) <= 0)
                        return false;

                    if (_barStyle == ProgressBarBarStyle.ContinuousBlocks)
                    {
                        clientRect.Height = pxSize;
                    }
                    else
                    {
                        clientRect.Height = ((nBlockCount - 1) * (BlockWidth + BlockSpace)) + BlockWidth;
                        if (clientRect.Height > height)
                            clientRect.Height = height;
                    }

                    // Vertical bars grow upward from the bottom by default; with RightToLeft set
                    // they stay anchored at the top and grow downward.
                    if (!_rightToLeft)
                        clientRect.Y = bottomEdge - clientRect.Height;
                }
            }
            else
            {
                // regular continuous bar
                if (m_orientation == Orientation.Horizontal)
                {
                    int width = clientRect.Width;

                    if (m_value < m_maximum)
                    {
                        // The same proportional length as the block case, with a one-pixel minimum
                        // so any value above Minimum is visible.
                        width = (divisor <= 0) ? 0 : width * (m_value - m_minimum) / divisor;
                        if (width == 0 && m_value > m_minimum)
                            width = 1;    // at least a pixel wide if > minimum
                    }

                    // Right to left keeps the fill flush with the right edge.
                    if (_rightToLeft)
                        clientRect = new Rectangle(clientRect.Right - width, clientRect.Top, width, clientRect.Height);
                    else
                        clientRect = new Rectangle(clientRect.Left, clientRect.Top, width, clientRect.Height);
                }
                else
                {
                    int height = clientRect.Height;

                    if (m_value < m_maximum)
                    {
                        height = (divisor <= 0) ? 0 : height * (m_value - m_minimum) / divisor;
                        if (height == 0 && m_value > m_minimum)
                            height = 1;    // at least a pixel high if > minimum
                    }

                    // For vertical bars, RightToLeft anchors at the top; otherwise the fill rises
                    // from the bottom edge.
                    if (_rightToLeft)
                        clientRect = new Rectangle(clientRect.Left, clientRect.Top, clientRect.Width, height);
                    else
                        clientRect = new Rectangle(clientRect.Left, clientRect.Bottom - height, clientRect.Width, height);
                }
            }

            return true;
        }

		/// <summary>
		/// Works out the fill's corner rounding, then dispatches to the block, marquee or
		/// continuous helper and restores the clip state it changed.
		/// </summary>
		private void OnDrawBar(UIPaintEventArgs e, Rectangle clientRect)
		{
			RoundedCornerStyles style = 0;
			UIClip newClip = UIClip.Empty;
			UIClip oldClip = e.Clip;
			int oldClipCnt = e.RoundClipCounter;

			//update progress-line corners by backgound
			int progressCornerRadius = 0;
			int newClipCnt = oldClipCnt;
			// Corner settings on the background take priority; a background style of None falls
			// back to the control's own corner styles.
			if (m_progressBackground != null && m_progressBackground.m_corner != null)
			{
				progressCornerRadius = m_progressBackground.m_corner.m_radius;
				style = m_progressBackground.m_corner.m_style;

				if (style == RoundedCornerStyles.None)
					style = this.RoundedCornerStyles;

				// A zero style or non-positive radius means the background contributes no
				// rounding, so the control's radius is used below instead.
				if (style == 0 || progressCornerRadius <= 0)
				{
					progressCornerRadius = 0;
					style = 0;
				}
			}

			//update progress-line corners by backgound
			if (progressCornerRadius > 0)
			{
				// The fill sits inside the background border and padding, so its radius shrinks by
				// both to stay concentric with the background's corners.
				progressCornerRadius -= m_progressBackground.BorderThickness + m_BarPadding.All;
			}
			else
			{
				// Without background rounding, the radius comes from the control's own corner
				// radius minus everything between the control edge and the fill; for example,
				// radius 8 with border offset 1, margins 0 and padding 1 gives 6.
				progressCornerRadius = this.CornerRoundRadius - (this.BorderOffset + this.m_BarMargins.All + this.m_BarPadding.All);
				style = this.RoundedCornerStyles;
			}

			//break progress-line corners from background
			if (progressCornerRadius > 0)
			{
				// While the bar is not full, the corners at the growing edge are squared off so
				// the fill ends straight. At Maximum the fill spans the bar, so all corners stay
				// rounded.
				if (m_value < m_maximum)
				{
					if (_rightToLeft)
					{
						if (m_orientation == Orientation.Horizontal)
							style &= ~(RoundedCornerStyles.BottomLeft | RoundedCornerStyles.TopLeft);
						else
							style &= ~(RoundedCornerStyles.BottomLeft | RoundedCornerStyles.BottomRight);
					}
					else if (m_orientation == Orientation.Horizontal)
						style &= ~(RoundedCornerStyles.BottomRight | RoundedCornerStyles.TopRight);
					else
						style &= ~(RoundedCornerStyles.TopLeft | RoundedCornerStyles.TopRight);
				}
			}
			else if (progressCornerRadius < 0)
			{
				progressCornerRadius = 0;
			}
			// The chosen rounding is stored on the fill brush itself, so it shapes the clip and
			// the Draw calls that follow.
			m_progressFill.SetCornerRound(progressCornerRadius, style);

			if (_barStyle == ProgressBarBarStyle.ContinuousBlocks)
			{
				Rectangle barRect = clientRect;
				// ContinuousBlocks measures in block mode. The solid-fill path therefore draws
				// block-sized pieces; Continuous is drawn as one fill below.
				if (CalculateBarRectangle(ref barRect, true))
				{
					if (progressCornerRadius > 0)
					{
						Rectangle fillClientRect = e.Clip.Rectangle;
						fillClientRect.Intersect(barRect);
						// The rounded clip covers the whole bar rectangle but is limited to the
						// current clip intersected with the filled part, so the fill's rounded
						// ends follow the bar's corners.
						newClip = m_progressFill.SetClip(e, clientRect, fillClientRect, true);
						if (newClip.Region != null)
							e.SetClip(newClip);
						newClipCnt = e.RoundClipCounter;
					}
					// Blocks are laid out from the bar rectangle computed in block mode, and
					// clientRect is passed so a non-solid brush spans the whole bar.
					DoDrawBlocks(e, clientRect, barRect, _rightToLeft, newClip);
				}
			}
			else if (_barStyle == ProgressBarBarStyle.MarqueeBlocks || _barStyle == ProgressBarBarStyle.MarqueeContinuous)
			{
				// Marquees clip to the rounded shape of the whole bar, since the marquee can be
				// anywhere along it.
				if (progressCornerRadius > 0)
				{
					newClip = m_progressFill.SetClip(e, clientRect, true);
					if (newClip.Region != null)
						e.SetClip(newClip);
					newClipCnt = e.RoundClipCounter;
				}
				DoDrawMarquee(e, clientRect, newClip);
			}
			else
			{
				// Continuous bars are not given a rounded clip here; the rounding set on the fill
				// brush shapes the Draw call itself.
				Rectangle barRect = clientRect;
				CalculateBarRectangle(ref barRect, false);
				DoDrawContinuous(e, clientRect, barRect, newClip);
			}

			// The rounded clip's region is owned here and disposed once drawing is done, whichever
			// branch created it.
			if (newClip.Region != null)
				newClip.Region.Dispose();
			e.SetClip(oldClip);
			// RoundClipCounter is decremented only when setting the rounded clip changed it.
			if (oldClipCnt != newClipCnt)
				e.RoundClipCounter--;
		}

		/// <summary>
		/// Paints drawRect as blocks of BarBlockWidth separated by BarBlockSpace. When rtl is set,
		/// the blocks are aligned to the far edge so any partial block lands at the start.
		/// </summary>
		private void DoDrawBlocks(UIPaintEventArgs e, Rectangle clientRect, Rectangle drawRect, bool rtl, UIClip clipRegion)
		{
			int BlockWidth = _barBlockWidth;
			int BlockSpace = _barBlockSpace;
			int blockSum = BlockWidth + BlockSpace;
			Graphics g = e.Graphics;


			int totalSize = (m_orientation == Orientation.Horizontal) ? drawRect.Width : drawRect.Height;
			// Blocks round up, so a partial last block still counts.
			int BlkCount = (totalSize + blockSum - 1) / blockSum;
			if (BlkCount == 0)
				return;

			int preOffset = 0;
			int preWidth = 0;
			if (rtl)
			{
				// The leading piece takes what is left after the full block slots. With 71 pixels
				// and a 12-pixel slot, there are 6 blocks and 71 - 60 = 11 pixels remain; that
				// exceeds the 10-pixel block, so 1 pixel becomes a leading gap and the piece is a
				// full block, leaving the last block flush with the far edge.
				preOffset = totalSize - (BlkCount - 1) * blockSum;
				if (preOffset > BlockWidth)
				{
					preWidth = preOffset - BlockWidth;
					preOffset = BlockWidth;
				}
			}

			int offset = 0, firstBlk = 0;

			// A solid fill is painted block by block with its plain brush; any other brush is
			// drawn once through a region with the gaps cut out.
			if (m_progressFill.HasSolidFill)
			{
				Rectangle barRectBlock;
				// Corner rounding is cleared on the fill brush before plain rectangles are painted
				// with it.
				m_progressFill.SetCornerRound(0, RoundedCornerStyles.None);
				SolidBrush solidBrush = m_progressFill.FillBrush;

				if ((m_orientation == Orientation.Horizontal))
				{
					barRectBlock = new Rectangle(drawRect.Left, drawRect.Top, BlockWidth, drawRect.Height);

					if (rtl)
					{
						if (preWidth > 0)
						{
							offset += preWidth;
							barRectBlock.X = drawRect.Left + offset;
						}
						if (preOffset > 0)
						{
							barRectBlock.Width = preOffset;
							g.FillRectangle(solidBrush, barRectBlock);
						}
						barRectBlock.Width = BlockWidth;
						offset += preOffset + BlockSpace;
						firstBlk++;
					}

					int clipRight = drawRect.Width;
					for (int i = firstBlk; i < BlkCount; ++i)
					{
						barRectBlock.X = drawRect.Left + offset;
						// A block is drawn at full width only if more than a block's width
						// remains; otherwise it is cut at the edge and offset jumps there, ending
						// the run.
						if (clipRight - offset > BlockWidth)
						{
							g.FillRectangle(solidBrush, barRectBlock);
							offset += BlockWidth;
							if (Width - offset > BlockSpace)
								offset += BlockSpace;
							else
								offset = clipRight;
						}
						else
						{
							barRectBlock.Width = clipRight - offset;
							g.FillRectangle(solidBrush, barRectBlock);
							offset = clipRight;
						}
					}
				}
				else
				{
					barRectBlock = new Rectangle(drawRect.Left, drawRect.Top, drawRect.Width, BlockWidth);
					if (rtl)
					{
						if (preWidth > 0)
						{
							offset += preWidth;
							barRectBlock.Y = drawRect.Top + offset;
						}
						if (preOffset > 0)
						{
							barRectBlock.Height = preOffset;
							g.FillRectangle(solidBrush, barRectBlock);
						}
						barRectBlock.Height = BlockWidth;
						offset += preOffset + BlockSpace;
						firstBlk++;
					}

					int clipBottom = drawRect.Height;
					for (int i = firstBlk; i < BlkCount; ++i)
					{
						barRectBlock.Y = drawRect.Top + offset;
						if (clipBottom - offset > BlockWidth)
						{
							g.FillRectangle(solidBrush, barRectBlock);
							offset += BlockWidth;
							if (Height - offset > BlockSpace)
								offset += BlockSpace;
							else
								offset = clipBottom;
						}
						else
						{
							barRectBlock.Height = clipBottom - offset;
							g.FillRectangle(solidBrush, barRectBlock);
							offset = clipBottom;
						}
					}
				}
			}
			else
			{
				// The region starts as the whole drawRect and the gaps between blocks are then
				// excluded, leaving only the block shapes.
				if (_blocksRegion == null)
					_blocksRegion = new Region();
				_blocksRegion.MakeEmpty();
				_blocksRegion.Union(drawRect);

				if ((m_orientation == Orientation.Horizontal))
				{
					// The gap rectangle moves along the bar; in the right-to-left case it first
					// removes the leading gap and then the space after the leading piece.
					Rectangle gapRect = new Rectangle(drawRect.Left, drawRect.Top, BlockSpace, drawRect.Height);
					if (rtl)
					{
						if (preWidth > 0)
						{
							gapRect.Width = preWidth;
							_blocksRegion.Exclude(gapRect);
							gapRect.Width = BlockSpace;
							offset += preWidth;
						}
						offset += preOffset;

						gapRect.X = drawRect.Left + offset;
						_blocksRegion.Exclude(gapRect);
						offset += BlockSpace;
						firstBlk++;
					}

					int clipRight = drawRect.Width;
					for (int i = firstBlk; i < BlkCount; ++i)
					{
						// A gap is cut only after a full block fits before the edge; the last
						// block reaches the edge, so no gap follows it.
						if (offset + BlockWidth < clipRight)
						{
							offset += BlockWidth;
							gapRect.X = drawRect.Left + offset;
							_blocksRegion.Exclude(gapRect);
							if (offset + BlockSpace < clipRight)
								offset += BlockSpace;
							else
								offset = clipRight;
						}
						else
						{
							offset = clipRight;
						}
					}

					// Any length left after the counted blocks is cut away so that nothing is
					// painted past the last block.
					if (clipRight > offset)
					{
						gapRect.X = drawRect.X + offset;
						gapRect.Width = clipRight - offset;
						_blocksRegion.Exclude(gapRect);
					}
				}
				else
				{
					Rectangle gapRect = new Rectangle(drawRect.Left, drawRect.Top, drawRect.Width, BlockSpace);
					if (rtl)
					{
						if (preWidth > 0)
						{
							gapRect.Height = preWidth;
							_blocksRegion.Exclude(gapRect);
							gapRect.Height = BlockSpace;
							offset += preWidth;
						}
						offset += preOffset;

						gapRect.Y = drawRect.Top + offset;
						_blocksRegion.Exclude(gapRect);
						offset += BlockSpace;
						firstBlk++;
					}

					int clipBottom = drawRect.Height;
					for (int i = firstBlk; i < BlkCount; ++i)
					{
						if (offset + BlockWidth < clipBottom)
						{
							offset += BlockWidth;
							gapRect.Y = drawRect.Top + offset;
							_blocksRegion.Exclude(gapRect);
							if (offset + BlockSpace < clipBottom)
								offset += BlockSpace;
							else
								offset = clipBottom;
						}
						else
						{
							offset = clipBottom;
						}
					}

					if (clipBottom > offset)
					{
						gapRect.Y = drawRect.Y + offset;
						gapRect.Height = clipBottom - offset;
						_blocksRegion.Exclude(gapRect);
					}
				}

				// The brush is drawn over the full clientRect but clipped to the blocks, so a
				// gradient or pattern spans the whole bar instead of restarting in each block.
				UIClip oldParentClip = e.Clip;
				e.SetClip(_blocksRegion);
				m_progressFill.Draw(e, clientRect);
				e.SetClip(oldParentClip);
			}
		}

		/// <summary>
		/// Paints one filled rectangle, using clipRegion if it carries a region.
		/// </summary>
		private void DoDrawContinuous(UIPaintEventArgs e, Rectangle clientArea, Rectangle barRect, UIClip clipRegion)
		{
			UIClip newClip = UIClip.Empty;
            UIClip oldClip = clipRegion;

			// A gradient running along the fill direction is drawn across the whole area and
			// clipped to the bar, so colours stay fixed in place as the bar grows instead of
			// squeezing into the filled part.
			if (UIBrushBase.IsGradientBrush(m_progressFill))
			{				
				bool gradOutFill = false;
				if (m_orientation == Orientation.Horizontal)
					gradOutFill = (m_progressFill.Gradient.FillDirection == FillDirection.LeftRight);
				else
					gradOutFill = (m_progressFill.Gradient.FillDirection == FillDirection.BottomUp);

				// With no clip supplied, one is made from the bar rectangle; with a clip supplied,
				// that clip is kept. Either way the draw rectangle widens to the full client area.
				if (gradOutFill)
				{//always fill whole area
					if (oldClip.Region == null)
					{
						newClip = new UIClip(barRect);
						oldClip = newClip;
					}
					barRect = clientArea;
				}
			}
			//fill
			if (oldClip.Region != null)
			{
				// The caller's clip is restored after drawing, and a clip made here is disposed.
				UIClip oldParentClip = e.Clip;
				e.SetClip(oldClip);
				m_progressFill.Draw(e, barRect);
				e.SetClip(oldParentClip);

				if (newClip.Region != null) newClip.Region.Dispose();
			}
			else
			{
				m_progressFill.Draw(e, barRect);
			}
		}

		/// <summary>
		/// Cuts the marquee rectangle out of the full bar for the Move and Bounce styles, trimming
		/// the part outside the bar. rtl is set when the marquee is cut at the start, so block
		/// drawing aligns its blocks to the far edge.
		/// </summary>
		private void CalculateMarqueeBarRectangle(ref Rectangle clientRect, ref bool rtl)
		{
			int width = clientRect.Width, height = clientRect.Height;
			int xpos = 0, ypos = 0;
			int marqueeSize = _marqueeWidth;
			rtl = false;

			if (_barStyle == ProgressBarBarStyle.MarqueeBlocks)
			{
				marqueeSize = ((_marqueeBlockCount - 1) * (_barBlockWidth + _barBlockSpace)) + _barBlockWidth;
			}
			if ((m_orientation == Orientation.Horizontal))
			{
				xpos = _marqueePosition;
				width = marqueeSize;
				// A marquee partly before the start is trimmed: position -15 with a 34-pixel
				// marquee gives x 0 and a length of 19.
				if (_marqueePosition < 0)
				{
					xpos = 0;
					width += _marqueePosition;
					rtl = true;
				}
				else if ((_marqueePosition + marqueeSize) >= clientRect.Width)
				{
					// A marquee reaching the far end is trimmed to the bar: in a 100-pixel bar at
					// position 80, the length becomes 20. At the Bounce pin position equal to the
					// bar length, the length is 0.
					width = clientRect.Width - _marqueePosition;
				}
			}
			else
			{
				ypos = _marqueePosition;
				height = marqueeSize;
				if (_marqueePosition < 0)
				{
					ypos = 0;
					height += _marqueePosition;
					rtl = true;
				}
				else if ((_marqueePosition + marqueeSize) >= clientRect.Height)
				{
					height = clientRect.Height - _marqueePosition;
				}
			}
			clientRect = new Rectangle(clientRect.Left + xpos, clientRect.Top + ypos, width, height);
		}

		/// <summary>
		/// Draws the marquee for the current _marqueePosition with the continuous or block helper
		/// to match BarStyle.
		/// </summary>
		private void DoDrawMarquee(UIPaintEventArgs e, Rectangle clientRect, UIClip clipRegion)
		{
			bool rtl;
			Rectangle barRect;

			switch (_marqueeStyle)
			{
				// These styles use the trimmed single rectangle from CalculateMarqueeBarRectangle.
				case ProgressBarMarqueeStyle.Move:
				case ProgressBarMarqueeStyle.Bounce:
				case ProgressBarMarqueeStyle.BounceInside:
					{
						rtl = false;
						barRect = clientRect;
						CalculateMarqueeBarRectangle(ref barRect, ref rtl);

						if (_barStyle == ProgressBarBarStyle.MarqueeContinuous)
							DoDrawContinuous(e, clientRect, barRect, clipRegion);
						else if (_barStyle == ProgressBarBarStyle.MarqueeBlocks)
							DoDrawBlocks(e, clientRect, barRect, rtl, clipRegion);
						break;
					}
				// MoveInside wraps around, so a marquee running past the end is drawn as two
				// pieces.
				case ProgressBarMarqueeStyle.MoveInside:
					{
						int width = clientRect.Width, height = clientRect.Height;
						int containerSize;
						int xpos = 0, ypos = 0;
						int marqueeSize = _marqueeWidth;

						if (_barStyle == ProgressBarBarStyle.MarqueeBlocks)
							marqueeSize = ((_marqueeBlockCount - 1) * (_barBlockWidth + _barBlockSpace)) + _barBlockWidth;

						if ((m_orientation == Orientation.Horizontal))
						{
							containerSize = width;
							xpos = _marqueePosition;
							width = marqueeSize;
						}
						else
						{
							containerSize = height;
							ypos = _marqueePosition;
							height = marqueeSize;
						}

						// A marquee that ends before the bar end is a single rectangle.
						if ((_marqueePosition + marqueeSize) < containerSize)
						{
							Rectangle marqueeRect = new Rectangle(clientRect.Left + xpos, clientRect.Top + ypos, width, height);
							rtl = false;

							if (_barStyle == ProgressBarBarStyle.MarqueeContinuous)
								DoDrawContinuous(e, clientRect, marqueeRect, clipRegion);
							else if (_barStyle == ProgressBarBarStyle.MarqueeBlocks)
								DoDrawBlocks(e, clientRect, marqueeRect, rtl, clipRegion);
						}
						else
						{
							// The overflow reappears at the start: in a 100-pixel bar, a 34-pixel
							// marquee at 80 gives a 14-pixel piece at the start and a piece from
							// 80 to the end, 20 pixels long.
							int newwidth = clientRect.Width, newheight = clientRect.Height;
							if ((m_orientation == Orientation.Horizontal))
								newwidth = _marqueePosition + marqueeSize - containerSize;
							else
								newheight = _marqueePosition + marqueeSize - containerSize;

							// The piece at the start uses rtl so its blocks align to its far edge,
							// continuing the pattern cut off at the bar end.
							rtl = true;
							if (_barStyle == ProgressBarBarStyle.MarqueeContinuous)
							{
								DoDrawContinuous(e, clientRect, new Rectangle(clientRect.Left, clientRect.Top, newwidth, newheight), clipRegion);
								DoDrawContinuous(e, clientRect, new Rectangle(clientRect.Left + xpos, clientRect.Top + ypos, clientRect.Width - xpos, clientRect.Height - ypos), clipRegion);
							}
							else if (_barStyle == ProgressBarBarStyle.MarqueeBlocks)
							{
								DoDrawBlocks(e, clientRect, new Rectangle(clientRect.Left, clientRect.Top, newwidth, newheight), rtl, clipRegion);
								rtl = false;
								DoDrawBlocks(e, clientRect, new Rectangle(clientRect.Left + xpos, clientRect.Top + ypos, clientRect.Width - xpos, clientRect.Height - ypos), rtl, clipRegion);
							}
						}
						break;
					}
				// A marquee style not handled above draws nothing.
				default:
					return;
			}
		}

		/// <summary>
		/// The bar rectangle used for partial repaints is, as OnPaint draws it, the content area
		/// minus margins and then padding inside the background border.
		/// </summary>
		private Rectangle GetBarRectangle()
		{
			Rectangle barRect = m_BarMargins.ToRectangle(ContentRectangle);
			// The border thickness counts only when the background brush is drawable, just as
			// OnPaint leaves it at 0 otherwise.
			return this.m_BarPadding.ToRectangle(barRect, UIBrushBase.IsNull(m_progressBackground) ? 0 : m_progressBackground.BorderThickness);
		}

		/// <summary>
		/// Finds the fill rectangle a given value would produce, for InvalidateChange. It returns
		/// false when that rectangle cannot be given as one area.
		/// </summary>
		private bool GetBarRectangle(int pos, Rectangle barRect, ref Rectangle bar)
		{
			// CalculateBarRectangle measures m_value, so pos stands in for it meanwhile.
			int value = m_value;
			bool res = true;
			m_value = pos;
			if (_barStyle == ProgressBarBarStyle.ContinuousBlocks)
			{
				bar = barRect;
				res = CalculateBarRectangle(ref bar, true);
			}
			else if (_barStyle == ProgressBarBarStyle.MarqueeBlocks || _barStyle == ProgressBarBarStyle.MarqueeContinuous)
			{
				// Marquee geometry depends on _marqueePosition, not on the value, so pos has no
				// effect here.
				res = GetMarqueeBarRectangle(barRect, ref bar);
			}
			else
			{
				bar = barRect;
				CalculateBarRectangle(ref bar, false);
			}
			m_value = value;
			return res;
		}

		/// <summary>
		/// Gives the marquee rectangle for the current position and returns false only for a
		/// MoveInside marquee that runs past the end of the bar and so would need two rectangles.
		/// </summary>
		private bool GetMarqueeBarRectangle(Rectangle barRect, ref Rectangle bar)
		{
			if (_marqueeStyle == ProgressBarMarqueeStyle.MoveInside)
			{
				int containerSize, width = barRect.Width, height = barRect.Height;
				int xpos = 0, ypos = 0;
				int marqueeSize = _marqueeWidth;

				if (_barStyle == ProgressBarBarStyle.MarqueeBlocks)
					marqueeSize = ((_marqueeBlockCount - 1) * (_barBlockWidth + _barBlockSpace)) + _barBlockWidth;

				if ((m_orientation == Orientation.Horizontal))
				{
					containerSize = width;
					xpos = _marqueePosition;
					width = marqueeSize;
				}
				else
				{
					containerSize = height;
					ypos = _marqueePosition;
					height = marqueeSize;
				}

				// A marquee that reaches or passes the end cannot be given as one rectangle, so
				// the caller repaints the whole bar.
				if ((_marqueePosition + marqueeSize) < containerSize)
				{
					bar = new Rectangle(barRect.Left + xpos, barRect.Top + ypos, width, height);
					return true;
				}
				else
					return false;
			}
			else
			{
				// The other styles always give one trimmed rectangle.
				bool rtl = false;
				bar = barRect;
				CalculateMarqueeBarRectangle(ref bar, ref rtl);
				return true;
			}
		}

		/// <summary>
		/// Repaints what a value change affects, called after m_value has already been updated.
		/// </summary>
		private void InvalidateChange(int oldPos)
		{
			if (oldPos == m_value)
				return;

			// Visible text shows the value, so the whole control must be repainted.
			if (m_showText)
				Invalidate();
			else
			{
				Rectangle barRect = GetBarRectangle();
				Rectangle oldRect = Rectangle.Empty;
				Rectangle newRect = Rectangle.Empty;

				// Union of the old and new bar rectangles, one pixel wider and taller for Mono's
				// path fill, which covers one pixel more to the right and below. For example, a bar
				// growing from width 40 to 60 at the same X gives a repaint rectangle 61 wide
				// starting at that X. If either rectangle cannot be computed, the whole bar
				// rectangle is repainted instead.
				if (GetBarRectangle(oldPos, barRect, ref oldRect) && GetBarRectangle(m_value, barRect, ref newRect))
				{
					barRect.X = (newRect.X < oldRect.X) ? newRect.X : oldRect.X;
					barRect.Y = (newRect.Y < oldRect.Y) ? newRect.Y : oldRect.Y;
					barRect.Width = (((newRect.Right > oldRect.Right) ? newRect.Right : oldRect.Right) - barRect.X) + 1;
					barRect.Height = (((newRect.Bottom > oldRect.Bottom) ? newRect.Bottom : oldRect.Bottom) - barRect.Y) + 1;
				}
				Invalidate(barRect);
			}
		}

        /// <summary>
        /// Subscribed in the lazy brush getters, so any change to the background or fill brush
        /// repaints the whole control.
        /// </summary>
        private void OnBrushPropertyChanged(object obj, UIBrushEventArgs e)
		{
			Invalidate();
		}


		protected internal override Size DefaultSize
		{
			get
			{
				return new Size(164, 20);
			}
		}

        /// <summary>
        /// Calculates the size of element content not included in desired size
        /// </summary>
        /// <returns>The desired size</returns>
        protected override Size OnCalculateDesiredContentSize()
        {
            // The desired width is the default width less horizontal padding and border; the
            // height fits one line of text plus 2 DPI-scaled pixels above and below, so a 15-pixel
            // font gives 19 at 100 percent scale.
            return new Size(DefaultSize.Width - (Padding.Horizontal + BorderOffset),
                FontHeight + 2 * Constants.DPIScaleY(2));
        }

		/// <summary>
		/// Changes the size of this element and its children by a factor.
		/// </summary>
		/// <param name="factor"></param>
		/// <param name="specified"></param>
		protected override void ScaleElement(SizeF factor, System.Windows.Forms.BoundsSpecified specified)
		{
			// Margins, padding, brushes and the pixel sizes of blocks and marquee are scaled
			// before the base call.
			bool designMode = Site != null && Site.DesignMode;
			m_BarMargins.Scale(factor.Width, factor.Height);
			m_BarPadding.Scale(factor.Width, factor.Height);
			ProgressBackground.Scale(factor.Width, factor.Height, designMode);
			ProgressFill.Scale(factor.Width, factor.Height, designMode);
			// These lengths are scaled by the horizontal factor even for vertical bars and
			// truncated to whole pixels, so 10 scaled by 1.25 becomes 12.
			_marqueeWidth = (int)(_marqueeWidth * factor.Width);
			_barBlockWidth = (int)(_barBlockWidth * factor.Width);
			_barBlockSpace = (int)(_barBlockSpace * factor.Width);
			base.ScaleElement(factor, specified);   //must be at the end
		}
        /// <summary>
        /// Applies theme defaults: the default size, top-left text alignment, the theme's corner
        /// radius when it is not negative, and named brush styles for the fill and background.
        /// </summary>
        internal override void SetDefaultAppearance(UIElementAppearance p, Renvaren.UIElements.Themes.UIStyle style)
        {
            this.Size = DefaultSize;
            this.m_textAlignment = Alignment.TopLeft;
            style.DefaultColors.DefaultControlAppearance(p, 1, false);
            if (style.Theme.DefaultCornerRadius >= 0)
                this.m_roundedCornerRadius = (short)style.Theme.DefaultCornerRadius;
            Renvaren.UIElements.Themes.UIBrushStyle bs;
            // The style names match the names passed to m_baseAppearance in the ShouldSerialize
            // and Reset methods of ProgressFill and ProgressBackground.
            if ((bs = style.AddBrushStyle("ProgressFill")) != null)
                bs.Brush.SetBrush(Color.ForestGreen, Color.Black, 0, false);
            if ((bs = style.AddBrushStyle("ProgressBackground")) != null)
                bs.Brush.MakeNULL();
        }
	}
}
